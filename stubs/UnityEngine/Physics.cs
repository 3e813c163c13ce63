// Stand-in for UnityEngine (Unity engine): 2D box colliders and Physics2D ray hits, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		public Collider2D() { all.Add(this); }
		public Vector2 offset;
		public bool isTrigger;
		// hit fraction along the local-space segment a->b, or -1
		internal virtual float Hit(Vector3 a, Vector3 b) => -1f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override float Hit(Vector3 a, Vector3 b)
		{
			float minX = offset.x - size.x / 2, maxX = offset.x + size.x / 2, minY = offset.y - size.y / 2, maxY = offset.y + size.y / 2;
			float t0 = 0f, t1 = 1f;
			if (!Slab(a.x, b.x - a.x, minX, maxX, ref t0, ref t1) || !Slab(a.y, b.y - a.y, minY, maxY, ref t0, ref t1)) return -1f;
			return t0;
		}
		static bool Slab(float p, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return p >= min && p <= max;
			float u0 = (min - p) / d, u1 = (max - p) / d;
			if (u0 > u1) { float t = u0; u0 = u1; u1 = t; }
			t0 = Math.Max(t0, u0); t1 = Math.Min(t1, u1);
			return t0 <= t1;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public static bool queriesHitTriggers = true;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : default(RaycastHit2D);
		}
				// hits ordered by distance along the ray, then topmost (smallest z) first
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			float len = float.IsInfinity(distance) ? 1e6f : distance;
			Vector2 dir = direction.normalized, end = origin + dir * len;
			var hits = new List<KeyValuePair<float, RaycastHit2D>>();
			Collider2D.all.RemoveAll(c => c.destroyed);
			foreach (Collider2D c in Collider2D.all)
			{
				if (!c.isActiveAndEnabled || (layerMask & (1 << c.m_go.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
				Transform t = c.transform;
				Vector3 a = t.InverseTransformPoint(new Vector3(origin.x, origin.y, t.position.z)), b = t.InverseTransformPoint(new Vector3(end.x, end.y, t.position.z));
				float f = c.Hit(a, b);
				if (f < 0) continue;
				// The normal is always the reversed ray direction, whereas Unity gives the surface
				// normal of the collider at the hit point.
				var h = new RaycastHit2D { collider = c, fraction = f, distance = f * len, point = origin + dir * (f * len), normal = -dir };
				hits.Add(new KeyValuePair<float, RaycastHit2D>(t.position.z, h));
			}
			hits.Sort((x, y) => x.Value.distance != y.Value.distance ? x.Value.distance.CompareTo(y.Value.distance) : x.Key.CompareTo(y.Key));
			return hits.ConvertAll(kv => kv.Value).ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// names the game uses beyond the built-in ones get the next free layers (8 and up), as if set in the project's tags and layers
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			// An empty name fails this test and is appended as a new layer, where Unity returns -1
			// for it.
			if (i >= 0 && layerName.Length > 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}
	}
}
