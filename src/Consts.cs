/*
 * Holds the game's shared state as public static fields: control switches, progress flags for
 * scripted effects, and the tag strings that scene objects are matched against. Scripts read and
 * write these fields directly; for example, CameraController checks allowClickAction and
 * interactiveObjects, and CubeMapGenerator sets gamePaused. resetVariables puts most mutable
 * fields back to their initial values but skips some, so anything it omits carries over a reset.
 * The class keeps no instance state, and every member is static.
 */
using UnityEngine;

public class Consts
{
	//control variables
	public static bool activeVR = true;
	public static bool generalLightsOn = false;
	public static bool destroyFloors = true;
	/// <summary>
	/// activeVR, controllerEnabled and usingController are left alone by resetVariables, so they
	/// keep whatever value they held before a reset.
	/// </summary>
	public static bool controllerEnabled = true;
	public static bool usingController = false;
	/// <summary>
	/// CubeMapGenerator sets this true during capture. CameraController then stops mouse look and
	/// stops aligning the torch and pointer setter, and Cabinet0Script does not start its door
	/// sounds.
	/// </summary>
	public static bool gamePaused = false;
	public static float playerSpeedExternal = 1.5f;
	public static float playerSpeedInternal = 1.0f;
	public static float allisonSpeed = 0.2f;
	public static bool canMovePlayer = true;
	public static bool canSwitchTorch = true;
	/// <summary>
	/// CameraController shows the pointer only while this is true.
	/// </summary>
	public static bool allowClickAction = true;
	public static bool canMoveLiftDoors = true;
	/// <summary>
	/// CubeMapGenerator checks this before capture and calls PlayerController.switchTorchOnOff to
	/// turn the torch off.
	/// </summary>
	public static bool torchActive = false;
	public static bool switchingTorchDelayed = false;
	public static float torchSwitchDelayTimeMax = 2f;
	/// <summary>
	/// This field has no initializer. CameraController.Start copies RenderSettings.ambientIntensity
	/// here, and resetVariables does not touch it, so the captured scene value survives a reset.
	/// </summary>
	public static float ambientLightIntensity;

	//function variables
	public static bool stopSpiders = false;
	public static bool stopChair = false;
	/// <summary>
	/// No initializer, and resetVariables leaves it unchanged.
	/// </summary>
	public static float spidersStopTime;
	public static bool allisonMovesTowardsLift = false;
	public static bool bigRoomWardrobeOpened = false;
	public static bool wardrobeSomebodyKnockingOpened = false;
	public static bool doorSomebodyKnockingBlasted = false;
	public static bool doorBatsFallen = false;
	/// <summary>
	/// Half-size of the cube in CameraController.distanceOk: the player must be within 2 units of
	/// the object on each axis separately.
	/// </summary>
	public static float objInteractMaxDist = 2.0f;
	public static float floorHalfHeight = 1.5f;
	public static int numActivatedEffectsForFinal = 0;
	public static int numActivatedEffectsForFinalMax = 6;
	/// <summary>
	/// resetVariables sets both references to null, so after a reset they point to no scene object.
	/// </summary>
	public static GameObject setDiaryHereObject = null;
	public static GameObject diaryChildOfObject = null;

	// other variables
	public static bool onFirstWoodWalkingAudioEntered = false;

	// effects variables
	//if true: effects can be started again and again

	public static bool effectExitGame = true;
	/// <summary>
	/// None of these effect flags is reset by resetVariables, so one set to false stays false until
	/// code assigns it again.
	/// </summary>
	public static bool effectPieceOfWoodFalls = true;
	public static bool effectRatMoving = true;
	public static bool effectLoadLevel2 = true;
	public static bool effectFloor0DoorFalls = true;
	public static bool effectTVSwitches = true;
	public static bool effectAllisonFirstAppears = true;
	public static bool effectMorgueTowelChanges = true;
	public static bool effectMorgueHospLampFanAndBlink = true;
	public static bool effectMorgueOpens = true;
	public static bool effectAllisonMovesTowardsLift = true;
	public static bool effectWalkOnWood = true;
	public static bool effectWalkedWoodBreaks = true;
	public static bool effectWalkedWoodFalls = true;
	public static bool effectWalkOnWoodFinished = true;
	public static bool effectOvenFire = true;
	public static bool effectWindowBroken = true;
	public static bool effectTarantulaMoving = true;
	public static bool effectVoiceInTheBathtube = true;
	public static bool effectAllisonInShower = true;
	public static bool effectRotatingChair = true;
	public static bool effectLightSparks = true;
	public static bool effectKitchenFalls = true;
	public static bool effectAllisonHiding = true;
	public static bool effectAllisonInTheBigRoom = true;
	public static bool effectSpidersRoom = true;
	public static bool effectAllisonRotatesNeck = true;
	public static bool effectSomebodyKnocking = true;
	public static bool effectWheelchairMovesTowardsLift = true;
	public static bool effectBats = true;
	public static bool effectBigFinal = true;

	/// <summary>
	/// All of these start false, and resetVariables sets every one of them back to false.
	/// </summary>
	public static bool effectPlanePieceOfWoodFallsEntered = false;
	public static bool effectPlaneRatMovingEntered = false;
	public static bool effectPlaneLoadLevel2Entered = false;
	public static bool effectPlaneFloor0DoorFallsEntered = false;
	public static bool effectPlaneTVSwitchesEntered = false;
	public static bool effectPlaneMorgueOpensEntered = false;
	public static bool effectPlaneMorgueTowelEntered = false;
	public static bool effectPlaneCloseToLiftEntered = false;
	public static bool effectPlaneIntoLiftEntered = false;
	public static bool effectPlaneAllisonMovesTowardsLiftEntered = false;
	public static bool effectPlaneWalkOnWoodEntered = false;
	public static bool effectPlaneWalkedWoodBreaksEntered = false;
	public static bool effectPlaneWalkedWoodFallsEntered = false;
	public static bool effectPlaneWalkOnWoodFinishedEntered = false;
	public static bool effectPlaneOvenFireEntered = false;
	public static bool effectPlaneWindowBrokenEntered = false;
	public static bool effectPlaneAllisonInShowerEntered = false;
	public static bool effectPlaneRotatingChairEntered = false;
	public static bool effectPlaneKitchenFallsEntered = false;
	public static bool effectPlaneInTheArtRoomEntered = false;
	public static bool effectPlaneSpidersRoomEntered = false;
	public static bool effectPlaneRec7RoomsEntered = false;
	public static bool effectPlaneVoiceInTheBathtubeEntered = false;
	public static bool effectPlaneAllisonRotatesNeckEntered = false;
	public static bool effectPlaneCloseToOpenLiftEntered = false;

	//////////////////////////////////////////
	// constant values

	// audio tags
	public static string firstWoodWalkAudio = "firstWoodWalkAudio";

	// generic tags
	/// <summary>
	/// Object scripts set their tag to untagged after closing, which drops them from
	/// interactiveObjects.
	/// </summary>
	public static string untagged = "Untagged";
	/// <summary>
	/// Tag strings are compared against GameObject.tag, so each must match a tag defined in the
	/// Unity project exactly, hyphens and case included. Untagged is Unity's built-in default tag.
	/// </summary>
	public static string playerTag = "playerTag";
	public static string pointerTag = "pointerTag";
	public static string torchTag = "torchTag";

	// door1Tag loads the game ending
	public static string door1Tag = "door1Tag";

	// effect-plane tags
	public static string effectPlanePieceOfWoodFallsTag = "effectPlanePieceOfWoodFallsTag";
	/// <summary>
	/// Most of these tags have a matching effectPlane...Entered flag above. AllisonFirstAppears and
	/// SomebodyKnocking have a tag but no such flag.
	/// </summary>
	public static string effectPlaneRatMovingTag = "effectPlaneRatMovingTag";
	public static string effectPlaneLoadLevel2Tag = "effectPlaneLoadLevel2Tag";
	public static string effectPlaneFloor0DoorFallsTag = "effectPlaneFloor0DoorFallsTag";
	public static string effectPlaneTVSwitchesTag = "effectPlaneTVSwitchesTag";
	public static string effectPlaneAllisonFirstAppearsTag = "effectPlaneAllisonFirstAppearsTag";
	public static string effectPlaneMorgueOpensTag = "effectPlaneMorgueOpensTag";
	public static string effectPlaneMorgueTowelTag = "effectPlaneMorgueTowelTag";
	public static string effectPlaneCloseToLiftTag = "effectPlaneCloseToLiftTag";
	public static string effectPlaneIntoLiftTag = "effectPlaneIntoLiftTag";
	public static string effectPlaneAllisonMovesTowardsLiftTag = "effectPlaneAllisonMovesTowardsLiftTag";
	public static string effectPlaneWalkOnWoodTag = "effectPlaneWalkOnWoodTag";
	public static string effectPlaneWalkedWoodBreaksTag = "effectPlaneWalkedWoodBreaksTag";
	public static string effectPlaneWalkedWoodFallsTag = "effectPlaneWalkedWoodFallsTag";
	public static string effectPlaneWalkOnWoodFinishedTag = "effectPlaneWalkOnWoodFinishedTag";
	public static string effectPlaneOvenFireTag = "effectPlaneOvenFireTag";
	public static string effectPlaneWindowBrokenTag = "effectPlaneWindowBrokenTag";
	public static string effectPlaneRec7RoomsTag = "effectPlaneRec7RoomsTag";
	public static string effectPlaneVoiceInTheBathtubeTag = "effectPlaneVoiceInTheBathtubeTag";
	public static string effectPlaneAllisonInShowerTag = "effectPlaneAllisonInShowerTag";
	public static string effectPlaneRotatingChairTag = "effectPlaneRotatingChairTag";
	public static string effectPlaneKitchenFallsTag = "effectPlaneKitchenFallsTag";
	public static string effectPlaneInTheArtRoomTag = "effectPlaneInTheArtRoomTag";
	public static string effectPlaneSpidersRoomTag = "effectPlaneSpidersRoomTag";
	public static string effectPlaneAllisonRotatesNeckTag = "effectPlaneAllisonRotatesNeckTag";
	public static string effectPlaneSomebodyKnockingTag = "effectPlaneSomebodyKnockingTag";
	public static string effectPlaneCloseToOpenLiftTag = "effectPlaneCloseToOpenLiftTag";

	// objects tags
	public static string allisonTag = "allisonTag";
	/// <summary>
	/// The value uses a hyphen, which a C# identifier cannot hold, hence the underscore in the
	/// field name; elevPanel_1Tag below does the same.
	/// </summary>
	public static string floor_1Tag = "floor-1Tag";
	public static string morgueTag = "morgueTag";
	public static string oven0Tag = "oven0Tag";
	public static string tarantulaMovingTag = "tarantulaMovingTag";
	public static string rotChairTag = "rotChairTag";
	public static string wheelchairPlaneColliderTag = "wheelchairPlaneColliderTag";

	// clickable objects tags

	public static string diaryTag = "diaryTag";
	/// <summary>
	/// Each tag in this group is listed in interactiveObjects below.
	/// </summary>
	public static string door0Tag = "door0Tag";
	public static string cabinet0Tag = "cabinet0Tag";
	public static string cabinetDouble0Tag = "cabinetDouble0Tag";
	public static string wardrobe0Tag = "wardrobe0Tag";
	public static string box0Tag = "box0Tag";
	public static string bedside0Tag = "bedside0Tag";
	public static string electricityPanelTag = "electricityPanelTag";
	public static string elevPanel_1Tag = "elevPanel-1Tag";
	public static string elevInternTag = "elevInternTag";

	// list of object that can be clicked
	public const int numObjects = 10;

	/// <summary>
	/// CameraController.canObjBeClicked loops ii from 0 up to numObjects, so numObjects must equal
	/// this array's length, which is 10 now. A smaller count skips the last tags, such as door0Tag.
	/// A larger one indexes past the end and throws IndexOutOfRangeException, which
	/// CameraController's try block catches by clearing observedObject.
	/// </summary>
	public static string[] interactiveObjects = new string[] {
		diaryTag,
		cabinet0Tag,
		cabinetDouble0Tag,
		wardrobe0Tag,
		box0Tag,
		bedside0Tag,
		electricityPanelTag,
		elevPanel_1Tag,
		elevInternTag,
		door0Tag
	};


	// method that resets all variables (do not reset variables which are constants
	// forse va chiamato manualmente prima della fine del gioco (quando resta nella stessa schermata), per fare
	// in modo che non restino variabili in memoria.
	public static void resetVariables ()
	{
		// control variables
		generalLightsOn = false;
		// Each value assigned here matches the field's initializer above, so a reset returns these
		// fields to their starting state.
		destroyFloors = true;
		gamePaused = false;
		playerSpeedExternal = 1.5f;
		playerSpeedInternal = 1.0f;
		allisonSpeed = 0.2f;
		canMovePlayer = true;
		canSwitchTorch = true;
		allowClickAction = true;
		canMoveLiftDoors = true;
		torchActive = false;
		switchingTorchDelayed = false;
		torchSwitchDelayTimeMax = 2f;
	
		//function variables
		stopSpiders = false;
		stopChair = false;
		allisonMovesTowardsLift = false;
		bigRoomWardrobeOpened = false;
		wardrobeSomebodyKnockingOpened = false;
		doorSomebodyKnockingBlasted = false;
		doorBatsFallen = false;
		objInteractMaxDist = 2.0f;
		floorHalfHeight = 1.5f;
		numActivatedEffectsForFinal = 0;
		numActivatedEffectsForFinalMax = 6;
		setDiaryHereObject = null;
		diaryChildOfObject = null;

		// other variables
		onFirstWoodWalkingAudioEntered = false;

		// effects variables

		effectPlanePieceOfWoodFallsEntered = false;
		// This covers every effectPlane...Entered flag, in the order they are declared.
		effectPlaneRatMovingEntered = false;
		effectPlaneLoadLevel2Entered = false;
		effectPlaneFloor0DoorFallsEntered = false;
		effectPlaneTVSwitchesEntered = false;
		effectPlaneMorgueOpensEntered = false;
		effectPlaneMorgueTowelEntered = false;
		effectPlaneCloseToLiftEntered = false;
		effectPlaneIntoLiftEntered = false;
		effectPlaneAllisonMovesTowardsLiftEntered = false;
		effectPlaneWalkOnWoodEntered = false;
		effectPlaneWalkedWoodBreaksEntered = false;
		effectPlaneWalkedWoodFallsEntered = false;
		effectPlaneWalkOnWoodFinishedEntered = false;
		effectPlaneOvenFireEntered = false;
		effectPlaneWindowBrokenEntered = false;
		effectPlaneAllisonInShowerEntered = false;
		effectPlaneRotatingChairEntered = false;
		effectPlaneKitchenFallsEntered = false;
		effectPlaneInTheArtRoomEntered = false;
		effectPlaneSpidersRoomEntered = false;
		effectPlaneRec7RoomsEntered = false;
		effectPlaneVoiceInTheBathtubeEntered = false;
		effectPlaneAllisonRotatesNeckEntered = false;
		effectPlaneCloseToOpenLiftEntered = false;
	}
}
