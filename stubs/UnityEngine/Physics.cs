// Stand-in for the Unity engine (not to be had here): colliders as world boxes, the ray cast and
// the trigger enter/exit messages. No simulation: a physics engine is not rebuilt, so bodies hold
// what the scripts set and nothing falls by itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the collider's eight corners.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size / 2, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
					Vector3 w = transform.TransformPoint(corner);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}

		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { }

		/// <summary>The nearest enabled collider of an active object that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float d = c.bounds.Enter(ray);
				if (d >= 0 && d < best)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders() =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToList();

		/// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects' scripts where a trigger starts or stops overlapping another collider.</summary>
		internal static void CheckTriggers()
		{
			List<Collider> all = Colliders();
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && boxes[i].Intersects(boxes[j]))
						now.Add((all[i], all[j]));
			foreach (var p in now.Where(p => !overlaps.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
			foreach (var p in overlaps.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Send(p, "OnTriggerExit");
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		static void Send((Collider a, Collider b) p, string message)
		{
			foreach (MonoBehaviour m in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, message, p.b);
			foreach (MonoBehaviour m in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, message, p.a);
		}
	}
}
