// The engine's part for the opening scene THADLevel0Menu: builds the scene in code, in its plainest
// form, and runs the engine stand-in's frame loop in real time, 60 frames a second, until the scene
// asks for THADLevel1. Standard input, one line each: an empty line taps (mouse button 0 for one
// frame), "esc" presses Escape, "f" presses F.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static GameObject Obj(string name, Vector3 pos, GameObject parent = null)
	{
		var o = new GameObject(name);
		if (parent != null) o.transform.SetParent(parent.transform);
		o.transform.localPosition = pos;
		return o;
	}

	static GameObject Text(string name, Vector3 pos, GameObject parent)
	{
		GameObject o = Obj(name, pos, parent);
		o.AddComponent<MeshRenderer>();
		return o;
	}

	/// <summary>Builds the opening scene with its scripts; the tests play it too.</summary>
	public static MainLV0Menu BuildScene()
	{
		GameObject world = Obj("scene", Vector3.zero);
		// The camera looks along +z from the origin; the instructions stand in front of it.
		GameObject player = Obj("player", Vector3.zero, world);
		player.AddComponent<PlayerControllerMenu>();
		GameObject cam = Obj("Main Camera", Vector3.zero, player);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraControllerMenu>();
		Obj("pause", Vector3.zero, world).AddComponent<PauseScript>();

		// The title stands under a parent whose local z points down, so as it rises its local z
		// falls from 2: it fades in down to 1.5, then fades out and hands off below 1.
		GameObject titleParent = Obj("titleParent", new Vector3(0, 3, 5), world);
		titleParent.transform.localEulerAngles = new Vector3(90, 0, 0);
		var menu = Obj("menu", Vector3.zero, world).AddComponent<MainLV0Menu>();
		menu.THAD3dText = Text("THAD3dText", new Vector3(0, 0, 2), titleParent);
		menu.instructions = Text("instructions", new Vector3(0, 0, 4), world);
		menu.instructions.AddComponent<BoxCollider>().size = new Vector3(3, 2, 0.1f);
		GameObject[] story = Enumerable.Range(1, 6).Select(i => Text("story3DText" + i, new Vector3(0, 0, 4), world)).ToArray();
		menu.story3DText1 = story[0]; menu.story3DText2 = story[1]; menu.story3DText3 = story[2];
		menu.story3DText4 = story[3]; menu.story3DText5 = story[4]; menu.story3DText6 = story[5];
		menu.runningLight = Obj("runningLight", new Vector3(2, 1, 4), world).AddComponent<Light>();
		menu.madonnaLight = Obj("madonnaLight", new Vector3(0, 2, 6), world).AddComponent<Light>();
		menu.textLight = Obj("textLight", new Vector3(0, 1, 3), world).AddComponent<Light>();
		return menu;
	}

	static void Main()
	{
		Engine.Reset();
		MainLV0Menu menu = BuildScene();

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); }) { IsBackground = true }.Start();

		var all = (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject));
		Dictionary<GameObject, bool> shown = all.ToDictionary(o => o, o => false);
		float ambient = RenderSettings.ambientIntensity;
		int trend = 0;
		int shots = 0;
		bool paused = false;
		var clock = Stopwatch.StartNew();
		for (long frame = 0; !SceneManager.requested.Contains("THADLevel1"); frame++)
		{
			string key = null;
			if (lines.TryTake(out string line))
				key = line.Trim() == "" ? "mouse0" : line.Trim() == "esc" ? "escape" : line.Trim();
			if (key != null) Input.Set(key, true);
			Engine.Frame(1f / 60f);
			if (key != null) Input.Set(key, false);

			foreach (GameObject o in all)
			{
				bool now = o.activeInHierarchy;
				if (shown[o] != now)
					Console.WriteLine($"[{Time.time:F2}] {o.name} {(now ? "shown" : "hidden")}");
				shown[o] = now;
			}
			int dir = Math.Sign(RenderSettings.ambientIntensity - ambient);
			if (dir != 0 && dir != trend)
				Console.WriteLine($"[{Time.time:F2}] lights {((trend = dir) < 0 ? "dimming" : "coming back")}");
			ambient = RenderSettings.ambientIntensity;
			if (Consts.gamePaused != paused)
				Console.WriteLine($"[{Time.time:F2}] game {((paused = Consts.gamePaused) ? "paused" : "resumed")}");
			for (; shots < Application.screenshots.Count; shots++)
				Console.WriteLine($"[{Time.time:F2}] screenshot asked for: {Application.screenshots[shots]}");

			long wait = (frame + 1) * 1000 / 60 - clock.ElapsedMilliseconds;
			if (wait > 0) Thread.Sleep((int)wait);
		}
		Console.WriteLine($"[{Time.time:F2}] scene asks for THADLevel1");
	}
}
