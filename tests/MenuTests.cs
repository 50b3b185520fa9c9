/*
 * Tests the pause script, screenshot capture, the opening title-to-level sequence and the menu
 * player. Each test builds a small scene, then checks state after simulated input and run time.
 * Each test starts from a fresh scene through the constructor, so static flags read here, such as
 * Consts.gamePaused and PlayerControllerMenu.clickedObject, are checked against a new setup each
 * time.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

/// <summary>Jobs 1-4: pause and screenshot in any scene, the opening sequence and the menu player.</summary>
public class MenuTests
{
	public MenuTests() => New();

	/// <summary>
	/// Reads the colour through the renderer's material; the opening test uses its alpha to check
	/// text fades.
	/// </summary>
	static Color Colour(GameObject o) => o.GetComponent<Renderer>().material.color;

	[Fact]
	public void EscapePausesTimeAndEverySoundThenResumes()
	{
		Add<PauseScript>("pause");
		AudioSource on = Add<AudioSource>("music"), hidden = Add<AudioSource>("hidden");
		// The inactive source must still be silent after it is reactivated during the pause, and
		// the second escape must start it too. This shows that pausing and resuming reach audio on
		// disabled objects as well.
		hidden.gameObject.SetActive(false);
		on.Play();
		hidden.Play();
		Frames();
		Press("escape");
		float t = Time.time;
		Run(1);
		Assert.True(Consts.gamePaused);
		Assert.Equal(0, Time.timeScale);
		// Time.time staying put across a run of 1 shows that the zero time scale really freezes
		// game time.
		Assert.Equal(t, Time.time);
		Assert.False(on.isPlaying);
		hidden.gameObject.SetActive(true);
		Assert.False(hidden.isPlaying);
		Press("escape");
		Assert.False(Consts.gamePaused);
		Assert.True(on.isPlaying && hidden.isPlaying && Time.time > t);
	}

	[Fact]
	public void HoldingFAsksForDatedScreenshotAtFourTimesTheSize()
	{
		MenuRig();
		Press("f");
		Rig();
		Frames();
		Press("f");
		DateTime now = DateTime.Now;
		// Both player scripts capture: one shot from the menu's, then one from each.
		Assert.Equal(3, Application.screenshots.Count);
		foreach (string path in Application.screenshots)
			Assert.Matches(new Regex($"^Photos/Screenshot_{now.Year}_{now.DayOfYear}_\\d+_\\d+_\\d+\\.png$"), path);
		Assert.Equal(4, Application.lastSuperSize);
	}

	[Fact]
	public void OpeningSequenceRunsFromTitleToLevel1()
	{
		MainLV0Menu menu = Program.BuildScene();
		cam = Camera.main.gameObject;
		Frames();
		Assert.True(menu.THAD3dText.activeSelf);
		Run(4);
		// Four units in, the title is mid-fade, with an alpha between 0.7 and 0.9.
		Assert.InRange(Colour(menu.THAD3dText).a, 0.7f, 0.9f);
		Until(() => menu.instructions.activeSelf, 10);
		Assert.False(menu.THAD3dText.activeSelf);
		Tap();
		Run(6);
		// After the first tap the ambient light stays at full intensity 1; the second tap is what
		// dims it below 0.7.
		Assert.Equal(1, RenderSettings.ambientIntensity);
		Tap();
		Run(2);
		Assert.True(RenderSettings.ambientIntensity < 0.7f);
		// Looking away before the start brings the light back.
		Look(new Vector3(0, 10, 0));
		Run(1);
		float back = RenderSettings.ambientIntensity;
		Run(1);
		Assert.True(RenderSettings.ambientIntensity > back);
		Look(menu.instructions);
		Until(() => menu.story3DText1.activeSelf, 15);
		Assert.False(menu.instructions.activeSelf);
		foreach (GameObject text in new[] { menu.story3DText2, menu.story3DText3, menu.story3DText4, menu.story3DText5, menu.story3DText6 })
		{
			Run(2);
			// On the first step the check reads story3DText1, which is showing at that point;
			// later steps read the upcoming text's own colour. All are compared to one decimal
			// place.
			Assert.Equal(1, Colour(text == menu.story3DText2 ? menu.story3DText1 : text).a, 1);
			Until(() => text.activeSelf, 8);
		}
		Until(() => !menu.story3DText6.activeSelf, 6);
		// No level may be requested while the last story text is still showing. The load must then
		// follow within 8, with the audio listener turned down under 0.2.
		Assert.Empty(SceneManager.requested);
		Until(() => SceneManager.loadedScene == "THADLevel1", 8);
		Assert.True(AudioListener.volume < 0.2f);
	}

	[Fact]
	public void MenuPlayerWalksWithKeysAlongCamera()
	{
		MenuRig();
		cam.transform.localEulerAngles = new Vector3(0, 90, 0);
		Input.Set("w", true);
		Run(1);
		Input.Set("w", false);
		Input.Set("a", true);
		Run(2);
		Vector3 p = player.transform.position;
		// With the camera yawed 90 degrees, forward is +x and left is +z. So 1 of W and 2 of A at
		// 1.5 per unit give x 1.5 and z 3.
		Assert.Equal(1.5f, p.x, 1);
		Assert.Equal(3f, p.z, 1);
	}

	[Fact]
	public void MenuClickNeedsDoubleClickWithinReach()
	{
		MenuRig();
		GameObject box = Obj("box", 0, 0, 1.5f, Consts.box0Tag, box: true);
		GameObject far = Obj("far", 3, 0, 0, Consts.box0Tag, box: true);
		Look(box);
		Frames();
		// Two taps a second apart are not a double click, so nothing is selected. The press that
		// follows selects the box for exactly one frame.
		Tap();
		Run(1);
		Tap();
		Assert.Null(PlayerControllerMenu.clickedObject);
		Input.Set("mouse0", true);
		Frames();
		Assert.Same(box, PlayerControllerMenu.clickedObject);
		Frames();
		Assert.Null(PlayerControllerMenu.clickedObject);
		Input.Set("mouse0", false);
		// The box at 1.5 is in reach but the one at 3 is not, so a double click while facing it
		// selects nothing.
		Look(far);
		Run(1);
		DoubleClick();
		Assert.Null(PlayerControllerMenu.clickedObject);
	}
}
