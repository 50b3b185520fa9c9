/*
 * Drives level 1 through MainLV1, the entrance door script and the electricity panel. Each test
 * builds a small scene with the statically imported Scene helpers and steps it with Run, Frames
 * and Until. It then checks the static Consts flags, PlayerController fields, audio sources and
 * SceneManager's requested and loaded scenes at chosen moments. The constructor calls New, and
 * xUnit builds a new class instance for every test, so New runs once before each one. Panel,
 * LightsOn and Level are shared builders, and Level2Tests reuses the public LightsOn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

/// <summary>Jobs 9-11: level 1, its entrance door and the electricity panel.</summary>
public class Level1Tests
{
	public Level1Tests() => New();

	static ElectricityPanelScript Panel()
	{
		// The panel object carries the panel tag and a box collider. Its door, hinge point, lever
		// and lever pivot are children of it, placed near z 1.4 to 1.5, and Fill runs only after
		// all four fields are set.
		GameObject p = Obj("panel", 0, 0, 1.5f, Consts.electricityPanelTag, box: true);
		var s = p.AddComponent<ElectricityPanelScript>();
		s.panelDoorUp = Lid("panelDoorUp", 0.2f, 0, 1.4f, p);
		s.panelRotPoint = Obj("panelRotPoint", 0.4f, 0, 1.4f, parent: p);
		s.lever = Obj("lever", 0, 0, 1.5f, parent: p);
		s.leverRotPoint = Obj("leverRotPoint", 0, -0.1f, 1.5f, parent: p);
		return Fill(s);
	}

	static void ClickAndWait(GameObject target, float seconds)
	{
		Click(target);
		Run(seconds);
	}

	/// <summary>The player opens the panel and turns the lever.</summary>
	public static ElectricityPanelScript LightsOn()
	{
		ElectricityPanelScript s = Panel();
		// Two clicks of 1.5 s each: the first opens the panel door and the second turns the lever,
		// as the panel test checks step by step.
		ClickAndWait(s.gameObject, 1.5f);
		ClickAndWait(s.gameObject, 1.5f);
		return s;
	}

	public static MainLV1 Level()
	{
		var m = Add<MainLV1>("level");
		m.rat0 = Obj("rat", 0, 0, -5);
		// The rat test expects this 3 s ratMovement clip to be playing once the rat plane is
		// entered.
		m.rat0.AddComponent<Animation>().AddClip("ratMovement", 3);
		m.door1 = Obj("door1", -5, 0, 0, Consts.door1Tag, box: true);
		return Fill(m);
	}

	[Fact]
	public void TorchComesOnAfterTwoSecondsWithRecordingAndLock()
	{
		Rig();
		MainLV1 m = Level();
		Run(1.9f);
		Assert.False(Consts.torchActive || torch.activeSelf);
		// Level 2 is already requested before 1.9 s, yet loadedScene stays null, here and at 8.2
		// s.
		Assert.Equal(new[] { "THADLevel2" }, SceneManager.requested);
		// The torch comes on between 1.9 s and 2.1 s. The recording starts in the same span, still
		// at time 0 at 2.1 s and past 0 by 4.2 s.
		Run(0.2f);
		Assert.True(Consts.torchActive && PlayerController.torchAudio.isPlaying);
		Assert.True(m.rec1Audio.isPlaying);
		Assert.Equal(0, m.rec1Audio.time);
		Run(2.1f);
		Assert.True(m.rec1Audio.time > 0);
		// At 4.2 s (1.9 + 0.2 + 2.1) moving, torch switching and clicking are all still locked. By
		// 8.2 s all three are back.
		Assert.False(Consts.canMovePlayer || Consts.canSwitchTorch || Consts.allowClickAction);
		Run(4);
		Assert.True(Consts.canMovePlayer && Consts.canSwitchTorch && Consts.allowClickAction);
		Assert.Null(SceneManager.loadedScene);
	}

	[Fact]
	public void PlanksFallAtHalfSpeedForOneSecond()
	{
		Rig();
		MainLV1 m = Level();
		GameObject plane = Plane(Consts.effectPlanePieceOfWoodFallsTag, 3);
		// Nine seconds take the level past the 8.2 s unlock traced in the first test, so the plane
		// is entered with the player free.
		Run(9);
		Enter(plane);
		Frames();
		Assert.True(m.pieceOfWood1.activeSelf && m.pieceOfWood3.activeSelf);
		// One frame after entering, the middle plank has a fixed velocity and the other two planks
		// are shown.
		Assert.Equal(new Vector3(0.8f, 0, -4), m.pieceOfWood2.GetComponent<Rigidbody>().velocity);
		// Speed is halved and the torch locked. After 1.1 s more both are restored and the falling
		// sound is playing.
		Assert.Equal(Consts.playerSpeedExternal / 2, PlayerController.baseVelocity);
		Assert.False(Consts.canSwitchTorch);
		Run(1.1f);
		Assert.Equal(Consts.playerSpeedExternal, PlayerController.baseVelocity);
		Assert.True(Consts.canSwitchTorch && m.pieceOfWoodFallsAudio.isPlaying);
	}

	[Fact]
	public void WithLightsOnRatRunsAndLevel2PlaneWalksToDoorThenActivatesLevel2()
	{
		Rig();
		MainLV1 m = Level();
		GameObject rat = Plane(Consts.effectPlaneRatMovingTag, 3), level2 = Plane(Consts.effectPlaneLoadLevel2Tag, -5.5f);
		Run(9);
		LightsOn();
		Enter(rat);
		Frames();
		Assert.True(m.rat0.activeSelf && m.rat0.GetComponent<Animation>().IsPlaying("ratMovement"));
		// The torch and ambient levels are saved here so the next checks can compare against them
		// after the level-2 plane is entered.
		float torchLight = PlayerController.torch.intensity, ambient = RenderSettings.ambientIntensity;
		Enter(level2);
		Run(1);
		Assert.True(Consts.torchActive && m.entranceAudio.gameObject.activeSelf);
		Assert.True(PlayerController.torch.intensity < torchLight && RenderSettings.ambientIntensity < ambient - 0.4f);
		// One second after entering the plane at x -5.5, the player is expected just short of it.
		// By the time level 2 loads (within 4 s), the player is back at x -4.7 or more.
		Assert.InRange(player.transform.position.x, -5.3f, -5.2f);
		Assert.Null(SceneManager.loadedScene);
		Until(() => SceneManager.loadedScene == "THADLevel2", 4);
		Assert.True(player.transform.position.x >= -4.7f);
	}

	[Fact]
	public void EntranceDoorOpensWhenLevel2PlaneEntered()
	{
		Rig();
		var d = Add<Door1Script>("door1");
		d.door0door = Lid("door0door", -5, 0, 0.5f);
		d.door0RotPoint = Obj("door0RotPoint", -5, 0, 1);
		d.doorOpeningAudio = Add<AudioSource>("doorOpeningAudio");
		GameObject level2 = Plane(Consts.effectPlaneLoadLevel2Tag, -5.5f);
		LightsOn();
		Run(1);
		// The door is still closed a second after the lights come on. It moves only once the
		// level-2 plane is entered.
		Assert.Equal(0, Angle(d.door0door, 1));
		Enter(level2);
		Run(1);
		Assert.True(d.doorOpeningAudio.isPlaying);
		// Ten seconds in frames of 0.07 s swing the door to between 239 and 239.7 degrees, and it
		// holds there for a further second.
		Run(10, 0.07f);
		float open = Angle(d.door0door, 1);
		Assert.InRange(open, 239, 239.7f);
		Run(1);
		Assert.Equal(open, Angle(d.door0door, 1));
		// With the effect turned off the door closes, in frames shorter than those that opened it.
		Consts.effectLoadLevel2 = false;
		Run(11);
		Assert.InRange(Angle(d.door0door, 1), 0, 0.3f);
	}

	[Fact]
	public void PanelOpensThenLeverTurnsOnLightsAndBlinksWindow()
	{
		Rig();
		Frames();
		DoubleClick();
		Assert.True(Consts.torchActive);
		ElectricityPanelScript s = Panel();
		ClickAndWait(s.gameObject, 1.5f);
		// After the first click only the panel door has turned, to 225 to 230 degrees, and the
		// general lights are still off.
		Assert.InRange(Angle(s.panelDoorUp, 1), 225, 230);
		Assert.False(Consts.generalLightsOn);
		ClickAndWait(s.gameObject, 1.5f);
		Assert.InRange(Angle(s.lever, 0), 275, 280);
		Assert.True(Consts.generalLightsOn && s.backDoorLight.gameObject.activeSelf && s.door1door.activeSelf);
		Assert.False(s.door1doorWithoutNoReturn.activeSelf || Consts.torchActive || Consts.canSwitchTorch);
		// The expected ambient (1.05 + 0.4) / 1.05 is about 1.381, compared to 3 decimals.
		Assert.Equal((1.05f + 0.4f) / 1.05f, RenderSettings.ambientIntensity, 3);
		Assert.Same(s.greenColor, s.lightCylinder3.GetComponent<Renderer>().material);
		Assert.Equal(Consts.untagged, s.gameObject.tag);
		// The lever stopped about 0.75 s ago: the window light stays off from 3 s to 5 s of the
		// cycle and flickers from 8 s to 10 s.
		Run(2.5f);
		for (int i = 0; i < 90; i++, Frames()) Assert.False(s.windowLight.gameObject.activeSelf);
		// With 3.5 s more the cycle has reached its flicker span, so the next frame is expected to
		// flip the window light.
		Run(3.5f);
		bool before = s.windowLight.gameObject.activeSelf;
		Frames();
		Assert.NotEqual(before, s.windowLight.gameObject.activeSelf);
	}
}
