using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes in code the way the editor would lay them out, and plays the player's input
/// through the engine stand-in's frame loop.
/// </summary>
public static class Scene
{
	public static GameObject player, cam, torch, pointer;

	/// <summary>A fresh world and fresh static state of every game script, as a new start.</summary>
	public static void New()
	{
		Engine.Reset();
		Debug.exceptions.Clear();
		GvrController.AppButtonDown = GvrController.IsTouching = GvrController.TouchUp = false;
		if (initial == null)
			initial = typeof(Consts).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var f in initial) f.Key.SetValue(null, f.Value);
	}

	static System.Collections.Generic.Dictionary<FieldInfo, object> initial;

	public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, string tag = null, GameObject parent = null, bool box = false)
	{
		var o = new GameObject(name);
		if (tag != null) o.tag = tag;
		if (parent != null) o.transform.SetParent(parent.transform);
		o.transform.position = new Vector3(x, y, z);
		if (box) o.AddComponent<BoxCollider>();
		return o;
	}

	public static T Add<T>(string name, float x = 0, float y = 0, float z = 0, string tag = null) where T : Component, new() =>
		Obj(name, x, y, z, tag).AddComponent<T>();

	/// <summary>
	/// Gives each public object, light, sound, material and particle field of a script that the
	/// test left empty a fresh one named after the field, as the editor's scene would hold it.
	/// Objects carry a renderer with three material slots.
	/// </summary>
	public static T Fill<T>(T script) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(GameObject))
			{
				GameObject o = Obj(f.Name);
				o.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
				f.SetValue(script, o);
			}
			else if (f.FieldType == typeof(Material)) f.SetValue(script, new Material { name = f.Name });
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, Obj(f.Name).AddComponent(f.FieldType));
		}
		return script;
	}

	/// <summary>A lid or door whose forward points up, as imported models stand, so turning it about its forward changes its local y angle.</summary>
	public static GameObject Lid(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject d = Obj(name, x, y, z, parent: parent);
		d.transform.localEulerAngles = new Vector3(270, 0, 0);
		return d;
	}

	/// <summary>A clickable object in front of the rig at the origin.</summary>
	public static GameObject Clickable(string name, string tag) => Obj(name, 0, 0, 1.5f, tag, box: true);

	/// <summary>The player looks at the object and double clicks.</summary>
	public static void Click(GameObject target)
	{
		Look(target);
		Frames();
		DoubleClick();
	}

	/// <summary>The player walks through planes that count toward the final until n are counted.</summary>
	public static void CountEffects(int n)
	{
		Vector3 back = player.transform.position;
		for (int i = 0; i < n; i++)
		{
			GameObject room = Obj("kitchenRoom" + i, 100 + 5 * i);
			Plane(Consts.effectPlaneKitchenFallsTag, 100 + 5 * i).transform.SetParent(room.transform);
			Frames();
			Enter(room);
		}
		player.transform.position = back;
		Frames();
	}

	/// <summary>A trigger plane the player can walk into.</summary>
	public static GameObject Plane(string tag, float x, float y = 0, float z = 0, string name = "plane")
	{
		GameObject p = Obj(name, x, y, z, tag, box: true);
		p.GetComponent<BoxCollider>().isTrigger = true;
		return p;
	}

	/// <summary>The player rig of the levels: player with collider and footsteps, camera, torch, pointer.</summary>
	public static PlayerController Rig(float x = 0, float y = 0, float z = 0)
	{
		player = Obj("player", x, y, z, Consts.playerTag, box: true);
		player.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
		var pc = player.AddComponent<PlayerController>();
		pc.walkAudio = Obj("walkAudio", parent: player).AddComponent<AudioSource>();
		cam = Obj("Main Camera", x, y, z, "MainCamera", player);
		cam.AddComponent<Camera>();
		var cc = cam.AddComponent<CameraController>();
		torch = Obj("torch", x, y, z, Consts.torchTag, cam);
		cc.torch = torch.AddComponent<Light>();
		Obj("torchAudio", parent: player).AddComponent<AudioSource>();
		cc.pointerSetter = Obj("pointerSetter", x, y, z, parent: cam);
		cc.pointer = pointer = Obj("pointer", parent: cc.pointerSetter);
		return pc;
	}

	/// <summary>The opening scene's player and camera.</summary>
	public static PlayerControllerMenu MenuRig(float x = 0, float y = 0, float z = 0)
	{
		player = Obj("player", x, y, z);
		cam = Obj("Main Camera", x, y, z, "MainCamera", player);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraControllerMenu>();
		return player.AddComponent<PlayerControllerMenu>();
	}

	/// <summary>Runs frames; a script that throws fails the test.</summary>
	public static void Frames(int n = 1)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
		Assert.Empty(Debug.exceptions);
	}

	public static void Run(float seconds, float dt = 1f / 60)
	{
		Engine.Run(seconds, dt);
		Assert.Empty(Debug.exceptions);
	}

	/// <summary>Turns the head (the main camera) towards a point.</summary>
	public static void Look(GameObject target) => Look(target.transform.position);
	public static void Look(Vector3 point) => cam.transform.forward = point - cam.transform.position;

	/// <summary>Key or button held for one frame, then released.</summary>
	public static void Press(string key)
	{
		Input.Set(key, true);
		Frames();
		Input.Set(key, false);
		Frames();
	}

	public static void Tap() => Press("mouse0");

	public static void DoubleClick()
	{
		Tap();
		Tap();
	}

	/// <summary>Mouse button 0 held for the given seconds, then released.</summary>
	public static void Hold(float seconds)
	{
		Input.Set("mouse0", true);
		Run(seconds);
		Input.Set("mouse0", false);
		Frames();
	}

	/// <summary>The player walks into the object (its collider), one frame.</summary>
	public static void Enter(GameObject plane)
	{
		player.transform.position = plane.transform.position;
		Frames();
	}

	public static float Angle(GameObject o, int axis) => o.transform.localEulerAngles[axis];

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds = 30)
	{
		for (float t = 0; !condition(); t += 1f / 60)
		{
			Assert.True(t < seconds, "condition not reached in time");
			Frames();
		}
	}
}
