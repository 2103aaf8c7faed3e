// Stand-in for the Unity engine's physics, kept plain: bodies keep what scripts set, forces change
// velocity, each fixed step slows a non-kinematic body by its drag, then moves it by its velocity
// and turns it by its angular velocity. No gravity and no collisions; contacts are reported by the host (Physics.Contact).
// A landing is inelastic: when a contact with a solid surface begins, the body loses all its velocity along the
// surface's up; while the contact holds, the surface takes away the velocity going into it.
// Raycasts test enabled colliders as boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[System.Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass, inertiaTensor = Vector3.one;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		bool kinematic;
		public bool detectCollisions = true;
		/// <summary>A kinematic body is moved by scripts only; it keeps no velocity of its own.</summary>
		public bool isKinematic {
			get { return kinematic; }
			set { kinematic = value; if (value) { velocity = Vector3.zero; angularVelocity = Vector3.zero; } }
		}
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		static Vector3 Effect(Vector3 f, ForceMode mode, float mass) {
			switch (mode) {
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) { if (!isKinematic) velocity += Effect(f, mode, mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForceAtPosition(Vector3 f, Vector3 at) { AddForceAtPosition(f, at, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 f, Vector3 at, ForceMode mode) {
			AddForce(f, mode);
			AddTorque(Vector3.Cross(at - transform.TransformPoint(centerOfMass), f), mode);
		}
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode) { if (!isKinematic) angularVelocity += Effect(t, mode, mass); }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		internal void Step(float dt) {
			if (isKinematic) return;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds { get { Bounds b = LocalBox; return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(transform.lossyScale, b.size)); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1;
		internal override Bounds LocalBox { get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return new Bounds(center, s); } }
	}

	public class HingeJoint : Component { public Rigidbody connectedBody; public Vector3 axis; }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class LayerMask
	{
		/// <summary>The project's layer names by number, as its tag manager holds them; the host fills them at boot.</summary>
		public static readonly string[] layerNames = new string[32];
		public static int NameToLayer(string name) { return System.Array.IndexOf(layerNames, name); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		/// <summary>Contacts are typed by the host, so there is nothing to ignore.</summary>
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }

		// Trigger pairs the host reported entered and not yet exited: they get OnTriggerStay each step.
		static readonly List<KeyValuePair<Collider, Collider>> staying = new List<KeyValuePair<Collider, Collider>>();

		internal static void Step(float dt) {
			staying.RemoveAll(p => !p.Key || !p.Value);
			foreach (var pair in staying) { Hold(pair.Key, pair.Value, false); Hold(pair.Value, pair.Key, false); }
			foreach (GameObject go in EngineLoop.SceneObjects().ToList())
				if (go.activeInHierarchy) foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(dt);
			foreach (var pair in staying.ToList()) {
				pair.Key.gameObject.Deliver("OnTriggerStay", pair.Value);
				pair.Value.gameObject.Deliver("OnTriggerStay", pair.Key);
			}
		}
		// A trigger's body touching a solid collider loses the part of its velocity that goes into it (against its up);
		// as the contact begins (landing), its velocity along that up both ways.
		static void Hold(Collider trigger, Collider surface, bool landing) {
			Rigidbody rb = trigger.attachedRigidbody;
			if (!trigger.isTrigger || surface.isTrigger || rb == null || rb.isKinematic) return;
			Vector3 up = surface.transform.up;
			float along = Vector3.Dot(rb.velocity, up);
			if (along < 0f || landing) rb.velocity -= up * along;
		}
		internal static void Reset() { staying.Clear(); }

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
		/// <summary>Nearest enabled collider on the mask that the ray meets, each taken as its box.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Collider c in go.GetComponents<Collider>()) {
						float d; Vector3 n;
						if (c.enabled && HitBox(c, origin, direction, out d, out n) && d <= best) {
							best = d; found = true;
							hit = new RaycastHit { collider = c, distance = d, point = origin + direction.normalized * d, normal = n };
						}
					}
			return found;
		}
		// Ray against the collider's box in its own space (slab method).
		static bool HitBox(Collider c, Vector3 origin, Vector3 direction, out float dist, out Vector3 normal) {
			dist = 0; normal = Vector3.up;
			Transform t = c.transform;
			Bounds b = c.LocalBox;
			Vector3 s = t.lossyScale;
			Vector3 o = Quaternion.Inverse(t.rotation) * (origin - t.position);
			Vector3 d = Quaternion.Inverse(t.rotation) * direction.normalized;
			Vector3 min = Vector3.Scale(b.min, s), max = Vector3.Scale(b.max, s);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 1; float sign = 1;
			for (int i = 0; i < 3; i++) {
				float lo = Mathf.Min(min[i], max[i]), hi = Mathf.Max(min[i], max[i]);
				if (System.Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
				if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0 ? -1 : 1; }
				if (far < tmax) tmax = far;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			dist = Mathf.Max(tmin, 0f);
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			normal = t.rotation * ln;
			return true;
		}

		/// <summary>The host reports a contact: trigger enter/stay/exit or a collision, sent to both objects' scripts.</summary>
		public static void Contact(string message, Collider a, Collider b) {
			if (message == "OnCollisionEnter" || message == "OnCollisionExit") {
				a.gameObject.Deliver(message, new Collision { collider = b, relativeVelocity = Velocity(b) - Velocity(a) });
				b.gameObject.Deliver(message, new Collision { collider = a, relativeVelocity = Velocity(a) - Velocity(b) });
			} else {
				staying.RemoveAll(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
				if (message == "OnTriggerEnter") { staying.Add(new KeyValuePair<Collider, Collider>(a, b)); Hold(a, b, true); Hold(b, a, true); }
				a.gameObject.Deliver(message, b);
				b.gameObject.Deliver(message, a);
			}
		}
		static Vector3 Velocity(Collider c) { Rigidbody rb = c.attachedRigidbody; return rb == null ? Vector3.zero : rb.velocity; }
	}
}
