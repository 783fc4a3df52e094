// Stand-in for the Unity engine: objects, components and the scene graph they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public virtual string name { get; set; }

		// Every object that the scripts instantiate is a prefab of Resources
		public static Object Instantiate(Object original)
		{
			// The stub calls the prefab's builder instead of cloning, so an original that is not a
			// Prefab throws InvalidCastException; Unity copies any object.
			return ((Prefab)original).Build();
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.ToDestroy.Add(obj);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj._destroyed;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> _components = new List<Component>();
		bool _activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			_components.Add(transform);
			Engine.Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Activating only runs Awake on scripts that have not yet woken. Unity also calls
			// OnEnable on activation and OnDisable on deactivation, which this stub never does.
			_activeSelf = value;
			if (activeInHierarchy)
				foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
					behaviour.Wake();
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T GetComponent<T>() where T : Component
		{
			return _components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		// This object's components, then those of its active children
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			IEnumerable<T> found = _components.OfType<T>();
			foreach (Transform child in transform._children)
				if (child.gameObject.activeSelf)
					found = found.Concat(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!_components.Any(c => required.m_Type0.IsInstanceOfType(c)))
					AddComponent(required.m_Type0);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			_components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Wake();
			return component;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Calls the method of that name on every script of this object
		public void SendMessage(string methodName, object value)
		{
			// This stub sends even to an inactive object or a disabled script, and it skips a
			// missing method silently. Unity sends no messages to inactive objects, and by default
			// it logs an error when no script has the method.
			foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		internal void Wake()
		{
			if (_awoken)
				return;
			_awoken = true;
			Engine.Call(this, "Awake", null);
		}

		// Runs at once up to the first yield, then goes on in the frame loop
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { Owner = this, Steps = routine });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invokes.Add(new Engine.Repeat { Owner = this, Method = methodName, Due = Time.time + time, Rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.Invokes.RemoveAll(r => r.Owner == this && r.Method == methodName);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Quaternion _localRotation = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		// Setting the parent keeps the world position and rotation
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (_parent != null)
					_parent._children.Remove(this);
				_parent = value;
				if (value != null)
					value._children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set
			{
				Quaternion world = value.Normalized();
				_localRotation = _parent == null ? world : (_parent.rotation.Inverse() * world).Normalized();
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.ToEuler(); }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.ToEuler(); }
			set { _localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + _localRotation * Vector3.Scale(localScale, point);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = _parent == null ? point : _parent.InverseTransformPoint(point);
			Vector3 d = _localRotation.Inverse() * (local - localPosition);
			return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
		}
	}
}
