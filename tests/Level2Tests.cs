/*
 * Exercises level 2's MainLV2 timeline, its scare scripts and the sounds tied to where the player
 * stands. Level sets up the player rig with a Rigidbody and a diaryFlying clip, wires MainLV2's
 * figures and their animation clips, then calls Fill. Each test adds only the objects its scare
 * needs, steps time and asserts on Consts flags, positions, Angle readings, lights and audio at
 * set moments. Chair, SpidersRoom and EnterChairPlaneAndLook are shared, so one test can chain two
 * scares. Level1Tests.LightsOn is reused to switch the general lights on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

/// <summary>Jobs 12-26 (level 2's scares), and the objects that rest on them (39, 50).</summary>
public class Level2Tests
{
	public Level2Tests() => New();

	/// <summary>Level 2 with the player rig at the given place; Allison stands at x -3, facing -x.</summary>
	static MainLV2 Level(float x = 0, float y = 0, float z = 0)
	{
		Rig(x, y, z);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animation>().AddClip("diaryFlying", 3);
		var m = Add<MainLV2>("level2");
		m.torchLight = torch.GetComponent<Light>();
		m.allison = Obj("allison", -3, -1, -1, Consts.allisonTag, box: true);
		// Euler y 270 maps forward (0, 0, 1) to (sin 270°, 0, cos 270°) = (-1, 0, 0). The neck
		// test compares this forward with the camera's.
		m.allison.transform.localEulerAngles = new Vector3(0, 270, 0);
		m.allisonNormal = Obj("allisonNormal", parent: m.allison);
		// Both figures get looping fast and slow clips. The tests expect fast when m.allison is
		// first seen, slow near the lift and at the finale's start, and fast as the credits load.
		m.allisonNormal.AddComponent<Animation>().AddClip("fast", 1, loop: true);
		m.allisonNormal.GetComponent<Animation>().AddClip("slow", 1, loop: true);
		m.allisonScream = Obj("allisonScream", parent: m.allison);
		m.allisonScream.AddComponent<Animation>().AddClip("ruota_collo", 2);
		m.smallAllison = Obj("smallAllison");
		m.smallAllison.AddComponent<Animation>().AddClip("slow", 1, loop: true);
		m.smallAllison.GetComponent<Animation>().AddClip("fast", 1, loop: true);
		// The final test reads materials[0].color.r of this corpo child and expects it below 0.1,
		// down from the 0.5 set here.
		Obj("corpo", parent: m.smallAllison).AddComponent<MeshRenderer>().materials = new[] { new Material { color = new Color(0.5f, 0.4f, 0.3f) } };
		// The wheelchair starts at z -12. The corridor test waits for it to pass z -8.2 and later
		// expects 4 along z in its velocity.
		m.wheelchair = Obj("wheelchair", 0, 0, -12, box: true);
		m.floor0Door = Obj("floor0Door", box: true);
		return Fill(m);
	}

	[Fact]
	public void LevelStartsWithItsFloorsAndTorchAfterThreeSeconds()
	{
		MainLV2 m = Level(10, 0, 10);
		Frames();
		Assert.False(m.floor3.activeSelf || m.floor2Objs.activeSelf || m.spidersRoomObjs.activeSelf || m.diary.activeSelf || m.seatedMan.activeSelf);
		Assert.True(m.floor0.activeSelf && m.floor_1Objs.activeSelf && m.hangedMan.activeSelf && m.spidersRoomLight.gameObject.activeSelf);
		Assert.True(m.firstDoorClosingAudio.isPlaying);
		Assert.Equal(Consts.playerSpeedInternal, PlayerController.baseVelocity);
		// The torch comes on between 2.9 s and 3.1 s. The controls stay locked at 7.9 s (2.9 + 0.2
		// + 4.8) and are back by 8.2 s.
		Run(2.9f);
		Assert.False(Consts.torchActive || Consts.canMovePlayer);
		Run(0.2f);
		Assert.True(Consts.torchActive && m.rec3Audio.isPlaying);
		Run(4.8f);
		Assert.False(Consts.canMovePlayer || Consts.canSwitchTorch || Consts.allowClickAction);
		Run(0.3f);
		Assert.True(Consts.canMovePlayer && Consts.canSwitchTorch && Consts.allowClickAction);
	}

	[Fact]
	public void Floor0DoorFallsWhenPlaneEntered()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneFloor0DoorFallsTag, 15, 0, 10);
		Frames();
		Enter(plane);
		Frames();
		// One frame after entering, the door has a Rigidbody with a small x velocity and a mass of
		// 40.
		Assert.Equal(new Vector3(0.2f, 0, 0), m.floor0Door.GetComponent<Rigidbody>().velocity);
		Assert.Equal(40, m.floor0Door.GetComponent<Rigidbody>().mass);
		Assert.True(m.firstDoorFallsAudio.isPlaying);
	}

	[Fact]
	public void AllisonFirstHoldsPlayerUntilSeenThenRunsAndVanishes()
	{
		MainLV2 m = Level(0, -1, 0);
		// Facing +x puts m.allison at x -3 behind the player. Half a second later the player is
		// held and allisonNormal is still hidden.
		Look(Vector3.right);
		Run(0.5f);
		Assert.True(m.allison.activeSelf);
		Assert.False(Consts.canMovePlayer || m.allisonNormal.activeSelf);
		float torchLight = m.torchLight.intensity;
		// Turning to her frees the player and starts the fast clip in the same frame.
		Look(m.allison);
		Frames();
		Assert.True(Consts.canMovePlayer && m.allisonNormal.GetComponent<Animation>().IsPlaying("fast"));
		// The torch state differs between two consecutive frames, so it is flickering.
		bool torch = Consts.torchActive;
		Frames();
		Assert.NotEqual(torch, Consts.torchActive);
		Until(() => !m.allison.activeSelf, 2);
		Assert.True(Consts.torchActive && Consts.canSwitchTorch);
		// Once she is gone (within 2 s), the torch is back at its old intensity. The stairs light
		// is off, with the no-light material in slot 2 of the lamp's materials.
		Assert.Equal(torchLight, m.torchLight.intensity);
		Assert.False(m.stairsLight.gameObject.activeSelf);
		Assert.Same(m.lightBulbNoLight, m.stairsLamp.GetComponent<Renderer>().materials[2]);
	}

	[Fact]
	public void MorgueTowelSwapsWhenPlaneEntered()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneMorgueTowelTag, 15, 0, 10);
		Frames();
		Enter(plane);
		Frames();
		Assert.False(m.morgueTowelHuman.activeSelf);
		Assert.True(m.morgueTowelNoHuman.activeSelf);
	}

	[Fact]
	public void AllisonInShowerStrobesThenHides()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneAllisonInShowerTag, 15, 0, 10);
		Run(9);
		DoubleClick();
		Enter(plane);
		Frames();
		// DoubleClick before entering means the torch is expected on beforehand; the scare then
		// turns it off and locks switching.
		Assert.True(m.allison.activeSelf && m.allisonSmile.activeSelf && m.allisonInShowerAudio.isPlaying);
		Assert.Equal(new Vector3(-2.128f, 6.213f, -3.467f), m.allison.transform.position);
		Assert.False(Consts.torchActive || Consts.canSwitchTorch);
		// The shower light differs between two frames, then both the light and the figure are gone
		// 1.5 s later.
		bool light = m.allisonLight.gameObject.activeSelf;
		Frames();
		Assert.NotEqual(light, m.allisonLight.gameObject.activeSelf);
		Run(1.5f);
		Assert.False(m.allison.activeSelf || m.allisonLight.gameObject.activeSelf);
		Assert.True(Consts.canSwitchTorch);
	}

	[Fact]
	public void KitchenFallsAndIsFixedAfterTheWait()
	{
		MainLV2 m = Level(10, 0, 10);
		// Only the coll2 child carries the kitchen tag. Its parent kitchenPlanes sits at the same
		// place, and SetParent keeps coll2's world position.
		GameObject room = Obj("kitchenPlanes", 15, 0, 10);
		GameObject coll2 = Plane(Consts.effectPlaneKitchenFallsTag, 15, 0, 10, name: "coll2");
		coll2.transform.SetParent(room.transform);
		Run(9);
		Enter(coll2);
		Frames();
		Assert.Equal(Consts.playerSpeedInternal / 2, PlayerController.baseVelocity);
		// One frame in, the kitchen has been moved to a fixed place, turned to y 35 degrees and
		// given a Rigidbody. Speed is halved and torch switching is locked.
		Assert.Equal(new Vector3(8, 11.12f, -0.9f), m.kitchen.transform.position);
		Assert.Equal(35, m.kitchen.transform.eulerAngles.y, 2);
		Assert.True(m.kitchen.GetComponent<Rigidbody>() != null && Consts.torchActive && m.kitchenFallingAudio.isPlaying);
		Assert.False(Consts.canSwitchTorch);
		// After 2.1 s the Rigidbody has been removed and speed and switching are restored.
		Run(2.1f);
		Assert.True(m.kitchen.GetComponent<Rigidbody>() == null && Consts.canSwitchTorch);
		Assert.Equal(Consts.playerSpeedInternal, PlayerController.baseVelocity);
	}

	[Fact]
	public void WalkOnWoodPinsPlayerThenPlanksBreakAndFallUntilFinish()
	{
		MainLV2 m = Level(8, 0, 1);
		// The three later planes sit in a row at x 8.15, one metre apart along -z, and the walk
		// plane lies just ahead of the player at z 0.5.
		GameObject walk = Plane(Consts.effectPlaneWalkOnWoodTag, 8, 0, 0.5f), breaks = Plane(Consts.effectPlaneWalkedWoodBreaksTag, 8.15f, 0, -0.5f),
			falls = Plane(Consts.effectPlaneWalkedWoodFallsTag, 8.15f, 0, -1.5f), finish = Plane(Consts.effectPlaneWalkOnWoodFinishedTag, 8.15f, 0, -2.5f);
		Run(9);
		Enter(walk);
		Frames();
		// Entering the walk plane lines the player up at x 8.15 with the later planes. It also
		// raises gravity to -20 and takes movement from the player while the torch stays on.
		Assert.Equal(8.15f, player.transform.position.x);
		Assert.Equal(-20, Physics.gravity.y);
		Assert.False(Consts.canMovePlayer);
		Assert.True(Consts.torchActive);
		// Holding mouse0 is what moves the player on along the planks; it is released only after
		// movement returns.
		Input.Set("mouse0", true);
		Run(1.5f);
		Assert.True(m.walkOnWoodAudio.isPlaying && m.woodCrackAudio.isPlaying);
		Assert.Equal(new Vector3(-0.02107104f, -0.2149484f, 0), m.woodFallsR.transform.localPosition);
		// The left plank's x angle is compared to 1 decimal, 282.12 degrees.
		Assert.Equal(282.12f, m.woodFallsL.transform.eulerAngles.x, 1);
		Assert.True(player.GetComponent<Rigidbody>().useGravity);
		Until(() => m.woodFallsL.GetComponent<Rigidbody>() != null, 2);
		Assert.True(m.woodFallsAudio.isPlaying);
		Assert.False(m.walkOnWoodAudio.isPlaying);
		// When movement returns, gravity is back at -9.81 and torch switching is back. The finish
		// plane's collider is no longer a trigger.
		Until(() => Consts.canMovePlayer, 2);
		Input.Set("mouse0", false);
		Assert.Equal(-9.81f, Physics.gravity.y);
		Assert.True(Consts.canSwitchTorch);
		Assert.False(finish.GetComponent<BoxCollider>().isTrigger);
	}

	[Fact]
	public void AllisonRotatesNeckInFiveSecondTimeline()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneAllisonRotatesNeckTag, 15, 0, 10);
		Run(9);
		// Saved before entering, for comparing the ambient level after each blackout.
		float ambient = Consts.ambientLightIntensity;
		Enter(plane);
		Frames();
		Assert.True(m.allisonScream.GetComponent<Animation>().IsPlaying("ruota_collo") && m.allisonRotNeckFirstAudio.isPlaying);
		Assert.True(m.allisonLightTop.gameObject.activeSelf);
		Assert.False(Consts.canMovePlayer || Consts.torchActive);
		// The timeline from entering is: dark at 3.5 s, lit with the scream at 3.9 s, dark at 4.3
		// s, and lit with the figure gone at 5.1 s.
		Run(3.5f);
		Assert.Equal(0, RenderSettings.ambientIntensity);
		Run(0.4f);
		Assert.Equal(ambient, RenderSettings.ambientIntensity);
		Assert.True(m.allisonRotNeckScreamAudio.isPlaying);
		// At 3.9 s the figure stands 1.4 to 1.7 m from the camera, facing the same way as the
		// camera.
		Assert.InRange((m.allison.transform.position - cam.transform.position).magnitude, 1.4f, 1.7f);
		Assert.Equal(cam.transform.forward, m.allison.transform.forward);
		Run(0.4f);
		Assert.Equal(0, RenderSettings.ambientIntensity);
		Run(0.8f);
		Assert.Equal(ambient, RenderSettings.ambientIntensity);
		Assert.False(m.allison.activeSelf);
		Assert.True(Consts.canMovePlayer);
		Assert.False(Consts.torchActive);
		// The torch returns by 7.2 s, and the effect counter has reached 1.
		Run(2.1f);
		Assert.True(Consts.torchActive);
		Assert.Equal(1, Consts.numActivatedEffectsForFinal);
	}

	[Fact]
	public void WheelchairRollsDownCorridorWithLightsIntoLiftwell()
	{
		MainLV2 m = Level(0, 0, 5);
		GameObject plane = Plane(Consts.effectPlaneCloseToOpenLiftTag, 0, 0, 6);
		// The chair plane is a tagged box 2 m past the lift plane. The scare starts when the
		// player looks at it, not when the player walks through it.
		GameObject chairPlane = Obj("chairPlane", 3, 0, 8, Consts.wheelchairPlaneColliderTag, box: true);
		Run(9);
		Enter(plane);
		Frames();
		Assert.True(m.seatedMan.activeSelf);
		Assert.Equal(1, m.seatedManLight.intensity);
		Assert.False(m.wheelchairLight1.gameObject.activeSelf);
		// Looking at the plane hides it, starts the effect sound and counts one effect for the
		// final.
		Look(chairPlane);
		Frames();
		Assert.False(chairPlane.activeSelf);
		Assert.True(m.wheelchairEffectAudio.isPlaying);
		Assert.Equal(1, Consts.numActivatedEffectsForFinal);
		// Once the chair passes z -8.2 (within 1 s), one more frame turns on the second light.
		Until(() => m.wheelchair.transform.position.z > -8.2f, 1);
		Frames();
		Assert.True(m.wheelchairLight2.gameObject.activeSelf);
		// Within 2 s more the chair gets a Rigidbody with velocity (0.2, 0, 4), and its collider
		// is enabled. The seated and hanged men and the liftwell water sound are all gone by then.
		Until(() => m.wheelchair.GetComponent<Rigidbody>() != null, 2);
		Assert.Equal(new Vector3(0.2f, 0, 4), m.wheelchair.GetComponent<Rigidbody>().velocity);
		Assert.True(m.wheelchairLight1.gameObject.activeSelf && m.wheelchair.GetComponent<BoxCollider>().enabled);
		Assert.False(m.seatedMan.activeSelf || m.hangedMan.activeSelf || m.liftwellWaterAudio.gameObject.activeSelf);
	}

	/// <summary>The rotating chair and its trigger plane in front of the player at (10, y, 10).</summary>
	static RotatingChairScript Chair(float y = 0)
	{
		// The chair stands 2 m ahead of (10, y, 10) along z. Its 10 s looping spin clip and 2 s
		// fly-away clip are the ones the chair test expects in turn.
		GameObject chair = Obj("rotChair", 10, y, 12, Consts.rotChairTag, box: true);
		Animation a = chair.AddComponent<Animation>();
		a.AddClip("chairFlying", 10, loop: true);
		a.AddClip("chairFlyingAway", 2);
		var c = Fill(chair.AddComponent<RotatingChairScript>());
		// This red is the colour the chair light is expected to return to when the spin ends.
		c.chairLight.color = new Color(1, 0.2f, 0.2f);
		// The trigger plane is 5 m to the side at x 15, not between the player and the chair.
		Plane(Consts.effectPlaneRotatingChairTag, 15, y, 10);
		return c;
	}

	static void EnterChairPlaneAndLook(RotatingChairScript c)
	{
		Enter(GameObject.FindGameObjectWithTag(Consts.effectPlaneRotatingChairTag));
		// The player is put back at x 10, z 10, keeping its height, so the chair 2 m ahead is what
		// Look aims at.
		player.transform.position = new Vector3(10, player.transform.position.y, 10);
		Look(c.gameObject);
		Frames();
	}

	[Fact]
	public void RotatingChairSpinsForTenSecondsThenFliesAwayAndSparks()
	{
		MainLV2 m = Level(10, 0, 10);
		RotatingChairScript c = Chair();
		Run(9);
		Assert.False(c.chairLight.gameObject.activeSelf);
		EnterChairPlaneAndLook(c);
		Assert.True(c.chairLight.gameObject.activeSelf && c.chairAudio.isPlaying);
		// While spinning, the chair's own collider is disabled, the player is held and the torch
		// is off.
		Assert.False(Consts.canMovePlayer || Consts.torchActive || c.GetComponent<Collider>().enabled);
		Assert.True(c.GetComponent<Animation>().IsPlaying("chairFlying"));
		// At 3 s the light's green has risen above 0.9 and the chair has turned about axis 2 of
		// Angle.
		Run(3);
		Assert.True(c.chairLight.color.g > 0.9f);
		Assert.NotEqual(0, Angle(c.gameObject, 2));
		// At 10.1 s the spin is over: stopChair is set, the red is back, the fly-away clip plays,
		// the sparks show and the player is free.
		Run(7.1f);
		Assert.True(Consts.stopChair);
		Assert.Equal(new Color(1, 0.2f, 0.2f), c.chairLight.color);
		Assert.True(c.GetComponent<Animation>().IsPlaying("chairFlyingAway"));
		Assert.True(m.lightSparkPS.gameObject.activeSelf && Consts.canMovePlayer);
		// The sparks object is gone 1.1 s later, and the torch is back within another second.
		Run(1.1f);
		Assert.True(m.lightSparkPS == null);
		Run(1);
		Assert.True(Consts.torchActive);
	}

	/// <summary>The spiders room: a small spider grid, its door (open at 110 degrees) and its plane.</summary>
	static (SpidersScript, DoorSpidersScript, GameObject) SpidersRoom()
	{
		// The first spider is the template that the copies named firstSpider(Clone) come from. Its
		// 0.1 box is widened in the room test.
		GameObject first = Obj("firstSpider", 0, 0, 0, box: true);
		first.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		first.AddComponent<Animation>().AddClip("tarantula", 1, loop: true);
		var s = Add<SpidersScript>("spiders");
		s.firstSpider = first;
		// Two spiders per wall and three raising lines.
		s.numSpidersNorth = s.numSpidersEast = s.numSpidersSouth = s.numSpidersWest = 2;
		s.spidersRaisingLines = 3;
		// wallsHeightDim gives the height range 0 to 2; the climbing check looks for a spider at y
		// 2 or more.
		s.wallsHeightDim = new float[] { 0, 2 };
		var d = Fill(Add<DoorSpidersScript>("doorSpiders"));
		d.door0door = Lid("door", 1.5f, 0, -1);
		// The lid starts open at 110 degrees on the Angle 1 reading. It is expected to close
		// within 1 s of entering and reopen 4 s after the room is restored.
		d.door0door.transform.localEulerAngles = new Vector3(270, 110, 0);
		return (s, d, Plane(Consts.effectPlaneSpidersRoomTag, 1.5f, 0, 1.5f));
	}

	/// <summary>The spider copies still in the scene that meet the condition.</summary>
	static GameObject[] Spiders(System.Predicate<GameObject> also) =>
		System.Array.FindAll((GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject)), o => o.name == "firstSpider(Clone)" && also(o));

	[Fact]
	public void SpidersRoomShutsPlayerInDarkWhileSpidersClimbThenRestores()
	{
		MainLV2 m = Level(10, 0, 10);
		(SpidersScript s, DoorSpidersScript d, GameObject plane) = SpidersRoom();
		// A wide spider leaves a spawn band (3 - 2.85) narrower than the requested 0.2 gap.
		s.firstSpider.GetComponent<BoxCollider>().size = new Vector3(2.85f, 0.1f, 0.1f);
		Run(9);
		// The 24 copies match 4 walls × 2 spiders × 3 raising lines, all made within the first
		// nine seconds.
		Assert.Equal(24, Spiders(o => true).Length);
		Enter(plane);
		Frames();
		Assert.False(Consts.canMovePlayer || Consts.torchActive || Consts.allowClickAction || m.spidersRoomLight.gameObject.activeSelf || m.floor3.activeSelf);
		Assert.True(m.spidersLight.gameObject.activeSelf && m.spidersRoomObjs.activeSelf && m.spidersWalkAudio.isPlaying);
		Run(1);
		// One second after entering, the door reads 0 degrees to 1 decimal.
		Assert.Equal(0, Angle(d.door0door, 1), 1);
		Run(3);
		GameObject[] climbing = Spiders(o => o.activeSelf);
		// At 4 s, 16 copies are active, all between y 0 and 0.6.
		Assert.Equal(16, climbing.Length);
		Assert.All(climbing, o => Assert.InRange(o.transform.position.y, 0, 0.6f));
		Run(4);
		// By 8 s at least one active copy has reached y 2 and is tilted to x 270.
		Assert.Contains(Spiders(o => o.activeSelf),
			o => o.transform.position.y >= 2 && o.transform.eulerAngles.x == 270);
		Run(1.5f);
		// Spiders uses FindObjectsOfTypeAll, and this count needs it to return inactive copies as
		// well. At 9.5 s, 16 copies have expired.
		GameObject[] expired = Spiders(o => !o.activeSelf);
		Vector3[] where = System.Array.ConvertAll(expired, o => o.transform.position);
		Assert.Equal(16, expired.Length);
		// For five further frames the expired copies stay inactive and keep their positions
		// exactly.
		for (int f = 0; f < 5; f++)
		{
			Frames();
			Assert.All(expired, o => Assert.False(o.activeSelf));
			Assert.Equal(where, System.Array.ConvertAll(expired, o => o.transform.position));
		}
		// At 15.1 s the room is restored, the player is free, clicks are allowed, and every copy
		// has been removed.
		Run(5.6f);
		Assert.True(Consts.stopSpiders && Consts.canMovePlayer && Consts.allowClickAction && m.spidersRoomLight.gameObject.activeSelf && m.floor3.activeSelf);
		Assert.Equal(0, Spiders(o => true).Length);
		Run(4);
		Assert.Equal(110, Angle(d.door0door, 1), 1);
	}

	[Fact]
	public void BedsideSpidersDrawerOpensOnlyAfterTheSpiders()
	{
		Level(1.5f, 0, 0);
		SpidersRoom();
		var b = Fill(Obj("bedsideSpiders", 3, 0, 0, Consts.bedside0Tag, box: true).AddComponent<BedsideSpidersScript>());
		Vector3 drawer = b.drawer.transform.position;
		Run(9);
		// A click before the spider scare leaves the drawer where it was.
		Click(b.gameObject);
		Run(1);
		Assert.Equal(drawer, b.drawer.transform.position);
		Enter(GameObject.FindGameObjectWithTag(Consts.effectPlaneSpidersRoomTag));
		// Until waits for both the end of the spiders and the return of clicks, 17 s at most.
		Until(() => Consts.stopSpiders && Consts.allowClickAction, 17);
		Click(b.gameObject);
		Run(0.6f);
		// A click now slides the drawer -0.3 along x in 0.6 s, and its opening sound has stopped
		// by then. A second click slides it back and leaves the bedside untagged.
		Assert.Equal(-0.3f, b.drawer.transform.position.x - drawer.x, 1);
		Assert.True(b.openingAudio.isPlaying == false);
		Click(b.gameObject);
		Run(0.6f);
		Assert.Equal(drawer, b.drawer.transform.position);
		Assert.Equal(Consts.untagged, b.tag);
	}

	[Fact]
	public void SomebodyKnockingHoldsPlayerUntilDoorBlastedThenCabinetDoorFalls()
	{
		MainLV2 m = Level(0, 0, 0);
		var wardrobe = Fill(Obj("wardrobe2", 1.5f, 0, 0, Consts.wardrobe0Tag, box: true).AddComponent<Wardrobe2Script>());
		GameObject knocking = Obj("knockingPlane", 0, 0, 3, Consts.effectPlaneSomebodyKnockingTag, box: true);
		var door = Fill(Obj("door4", -1.5f, 0, 0, Consts.door0Tag, box: true).AddComponent<Door4Script>());
		door.gameObject.AddComponent<Animation>().AddClip("knocking", 2);
		var cabinet = Fill(Obj("cabinet2", -3, 0, 3, box: true).AddComponent<Cabinet2Script>());
		// Aiming down at (0, -10, 0) keeps the knocking plane at z 3 out of view until the
		// wardrobe has been opened.
		Look(new Vector3(0, -10, 0));
		Run(9);
		Click(wardrobe.gameObject);
		Run(1);
		Assert.True(Consts.wardrobeSomebodyKnockingOpened);
		Look(knocking);
		Frames();
		// Looking at the knocking plane hides it, holds the player, turns the torch on and starts
		// the knocking clip. It also counts one effect.
		Assert.False(Consts.canMovePlayer || knocking.activeSelf);
		Assert.True(Consts.torchActive && door.GetComponent<Animation>().IsPlaying("knocking"));
		Assert.Equal(1, Consts.numActivatedEffectsForFinal);
		Run(2.1f);
		// At 2.1 s the door is blasted with a fixed velocity, the player is free, and the effect
		// sound is moved to a fixed point.
		Assert.Equal(new Vector3(-1.5f, 0.2f, -5), door.GetComponent<Rigidbody>().velocity);
		Assert.True(Consts.doorSomebodyKnockingBlasted && Consts.canMovePlayer);
		Assert.Equal(new Vector3(3.581f, 4f, -5.788f), door.effectAudio.transform.position);
		Assert.Null(cabinet.cabinetDoorDown.GetComponent<Rigidbody>());
		// The cabinet door is still without a Rigidbody at 2.1 s and has one 7 s later.
		Run(7);
		Assert.Equal(new Vector3(-0.5f, 0, 0), cabinet.cabinetDoorDown.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void Door4OpenedBeforeSlamsShutWhenKnockingSeen()
	{
		Level(0, 0, 0);
		var door = Fill(Obj("door4", 0, 0, 1.5f, Consts.door0Tag, box: true).AddComponent<Door4Script>());
		door.door0door = Lid("door0door", 0.5f, 0, 1.5f);
		door.gameObject.AddComponent<Animation>().AddClip("knocking", 2);
		var wardrobe = Fill(Obj("wardrobe2", 1.5f, 0, 0, Consts.wardrobe0Tag, box: true).AddComponent<Wardrobe2Script>());
		GameObject knocking = Obj("knockingPlane", -3, 0, 0, Consts.effectPlaneSomebodyKnockingTag, box: true);
		Run(9);
		Click(door.gameObject);
		// Until waits for the door to become untagged (within 4 s); the click opened it to 240 to
		// 260 degrees.
		Until(() => door.tag == Consts.untagged, 4);
		Assert.InRange(Angle(door.door0door, 1), 240, 260);
		Click(wardrobe.gameObject);
		Run(1);
		Look(knocking);
		Frames();
		// Seeing the knocking plane swings the opened door back below 20 degrees within 2 s. The
		// knocking sound and clip then play as in the other knocking test.
		Until(() => Angle(door.door0door, 1) < 20, 2);
		Frames();
		Assert.True(door.effectAudio.isPlaying && door.GetComponent<Animation>().IsPlaying("knocking"));
	}

	[Fact]
	public void FloorLampBlinksWithLightsOnUntilTheChairBreaksIt()
	{
		Level(10, 0, 10);
		Frames();
		// The player is moved to the origin, near where Level1Tests.Panel places the panel at z
		// 1.5, before LightsOn clicks it twice.
		player.transform.position = Vector3.zero;
		Level1Tests.LightsOn();
		var lamp = Fill(Obj("floorLamp").AddComponent<BlinkingLightFloor2Script>());
		lamp.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
		RotatingChairScript c = Chair(7);
		// The chair is built at height 7 and the player moved to (10, 7, 10) to face it.
		player.transform.position = new Vector3(10, 7, 10);
		int on = 0;
		Frames();
		// For 600 frames the bulb material in slot 2 always matches the light's state. The light
		// is on in 60 to 200 of those frames, so it blinks rather than staying on or off.
		for (int i = 0; i < 600; i++, Frames())
		{
			Assert.Same(lamp.windowLight.gameObject.activeSelf ? lamp.lightBulbOn : lamp.lightBulbOff, lamp.GetComponent<Renderer>().materials[2]);
			if (lamp.windowLight.gameObject.activeSelf) on++;
		}
		Assert.InRange(on, 60, 200);
		EnterChairPlaneAndLook(c);
		Until(() => Consts.stopChair, 11);
		Run(1);
		// A second after the chair stops, the lamp is dark with the off material. It stays dark 10
		// s later.
		Assert.False(lamp.windowLight.gameObject.activeSelf);
		Assert.Same(lamp.lightBulbOff, lamp.GetComponent<Renderer>().materials[2]);
		Run(10);
		Assert.False(lamp.windowLight.gameObject.activeSelf);
	}

	[Fact]
	public void LiftScareSlidesPlayerInAllisonScreamsWhenSeenThenFloorsSwap()
	{
		MainLV2 m = Level(8.8f, -2.78f, -1);
		var e = Fill(Add<ElevatorScript>("lift", 8.8f, -2.78f, 1));
		// Both right lift doors start at x 9.3. The lift test later expects liftDoor_1R past x 10.
		e.liftDoorR.transform.position = e.liftDoor_1R.transform.position = new Vector3(9.3f, -2.78f, -0.2f);
		GameObject panel = Obj("panel", 9.8f, -2.78f, -0.5f, Consts.elevPanel_1Tag, box: true);
		GameObject intoLift = Plane(Consts.effectPlaneIntoLiftTag, 8.8f, -2.78f, 0.5f), towards = Plane(Consts.effectPlaneAllisonMovesTowardsLiftTag, 8.8f, -2.78f, 1.5f);
		Run(9);
		Click(panel);
		Run(3);
		Enter(intoLift);
		Frames();
		Assert.False(Consts.canMovePlayer || Consts.allowClickAction);
		// Once in the lift plane the player cannot move or click. Within 2 s the player is carried
		// past z 0.5 into the towards plane.
		Until(() => Consts.effectPlaneAllisonMovesTowardsLiftEntered, 2);
		Assert.True(player.transform.position.z > 0.5f);
		Frames();
		// One frame later m.allison is placed at z -10.5, behind the lift, with allisonNormal
		// shown.
		Assert.Equal(new Vector3(8.8f, -2.78f, -10.5f), m.allison.transform.position);
		Assert.True(m.allison.activeSelf && m.allisonNormal.activeSelf);
		// For 5 s without being looked at she does not approach.
		Run(5);
		Assert.False(Consts.allisonMovesTowardsLift);
		Assert.True(e.liftDoor_1R.transform.position.x > 10);
		// Looking at her sets allisonMovesTowardsLift. The next frame starts the slow clip and her
		// approach sound.
		Look(m.allison);
		Frames();
		Assert.True(Consts.allisonMovesTowardsLift);
		Frames();
		Assert.True(m.allisonNormal.GetComponent<Animation>().IsPlaying("slow") && m.allisonGettingCloseAudio.isPlaying);
		// She arrives within 5 s at a fixed point. Ambient, the elevator light and the bulb colour
		// all go to zero.
		Until(() => m.allisonScream.activeSelf, 5);
		Assert.Equal(new Vector3(9.124f, -2.715f, 1.392f), m.allison.transform.position);
		Assert.Equal(0, RenderSettings.ambientIntensity);
		Assert.False(m.elevatorLight.gameObject.activeSelf);
		Assert.Equal(new Color(0, 0, 0, 0), m.lightBulb.color);
		// Still looked at as she arrives, she screams at once.
		Assert.True(m.allisonScream.GetComponent<Animation>().IsPlaying("ruota_collo") && m.allisonScreamAudio.gameObject.activeSelf);
		// 1.1 s after the scream the lights and controls are back, and rec5 plays. The upper
		// floors are shown, and floor0 and floor_1Objs have been destroyed.
		Run(1.1f);
		Assert.False(m.allison.activeSelf);
		Assert.Equal(Consts.ambientLightIntensity, RenderSettings.ambientIntensity);
		Assert.True(m.elevatorLight.gameObject.activeSelf && Consts.canMovePlayer && Consts.allowClickAction && m.rec5Audio.isPlaying);
		Assert.True(m.floor3.activeSelf && m.floor2Objs.activeSelf && m.spidersRoomObjs.activeSelf);
		Assert.True(m.floor0 == null && m.floor_1Objs == null);
	}

	[Fact]
	public void BigFinalTakesDiaryPlaysItsTimelineAndLoadsCredits()
	{
		MainLV2 m = Level(0, 0, 0);
		var c = Fill(Clickable("cabinet1", Consts.cabinet0Tag).AddComponent<Cabinet1Script>());
		c.cabinetDoorUp = Lid("door", 0.5f, 0, 1);
		c.diary.tag = Consts.diaryTag;
		c.diary.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		c.diary.transform.position = new Vector3(0, -0.4f, 1.4f);
		// The cabinet's box is thinned to 0.5 along z, and the diary has its own 0.2 box at z 1.4
		// for Look to aim at.
		c.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.5f);
		Run(9);
		// CountEffects(6) runs before the cabinet is opened. The final starts only when the diary
		// is looked at.
		CountEffects(6);
		Run(2.1f);
		Click(c.gameObject);
		Run(1.2f);
		Assert.True(c.diary.activeSelf);
		Look(c.diary);
		Frames();
		// Looking at the diary hides the cabinet copy and shows MainLV2's diary at the same spot.
		// It holds the player, turns the torch on, starts the final recording and plays
		// diaryFlying on the player.
		Assert.False(c.diary.activeSelf || Consts.canMovePlayer);
		Assert.True(m.diary.activeSelf && Consts.torchActive && m.recFinalAudio.isPlaying);
		Assert.Equal(new Vector3(0, -0.4f, 1.4f), m.diary.transform.position);
		Assert.True(player.GetComponent<Animation>().IsPlaying("diaryFlying"));
		// The final's timeline: the cover has turned between 3.1 s and 5.1 s. By 7.1 s the
		// hospital is hidden, player gravity is off and the torch spot angle is 54.
		Run(3.1f);
		Quaternion cover = m.diaryCoverTop.transform.rotation;
		Run(2);
		Assert.NotEqual(cover.eulerAngles, m.diaryCoverTop.transform.rotation.eulerAngles);
		Run(2);
		Assert.False(m.hospital.activeSelf || player.GetComponent<Rigidbody>().useGravity);
		Assert.Equal(54, m.torchLight.spotAngle);
		Vector3 page1 = m.diaryPage1.transform.eulerAngles;
		// The first page has turned by 12.1 s. smallAllison is still hidden at 32.6 s and is shown
		// by 33.6 s with the slow clip and the final sound.
		Run(5);
		Assert.NotEqual(page1, m.diaryPage1.transform.eulerAngles);
		Run(20.5f);
		Assert.False(m.smallAllison.activeSelf);
		Run(1);
		Assert.True(m.smallAllison.activeSelf && m.bigFinalAudio.isPlaying && m.smallAllison.GetComponent<Animation>().IsPlaying("slow"));
		Assert.True(m.smallAllison.transform.Find("corpo").GetComponent<Renderer>().materials[0].color.r < 0.1f);
		Assert.Null(SceneManager.loadedScene);
		// The credits scene loads within 10 s. By then the fast clip plays and ambient is at 0.
		Until(() => SceneManager.loadedScene == "THADLevel3Credits", 10);
		Assert.True(m.smallAllison.GetComponent<Animation>().IsPlaying("fast"));
		Assert.Equal(0, RenderSettings.ambientIntensity);
	}

	[Fact]
	public void SoundsFollowThePlayersPlace()
	{
		MainLV2 m = Level(20, 0, 20);
		// This plane is untagged. It is found by its name, the firstWoodWalkAudio constant, and it
		// carries its own AudioSource.
		GameObject stair = Plane("Untagged", 25, 0, 20, name: Consts.firstWoodWalkAudio);
		stair.AddComponent<AudioSource>();
		GameObject lift = Plane(Consts.effectPlaneCloseToLiftTag, 30, 0, 20), art = Plane(Consts.effectPlaneInTheArtRoomTag, 35, 0, 20),
			bathtub = Plane(Consts.effectPlaneVoiceInTheBathtubeTag, 40, 0, 20);
		Run(9);
		Enter(stair);
		Assert.False(m.firstWoodWalkAudio.isPlaying);
		// Inside the stair plane the wood-walk sound plays only while mouse0 is held, and stops
		// the frame after release.
		Input.Set("mouse0", true);
		Frames();
		Assert.True(m.firstWoodWalkAudio.isPlaying);
		Input.Set("mouse0", false);
		Frames();
		Assert.False(m.firstWoodWalkAudio.isPlaying);
		Enter(lift);
		Enter(art);
		Assert.True(m.closeToLiftAudio.gameObject.activeSelf && m.inTheArtRoomAudio.gameObject.activeSelf);
		CountEffects(4);
		Run(2.1f);
		Assert.True(m.rec9Audio.isPlaying);
		CountEffects(1);
		Assert.False(m.rec9Audio.isPlaying);
		// Each place lists the sounds expected to play there. All others of the five must be
		// silent, and the last place, back at the start, expects none.
		foreach (var (place, plays) in new[] {
			(new Vector3(20, 7, 1), new[] { m.voiceInTheBathtubeAudio }),
			(new Vector3(0, 4, -4), new[] { m.cellphoneAudio, m.cellphoneAudio1, m.heartBeatingAudio }),
			(new Vector3(7, 4.8f, 0), new[] { m.cellphoneAudio, m.cellphoneAudio1, m.liftwellWaterAudio }),
			(new Vector3(20, 0, 20), new AudioSource[0]) })
		{
			player.transform.position = place;
			Frames();
			// >= binds tighter than ==, so each check reads (the source is listed) == isPlaying.
			// The message names the place and the source.
			foreach (AudioSource a in new[] { m.voiceInTheBathtubeAudio, m.cellphoneAudio, m.cellphoneAudio1, m.liftwellWaterAudio, m.heartBeatingAudio })
				Assert.True(System.Array.IndexOf(plays, a) >= 0 == a.isPlaying, place + " " + a.name);
		}
		// At (0, 4, 0) the cellphone volume is 0. At (0, 4, -4) it is 0.05.
		player.transform.position = new Vector3(0, 4, 0);
		Frames();
		Assert.Equal(0, m.cellphoneAudio.volume);
		player.transform.position = new Vector3(0, 4, -4);
		Frames();
		Assert.Equal(0.05f, m.cellphoneAudio.volume);
		// Entering the bathtub plane hides the bathtub voice's object within 0.3 s.
		Enter(bathtub);
		Run(0.3f);
		Assert.False(m.voiceInTheBathtubeAudio.gameObject.activeSelf);
	}
}
