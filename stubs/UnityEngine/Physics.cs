// Stand-in for the engine's camera and physics queries (Unity is not available here): a perspective
// camera with its screen and world maths, colliders as simple shapes in world space, ray casts and
// sphere overlaps over active colliders and a layer mask. Rigidbody forces are recorded, not simulated,
// except the smallest motion of a launched body: a velocity change sets it moving, and a moving body
// then flies by its velocity and gravity (no collisions, drag or spin).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>
		/// The near plane is fixed at 0.3 and private here. In Unity, nearClipPlane is a public
		/// property that scripts can set, with 0.3 as its default.
		/// </summary>
		const float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect { get { Rect r = pixelRect; return r.height == 0 ? 1f : r.width / r.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		Vector3 LocalDirection(Vector3 screen)
		{
			Rect r = pixelRect;
			float nx = (screen.x - r.x) / r.width * 2f - 1f, ny = (screen.y - r.y) / r.height * 2f - 1f;
			return new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = transform.rotation * LocalDirection(position);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect r = pixelRect;
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			float nx = local.x / (z * TanHalf * aspect), ny = local.y / (z * TanHalf);
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (LocalDirection(position) * position.z);
		}
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }
		public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
		public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	/// <summary>
	/// This Bounds holds only a center. Unity's Bounds also carries size, extents, min and max.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center;
		public Bounds(Vector3 center) { this.center = center; }
	}

	public struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.value = v; return m; }
		public static int NameToLayer(string name) { return Array.IndexOf(s_names, name); }
		// The host names the project's layers.
		public static void SetLayerName(int layer, string name) { s_names[layer] = name; }
	}

	/// <summary>
	/// Only VelocityChange is defined, with Unity's value 2. Unity also defines Force, Acceleration
	/// and Impulse.
	/// </summary>
	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// Every force applied, in order: recorded, not simulated.
		public readonly List<Vector3> appliedForces = new List<Vector3>();
		public void AddForce(Vector3 force) { appliedForces.Add(force); }
		// The only mode the scripts use is a velocity change.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			appliedForces.Add(force);
			velocity += force;
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) { appliedForces.Add(force); }
		/// <summary>
		/// The body is empty, so the torque is neither applied nor recorded, where Unity adds it to
		/// the body's spin.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z) { }
		// One frame of a launched body's flight.
		internal void Step(float dt)
		{
			if (velocity == Vector3.zero) return;
			velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
		}
		public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0f); }
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
		{
			Vector3 d = transform.position - position;
			float k = radius <= 0f ? 1f : Mathf.Clamp01(1f - d.magnitude / radius);
			// The upwards argument is ignored here. Unity uses it to shift the apparent explosion
			// point so that bodies seem lifted.
			appliedForces.Add(d.normalized * force * k);
		}
		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			Rigidbody r = (Rigidbody)MemberwiseClone();
			typeof(Rigidbody).GetField("appliedForces").SetValue(r, new List<Vector3>());
			return r;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position); } }
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
		internal virtual float DistanceTo(Vector3 point) { return Vector3.Distance(point, transform.position); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 h = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			// A ray that starts inside the box counts as a hit at distance 0 here, whereas Unity's
			// ray casts do not detect a collider that contains the ray's origin.
			float t = tmin >= 0 ? tmin : 0f;
			distance = Vector3.Distance(ray.origin, transform.TransformPoint(o + d * t));
			return true;
		}

		internal override float DistanceTo(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			Vector3 h = size * 0.5f;
			Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			return Vector3.Distance(point, transform.TransformPoint(q));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override bool Intersect(Ray ray, out float distance) { return Physics.RaySphere(ray, transform.position, WorldRadius, out distance); }
		internal override float DistanceTo(Vector3 point) { return Math.Max(0f, Vector3.Distance(point, transform.position) - WorldRadius); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		internal void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float half = Math.Max(0f, height * 0.5f - radius);
			a = transform.TransformPoint(center + Vector3.up * half);
			b = transform.TransformPoint(center - Vector3.up * half);
		}
		public override Bounds bounds { get { Vector3 a, b; float r; Segment(out a, out b, out r); return new Bounds((a + b) * 0.5f); } }
		internal override bool Intersect(Ray ray, out float distance) { Vector3 a, b; float r; Segment(out a, out b, out r); return Physics.RayCapsule(ray, a, b, r, out distance); }
		internal override float DistanceTo(Vector3 point) { Vector3 a, b; float r; Segment(out a, out b, out r); return Math.Max(0f, Physics.SegmentDistance(point, a, b) - r); }
	}

	public class CharacterController : CapsuleCollider { }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
			}
		}

		internal static RaycastHit MakeHit(Collider c, Ray ray, float d)
		{
			RaycastHit h = new RaycastHit();
			// The normal is set to the reverse of the ray direction, not to the surface normal
			// that Unity reports at the hit point.
			h.collider = c; h.distance = d; h.point = ray.GetPoint(d); h.normal = -ray.direction;
			return h;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float d;
				if (c.Intersect(ray, out d) && d <= distance) hits.Add(MakeHit(c, ray, d));
			}
			// Hits are sorted nearest first here, while Unity's RaycastAll promises no order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask)) if (c.DistanceTo(position) <= radius) list.Add(c);
			return list.ToArray();
		}

		internal static bool RaySphere(Ray ray, Vector3 c, float r, out float distance)
		{
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
			float disc = b * b - cc;
			distance = 0;
			if (disc < 0) return false;
			float s = (float)Math.Sqrt(disc);
			float t = -b - s;
			if (t < 0) t = -b + s;
			if (t < 0) return false;
			// An origin inside the sphere gives a hit at distance 0, unlike Unity, which ignores
			// colliders that contain the ray's origin.
			distance = cc <= 0 ? 0f : t;
			return true;
		}

		internal static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			float t = len < 1e-9f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
			return Vector3.Distance(p, a + ab * t);
		}

		// Closest approach of the ray to the capsule's segment, refined along the ray.
		internal static bool RayCapsule(Ray ray, Vector3 a, Vector3 b, float r, out float distance)
		{
			distance = 0;
			float best = float.PositiveInfinity;
			float da, db;
			if (RaySphere(ray, a, r, out da)) best = Math.Min(best, da);
			if (RaySphere(ray, b, r, out db)) best = Math.Min(best, db);
			Vector3 ab = b - a;
			float abLen = ab.magnitude;
			if (abLen > 1e-6f)
			{
				Vector3 axis = ab / abLen;
				Vector3 oc = ray.origin - a;
				Vector3 dPerp = ray.direction - axis * Vector3.Dot(ray.direction, axis);
				Vector3 oPerp = oc - axis * Vector3.Dot(oc, axis);
				float qa = dPerp.sqrMagnitude, qb = 2f * Vector3.Dot(dPerp, oPerp), qc = oPerp.sqrMagnitude - r * r;
				if (qa > 1e-9f)
				{
					float disc = qb * qb - 4f * qa * qc;
					if (disc >= 0)
					{
						float s = (float)Math.Sqrt(disc);
						foreach (float t in new float[] { (-qb - s) / (2f * qa), (-qb + s) / (2f * qa) })
						{
							if (t < 0) continue;
							float along = Vector3.Dot(ray.GetPoint(t) - a, axis);
							if (along >= 0 && along <= abLen) { best = Math.Min(best, t); break; }
						}
					}
				}
				if (qc <= 0)
				{
					float along = Vector3.Dot(oc, axis);
					// An origin inside the capsule likewise gives a hit at distance 0, which Unity
					// would not report.
					if (along >= 0 && along <= abLen) best = 0f;
				}
			}
			if (float.IsPositiveInfinity(best)) return false;
			distance = best;
			return true;
		}
	}
}
