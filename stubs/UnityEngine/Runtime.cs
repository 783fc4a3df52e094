// Stand-in for the Unity engine: input, time, screen, levels, saved values, resources, rendering and
// animation, as the scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Z, Q, S, D, N, Space, Return, Escape, Alpha1, Alpha2, Alpha3, Mouse0, Mouse1 }

	// Down and up are this frame's held keys against the last frame's
	public static class Input
	{
		internal static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _last = new HashSet<KeyCode>();
		internal static float _mouseX, _mouseY, _wheel;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _held.Contains(key) && !_last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !_held.Contains(key) && _last.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return _mouseX;
				case "Mouse Y": return _mouseY;
				case "Mouse ScrollWheel": return _wheel;
				// An axis name not listed gives 0 here, unlike Unity, which throws an
				// ArgumentException for an axis that is not set up.
				default: return 0;
			}
		}
	}

	// Every frame is one fixed step of 0.02 s
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public static class Screen
	{
		public static bool lockCursor, showCursor, fullScreen;
		public static readonly int width = 800, height = 600;
	}

	public static class Application
	{
		internal static string _levelToLoad;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { _levelToLoad = name; }
		public static void LoadLevel(int index) { _levelToLoad = Engine.Levels[index].Key; }
		public static void Quit() { Engine.QuitCalled = true; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> _values = new Dictionary<string, int>();

		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static int GetInt(string key) { return _values.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { _values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		/// <summary>
		/// A path not in the table throws here, unlike Unity, which returns null; the type argument
		/// is ignored.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) { return Engine.Prefabs[path]; }
	}

	// A prefab of Resources: Instantiate builds a new live copy
	class Prefab : Object
	{
		internal Func<GameObject> Build;
	}

	public class WaitForSeconds
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	// A blank placeholder with a name
	public class Texture : Object
	{
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AnimationState
	{
		public string name;
		public float time, length, speed = 1;
		internal bool _playing;
	}

	// A playing state's time moves by speed x frame time, held within 0..length
	public class Animation : Behaviour, IEnumerable
	{
		internal readonly List<AnimationState> _states = new List<AnimationState>();

		public IEnumerator GetEnumerator() { return _states.GetEnumerator(); }

		public void Play(string animation)
		{
			foreach (AnimationState state in _states)
				state._playing |= state.name == animation;
		}
	}
}
