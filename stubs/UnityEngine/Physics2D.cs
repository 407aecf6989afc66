// Stand-in for the Unity engine (UnityEngine): 2D trigger physics (boxes, bodies, raycast), LayerMask and Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parentT) { Rigidbody2D r = t.go.GetComponent<Rigidbody2D>(); if (r != null) return r; } return null; } }
		internal virtual Vector2 Size => Vector2.zero;
		/// <summary>
		/// The box is always axis-aligned and ignores the transform's rotation, unlike Unity, where
		/// a BoxCollider2D turns with its transform.
		/// </summary>
		internal void Box(out float x0, out float y0, out float x1, out float y1)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float ax = Math.Abs(s.x), ay = Math.Abs(s.y), cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			Vector2 h = Size * 0.5f;
			x0 = cx - h.x * ax; x1 = cx + h.x * ax; y0 = cy - h.y * ay; y1 = cy + h.y * ay;
		}
		public bool OverlapPoint(Vector2 p) { Box(out float x0, out float y0, out float x1, out float y1); return p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1; }
		internal bool Live => enabledSelf && !destroyed && go.inScene && go.activeInHierarchy;
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); internal override Vector2 Size => size; }
	public class Rigidbody2D : Component { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(), next = new HashSet<(Collider2D, Collider2D)>();
		static readonly List<Collider2D> live = new List<Collider2D>();
		static readonly List<(Collider2D c, Rigidbody2D body, float x0, float y0, float x1, float y1)> boxes = new List<(Collider2D, Rigidbody2D, float, float, float, float)>();
		static readonly List<(Collider2D a, Collider2D b)> fresh = new List<(Collider2D, Collider2D)>();

		internal static void Clear() { touching.Clear(); next.Clear(); }

		static void Gather()
		{
			live.Clear();
			foreach (GameObject go in Host.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider2D col && col.enabledSelf) live.Add(col);
		}

		internal static void Step()
		{
			Gather();
			boxes.Clear();
			bool anyBody = false;
			foreach (Collider2D c in live)
			{
				c.Box(out float x0, out float y0, out float x1, out float y1);
				Rigidbody2D rb = c.attachedRigidbody;
				anyBody |= rb != null;
				boxes.Add((c, rb, x0, y0, x1, y1));
			}
			next.Clear(); fresh.Clear();
			if (anyBody)
				for (int i = 0; i < boxes.Count; i++)
				{
					var a = boxes[i];
					if (a.body == null) continue;
					for (int j = 0; j < boxes.Count; j++)
					{
						var b = boxes[j];
						if (j == i || b.body != null && j < i || (object)a.body == b.body) continue;
						if (a.x0 < b.x1 && b.x0 < a.x1 && a.y0 < b.y1 && b.y0 < a.y1)
						{
							var key = i < j ? (a.c, b.c) : (b.c, a.c);
							next.Add(key);
							if (!touching.Contains(key)) fresh.Add(key);
						}
					}
				}
			(touching, next) = (next, touching);
			foreach ((Collider2D a, Collider2D b) in fresh)
			{
				if (!a.Live || !b.Live) { touching.Remove((a, b)); continue; }
				Send(a, b); Send(b, a);
			}
		}

		static void Send(Collider2D self, Collider2D other)
		{
			if (!self.Live || !other.Live) return;
			Host.TriggerEnter(self.go, other);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.go != self.go && rb.go.activeInHierarchy && other.Live) Host.TriggerEnter(rb.go, other);
		}

		// Only point queries (the direction is ignored): the collider holding the point, nearest the camera first.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// The distance argument is ignored as well, so nothing along the ray beyond the origin
			// point is hit, unlike Unity, which finds colliders anywhere along the ray up to that
			// distance.
			Gather();
			Camera cam = Camera.main;
			float cz = cam != null ? cam.transform.position.z : 0, best = float.MaxValue;
			RaycastHit2D hit = default;
			foreach (Collider2D c in live)
			{
				if ((layerMask & (1 << c.go.layer)) == 0 || !c.OverlapPoint(origin)) continue;
				float d = Math.Abs(c.transform.position.z - cz);
				if (d < best) { best = d; hit.collider = c; }
			}
			return hit;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall" };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name);
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts at 64, where a new Unity camera starts at 5.
		/// </summary>
		public float orthographicSize = 64;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabledSelf) return c; }
				return null;
			}
		}
		/// <summary>
		/// Always treats the camera as orthographic and unrotated, unlike Unity, which also handles
		/// perspective cameras and a turned camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position; float k = 2 * orthographicSize / Screen.height;
			return new Vector3(p.x + (s.x - Screen.width / 2f) * k, p.y + (s.y - Screen.height / 2f) * k, p.z + s.z);
		}
	}
}
