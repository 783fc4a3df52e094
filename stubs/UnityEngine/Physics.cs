// Stand-in for the Unity engine: bodies, colliders and rays. Values are only stored: the host plays
// the physics' part by sending the contact messages.
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange }

	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		public float angularDrag = 0.05f, mass = 1;

		public void AddTorque(float x, float y, float z, ForceMode mode)
		{
			angularVelocity = angularVelocity + new Vector3(x, y, z);
		}
	}

	public class PhysicMaterial
	{
		public float bounciness;
	}

	// A box centred on its object, sized by the object's scale
	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
	}

	public class HingeJoint : Component
	{
		public Vector3 axis, anchor;
		public float breakForce;
		public Rigidbody connectedBody;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
		public Collider thisCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;

		// On the collider's object or its nearest parent
		public Rigidbody rigidbody
		{
			get
			{
				for (Transform t = collider == null ? null : collider.transform; t != null; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = -1)
		{
			// The layer mask is ignored, so a collider on any layer can be hit; Unity only tests
			// colliders on layers in the mask.
			return Raycast(ray.origin, ray.direction, out hitInfo, distance);
		}

		// The nearest active, solid box that the ray enters within the distance
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			foreach (GameObject obj in Engine.Objects)
			{
				Collider col = obj.collider;
				// Triggers are skipped here, while Unity's raycasts hit triggers unless
				// queriesHitTriggers is turned off.
				if (col == null || col.isTrigger || !obj.activeInHierarchy)
					continue;
				Vector3 p = obj.transform.position, s = obj.transform.lossyScale;
				float[] centre = { p.x, p.y, p.z }, half = { System.Math.Abs(s.x / 2), System.Math.Abs(s.y / 2), System.Math.Abs(s.z / 2) };
				float near = 0, far = distance;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					float min = centre[i] - half[i], max = centre[i] + half[i];
					inside &= o[i] > min && o[i] < max;
					if (System.Math.Abs(d[i]) < 1e-6f)
					{
						if (o[i] < min || o[i] > max)
							far = -1;
						continue;
					}
					float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (inside || near > far)
					continue;
				distance = near;
				hitInfo.point = origin + dir * near;
				hitInfo.collider = col;
			}
			return hitInfo.collider != null;
		}
	}

	// The screen is 800 x 600 pixels seen straight ahead, 100 pixels a world unit
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				return Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3((position.x - Screen.width / 2) / 100f, (position.y - Screen.height / 2) / 100f, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.forward);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, 0));
		}
	}
}
