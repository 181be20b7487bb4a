// Stand-in for Unity's Camera, colliders and Physics.Raycast: an orthographic camera looking down +z and world-axis box colliders.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		bool enabledValue = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool IsEnabled => enabledValue;
		public bool enabled { get => enabledValue; set { enabledValue = value; Engine.Refresh(gameObject, false); } }
		/// <summary>
		/// The box stays aligned to the world axes and ignores the transform's rotation, unlike
		/// Unity's box collider bounds, which grow to enclose the rotated box.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
		// Slab test of the ray against the box; the entry distance, or -1 when it misses.
		internal float Hit(Ray ray)
		{
			Bounds b = bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1f; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray starting inside the box hits it at distance 0 here; Unity's Raycast does not
			// detect a collider that contains the ray's origin.
			return near <= far && far >= 0f ? Math.Max(near, 0f) : -1f;
		}
	}

	public class Collider2D : Behaviour { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = float.PositiveInfinity;
			foreach (Object o in Engine.FindLive(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d = c.Hit(ray);
				if (d < 0f || d > maxDistance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		float? aspectValue;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public float aspect { get => aspectValue ?? (float)Screen.width / Screen.height; set => aspectValue = value; }

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindLive(typeof(Camera)))
					if (((Camera)o).live && ((Camera)o).gameObject.tag == "MainCamera") return (Camera)o;
				return null;
			}
		}

		/// <summary>
		/// The camera's rotation, projection mode and viewport rect are ignored, and z is the plain
		/// world offset; Unity applies the full view and projection.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 rel = position - transform.position;
			return new Vector3(rel.x / (2f * orthographicSize * aspect) + 0.5f, rel.y / (2f * orthographicSize) + 0.5f, rel.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, cam.y + (position.y - 0.5f) * 2f * orthographicSize, cam.z + position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), Vector3.forward);
	}
}
