// Stand-in for the Unity engine (not to be had here): the player's input, set by the host before
// each frame. A key or button is "down" only in the frame it went down, "up" only in the frame it
// was released.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		/// <summary>Host: holds or releases a key ("f", "escape", "up"), a button ("Button A") or "mouse0".</summary>
		public static void Set(string name, bool down)
		{
			if (down) held.Add(name); else held.Remove(name);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
		}
		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		static string Name(KeyCode k) => k.ToString().ToLowerInvariant();
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
		public static bool GetButtonDown(string name) => GetKeyDown(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetMouseButton(int b) => GetKey("mouse" + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown("mouse" + b);
		public static bool GetMouseButtonUp(int b) => !held.Contains("mouse" + b) && before.Contains("mouse" + b);
	}
}
