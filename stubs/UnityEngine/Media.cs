// Stand-in for the Unity engine (not to be had here): sound, animation, lights, materials,
// meshes and the camera as state that the scripts set and the host reads. No renderer: nothing is
// drawn, and art (what a clip moves, what a texture shows) is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startAt;
		public float volume = 1;

		/// <summary>True from Play or PlayDelayed until Stop or Pause, as in Unity.</summary>
		public bool isPlaying => playing && !paused;
		/// <summary>Seconds played: 0 while a delay set by PlayDelayed runs.</summary>
		public float time => isPlaying && Time.time > startAt ? Time.time - startAt : 0;
		public void Play() { playing = true; paused = false; startAt = Time.time; }
		public void PlayDelayed(float delay) { Play(); startAt = Time.time + delay; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void Stop() { playing = false; paused = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>Clips are given by the host with a length; a looping one plays until stopped.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, (float length, bool loop)> clips = new Dictionary<string, (float, bool)>();
		readonly Dictionary<string, float> started = new Dictionary<string, float>();
		string first;

		public void AddClip(string clipName, float length, bool loop = false)
		{
			clips[clipName] = (length, loop);
			first ??= clipName;
		}

		public bool Play() => first != null && Play(first);
		public bool Play(string clipName)
		{
			if (!clips.ContainsKey(clipName)) return false;
			started.Clear();
			started[clipName] = Time.time;
			return true;
		}
		public void Blend(string clipName, float weight, float fadeLength)
		{
			if (clips.ContainsKey(clipName)) started[clipName] = Time.time;
		}
		public void Stop() { started.Clear(); }
		public bool IsPlaying(string clipName) =>
			started.TryGetValue(clipName, out float t) && (clips[clipName].loop || Time.time - t < clips[clipName].length);
		public bool isPlaying => started.Keys.Any(IsPlaying);
	}

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10, spotAngle = 30;
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };
		bool instanced;

		/// <summary>The renderer's own copy of its first material, made on first use, as Unity's.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { mats[0] = new Material(mats[0]); instanced = true; }
				return mats[0];
			}
			set { mats[0] = value; instanced = true; }
		}
		/// <summary>A copy of the array, as Unity returns it.</summary>
		public Material[] materials { get => (Material[])mats.Clone(); set { mats = (Material[])value.Clone(); instanced = true; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		/// <summary>Merges the instances' meshes, each moved by its matrix, into this one.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = v.Count;
				v.AddRange(ci.mesh.vertices.Select(p => ci.transform.MultiplyPoint3x4(p)));
				t.AddRange(ci.mesh.triangles.Select(i => i + offset));
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public const float pixelWidth = 1920, pixelHeight = 1080;

		/// <summary>The enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main => Engine.objects
			.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
			.SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && !c.destroyed);

		public Ray ScreenPointToRay(Vector3 p)
		{
			float t = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var dir = new Vector3((2 * p.x / pixelWidth - 1) * t * pixelWidth / pixelHeight, (2 * p.y / pixelHeight - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Debug
	{
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static void Log(object message) => Console.WriteLine($"[{Time.time:F2}] {message}");
		public static void LogException(Exception e) { exceptions.Add(e); Console.Error.WriteLine(e); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		public static readonly List<string> screenshots = new List<string>();
		public static int lastSuperSize;

		/// <summary>No renderer: records the path that was asked for.</summary>
		public static void CaptureScreenshot(string path, int superSize)
		{
			screenshots.Add(path);
			lastSuperSize = superSize;
		}
	}

	public static class Resources
	{
		/// <summary>Every live object of the type, inactive ones included, as an array of that type.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			Object[] found = Engine.objects.Cast<Object>().Concat(Engine.objects.SelectMany(o => o.components))
				.Where(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
			var array = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(array, 0);
			return array;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are not written: the stand-in records the scene asked for and when it counts as loaded.</summary>
	public static class SceneManager
	{
		public static readonly List<string> requested = new List<string>();
		public static string loadedScene;
		static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

		public static void LoadScene(string sceneName)
		{
			requested.Add(sceneName);
			loadedScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			requested.Add(sceneName);
			var op = new AsyncOperation { scene = sceneName };
			pending.Add(op);
			return op;
		}

		internal static void Update()
		{
			foreach (AsyncOperation op in pending.Where(o => o.allowSceneActivation).ToList())
			{
				op.isDone = true;
				loadedScene = op.scene;
				pending.Remove(op);
			}
		}

		internal static void Reset()
		{
			requested.Clear();
			pending.Clear();
			loadedScene = null;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public class PointerEventData { }
}

namespace UnityEngine.UI
{
	/// <summary>Nothing of the UI is used by the scripts but the namespace.</summary>
	internal static class Namespace { }
}
