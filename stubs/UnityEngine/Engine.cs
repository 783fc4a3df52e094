// Stand-in for the Unity engine: the frame loop, and the few hooks that the host uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour Owner; public IEnumerator Steps; public float Due; }
		internal class Repeat { public MonoBehaviour Owner; public string Method; public float Due, Rate; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> ToDestroy = new List<Object>();
		internal static readonly List<Routine> Routines = new List<Routine>();
		internal static readonly List<Repeat> Invokes = new List<Repeat>();
		internal static readonly Dictionary<string, Prefab> Prefabs = new Dictionary<string, Prefab>();
		internal static readonly List<KeyValuePair<string, Action>> Levels = new List<KeyValuePair<string, Action>>();

		// Hooks for the host
		public static bool QuitCalled;

		public static IEnumerable<GameObject> LiveObjects { get { return Objects; } }

		public static void AddPrefab(string name, Func<GameObject> build)
		{
			Prefabs[name] = new Prefab { name = name, Build = build };
		}

		// Levels in build order
		public static void AddLevel(string name, Action build)
		{
			Levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void AddAnimationState(Animation animation, string name, float length)
		{
			animation._states.Add(new AnimationState { name = name, length = length });
		}

		// What is held during the next frame, the mouse axes and the mouse position in pixels
		public static void SetInput(IEnumerable<KeyCode> held, float mouseX, float mouseY, float wheel, Vector3 mousePosition)
		{
			Input._held = new HashSet<KeyCode>(held);
			Input._mouseX = mouseX;
			Input._mouseY = mouseY;
			Input._wheel = wheel;
			Input.mousePosition = mousePosition;
		}

		public static void Reset()
		{
			Objects.Clear();
			ToDestroy.Clear();
			Routines.Clear();
			Invokes.Clear();
			Prefabs.Clear();
			Levels.Clear();
			PlayerPrefs._values.Clear();
			SetInput(new KeyCode[0], 0, 0, 0, Vector3.zero);
			Input._last.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application._levelToLoad = null;
			QuitCalled = false;
		}

		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Objects.SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours)
				if (Runs(behaviour) && !behaviour._started)
				{
					behaviour._started = true;
					Call(behaviour, "Start", null);
				}
			// FixedUpdate runs exactly once per frame here, whenever timeScale is above zero;
			// Unity runs it zero or more times per frame on a fixed timestep.
			if (Time.timeScale > 0)
				foreach (MonoBehaviour behaviour in behaviours)
					if (Runs(behaviour) && behaviour._started)
						Call(behaviour, "FixedUpdate", null);
			foreach (MonoBehaviour behaviour in behaviours)
				if (Runs(behaviour) && behaviour._started)
					Call(behaviour, "Update", null);

			Time.time += Time.deltaTime;
			foreach (Routine routine in Routines.ToList())
				if (routine.Due <= Time.time + 1e-4f && Routines.Remove(routine))
					Step(routine);
			foreach (Repeat repeat in Invokes.ToList())
				if (repeat.Due <= Time.time + 1e-4f && Invokes.Contains(repeat))
				{
					repeat.Due += repeat.Rate;
					Call(repeat.Owner, repeat.Method, null);
				}
			foreach (GameObject obj in Objects.Where(o => o.activeInHierarchy))
				foreach (Animation animation in obj._components.OfType<Animation>())
					foreach (AnimationState state in animation._states.Where(s => s._playing))
						state.time = Mathf.Clamp(state.time + state.speed * Time.deltaTime, 0, state.length);

			foreach (Object obj in ToDestroy)
				Remove(obj);
			ToDestroy.Clear();
			if (Application._levelToLoad != null)
				LoadLevel();
			Input._last = new HashSet<KeyCode>(Input._held);
		}

		static bool Runs(MonoBehaviour behaviour)
		{
			return behaviour.enabled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy;
		}

		// A level replaces the scene, then its builder runs
		static void LoadLevel()
		{
			string name = Application._levelToLoad;
			Application._levelToLoad = null;
			int index = Levels.FindIndex(l => l.Key == name);
			if (index < 0)
			{
				Debug.Log("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject obj in Objects.ToList())
				Remove(obj);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Levels[index].Value();
		}

		static void Remove(Object obj)
		{
			obj._destroyed = true;
			if (obj is Component component)
				component.gameObject._components.Remove(component);
			else if (obj is GameObject go && Objects.Remove(go))
			{
				if (go.transform.parent != null)
					go.transform.parent._children.Remove(go.transform);
				foreach (Transform child in go.transform._children.ToList())
					Remove(child.gameObject);
				foreach (Component c in go._components)
					c._destroyed = true;
				Routines.RemoveAll(r => r.Owner.gameObject == go);
				Invokes.RemoveAll(r => r.Owner.gameObject == go);
			}
		}

		// Messages are found by name whatever their access; one that returns IEnumerator runs as a coroutine
		internal static void Call(MonoBehaviour behaviour, string methodName, object value)
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			if (method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				behaviour.StartCoroutine(routine);
		}

		internal static void Step(Routine routine)
		{
			if (!routine.Steps.MoveNext())
				return;
			WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
			// A coroutine stepped during Start or Update is due at the current time, so it takes
			// its next step later in the same frame, once Time.time has advanced. Unity resumes
			// after yield return null on the next frame.
			routine.Due = Time.time + (wait == null ? 0 : wait._seconds);
			Routines.Add(routine);
		}
	}
}
