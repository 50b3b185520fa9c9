/*
 * Checks the level player rig: gaze detection and the pointer, walking by holding the button, the
 * torch toggle and its delayed switch, and reactions to entered effect planes. Several tests end
 * by calling Level1Tests.Level to show that the first level's script locks a control the rig
 * otherwise allows.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Jobs 5-8: the player rig of the levels.</summary>
public class RigTests
{
	public RigTests() => New();

	[Fact]
	public void GazeShowsPointerOnlyOverInteractiveObjectInReach()
	{
		Rig();
		// The box 1.9 ahead shows the pointer. The far box sits about 2.58 away (1.5 and 2.1 on x
		// and z), out of reach, so it does not. The wall is observed but untagged, so it shows no
		// pointer either.
		GameObject box = Obj("box", 0, 0, 1.9f, Consts.box0Tag, box: true);
		GameObject wall = Obj("wall", 1.9f, 1.9f, 0, box: true);
		GameObject far = Obj("far", -1.5f, 0, 2.1f, Consts.box0Tag, box: true);
		Look(box);
		Frames();
		Assert.Same(box, CameraController.observedObject);
		Assert.True(pointer.activeSelf);
		Assert.Equal(cam.transform.forward, torch.transform.forward);
		Look(wall);
		Frames();
		Assert.Same(wall, CameraController.observedObject);
		Assert.False(pointer.activeSelf);
		Look(far);
		Frames();
		Assert.False(pointer.activeSelf);
		Look(new Vector3(0, -10, 0));
		Frames();
		// Looking straight down hits nothing, so the observed object is cleared to null.
		Assert.Null(CameraController.observedObject);
		// Level 1's script locks clicks from its torch start at 2 s.
		Level1Tests.Level();
		Run(2.1f);
		Look(box);
		Frames();
		Assert.False(pointer.activeSelf);
	}

	[Fact]
	public void HoldWalksAlongGazeWithFootstepsTapDoesNot()
	{
		PlayerController pc = Rig();
		PlayerController.baseVelocity = 1.5f;
		cam.transform.localEulerAngles = new Vector3(0, 90, 0);
		// A 0.15 hold counts as a tap and moves nothing.
		Hold(0.15f);
		Assert.Equal(Vector3.zero, player.transform.position);
		Input.Set("mouse0", true);
		Run(1.2f);
		Assert.True(pc.walkAudio.isPlaying);
		Input.Set("mouse0", false);
		Frames();
		// With the camera yawed 90, walking goes along +x. Holding 1.2 at 1.5 per unit ends near
		// 1.5, so only about 1 of the held time turns into movement.
		Assert.Equal(1.5f, player.transform.position.x, 1);
		Assert.Equal(0, player.transform.position.z, 3);
		Assert.False(pc.walkAudio.isPlaying);
		// Level 1's script holds the player from its start.
		Level1Tests.Level();
		Hold(1);
		Assert.Equal(1.5f, player.transform.position.x, 1);
	}

	[Fact]
	public void DoubleClickOffObjectTogglesTorchUnlessLocked()
	{
		Rig();
		Frames();
		DoubleClick();
		Assert.True(Consts.torchActive && torch.activeSelf);
		// With the torch on, ambient intensity rises to 1.05; switching it off returns it to 1.
		Assert.Equal(1.05f, RenderSettings.ambientIntensity, 4);
		Assert.True(PlayerController.torchAudio.isPlaying);
		DoubleClick();
		Assert.False(Consts.torchActive || torch.activeSelf);
		Assert.Equal(1f, RenderSettings.ambientIntensity, 4);
		// Level 1's script locks the torch from its start.
		Level1Tests.Level();
		Frames();
		DoubleClick();
		Assert.False(Consts.torchActive);
	}

	[Fact]
	public void DelayedSwitchFiresAfterItsDelayAndBlocksManualSwitching()
	{
		Rig();
		Frames();
		// While the delayed switch is pending, manual double clicks are ignored. The torch is
		// still off at 0.8 and on by 1.1, with switching allowed again.
		PlayerController.switchTorchOnOffDelayed(1);
		Frames();
		DoubleClick();
		Assert.False(Consts.torchActive);
		Run(0.8f);
		Assert.False(Consts.torchActive);
		Run(0.3f);
		Assert.True(Consts.torchActive && Consts.canSwitchTorch);
	}

	[Fact]
	public void PlaneEnteredSetsItsFlagAndHides()
	{
		Rig();
		GameObject wood = Plane(Consts.effectPlanePieceOfWoodFallsTag, 5);
		Frames();
		Enter(wood);
		Assert.True(Consts.effectPlanePieceOfWoodFallsEntered);
		Assert.False(wood.activeSelf);
	}

	[Fact]
	public void RatAndLevel2PlanesFireOnlyWithLightsOn()
	{
		Rig();
		GameObject rat = Plane(Consts.effectPlaneRatMovingTag, 5), level2 = Plane(Consts.effectPlaneLoadLevel2Tag, 10);
		Frames();
		Enter(rat);
		Enter(level2);
		// Without the lights on, neither plane sets its flag or hides. After LightsOn, the rat
		// plane fires.
		Assert.False(Consts.effectPlaneRatMovingEntered || Consts.effectPlaneLoadLevel2Entered);
		Assert.True(rat.activeSelf && level2.activeSelf);
		player.transform.position = Vector3.zero;
		Level1Tests.LightsOn();
		Enter(rat);
		Assert.True(Consts.effectPlaneRatMovingEntered);
	}

	[Fact]
	public void WoodFinishedPlaneMovesAndTurnsSolid()
	{
		Rig();
		GameObject finish = Plane(Consts.effectPlaneWalkOnWoodFinishedTag, 5);
		Frames();
		Enter(finish);
		Assert.True(Consts.effectPlaneWalkOnWoodFinishedEntered && finish.activeSelf);
		// Unlike other planes, this one stays active when entered; it moves to z 0.6 and its
		// collider stops being a trigger.
		Assert.Equal(0.6f, finish.transform.position.z, 4);
		Assert.False(finish.GetComponent<BoxCollider>().isTrigger);
	}

	[Fact]
	public void KitchenColl2HalvesSpeedAndFivePlanesCountTowardFinal()
	{
		Rig();
		PlayerController.baseVelocity = 1.5f;
		GameObject kitchen = Obj("kitchenPlanes", 10);
		GameObject coll2 = Plane(Consts.effectPlaneKitchenFallsTag, 10, name: "coll2");
		coll2.transform.SetParent(kitchen.transform);
		string[] counted = { Consts.effectPlaneAllisonInShowerTag, Consts.effectPlaneRotatingChairTag, Consts.effectPlaneSpidersRoomTag,
			Consts.effectPlaneAllisonRotatesNeckTag, Consts.effectPlaneTVSwitchesTag };
		for (int i = 0; i < counted.Length; i++) Plane(counted[i], 20 + 5 * i);
		Frames();
		Enter(coll2);
		// Entering coll2 halves the base velocity from 1.5 to 0.75 and hides its parent group. The
		// five counted planes sit 5 apart from x 20, and stepping onto each adds one, for 5.
		Assert.Equal(0.75f, PlayerController.baseVelocity);
		Assert.False(kitchen.activeSelf);
		for (int i = 0; i < counted.Length; i++)
		{
			player.transform.position = new Vector3(20 + 5 * i, 0, 0);
			Frames();
		}
		Assert.Equal(5, Consts.numActivatedEffectsForFinal);
	}

	[Fact]
	public void FirstWoodStairSwapsFootstepsAndBackOnExit()
	{
		PlayerController pc = Rig();
		// The stair plane is matched by its name, not its tag. Entering it enables its audio and
		// hides the normal walk audio; leaving reverses both and clears the flag.
		GameObject stair = Plane("Untagged", 5, name: Consts.firstWoodWalkAudio);
		AudioSource stairAudio = stair.AddComponent<AudioSource>();
		stairAudio.enabled = false;
		Frames();
		Enter(stair);
		Assert.True(stairAudio.enabled && Consts.onFirstWoodWalkingAudioEntered);
		Assert.False(pc.walkAudio.gameObject.activeSelf);
		player.transform.position = Vector3.zero;
		Frames();
		Assert.False(stairAudio.enabled || Consts.onFirstWoodWalkingAudioEntered);
		Assert.True(pc.walkAudio.gameObject.activeSelf);
	}
}
