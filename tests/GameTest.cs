// Each test starts the game as the host does, in a temporary folder that holds a copy of the level data.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base class for the test classes. xUnit builds a new instance for each test, so each test gets
/// its own random temporary folder, created here and deleted in Dispose. The assembly attribute
/// above stops tests from running in parallel, because the current directory and Engine are shared
/// by the whole process.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	readonly string _previousFolder = Environment.CurrentDirectory;

	protected GameTest()
	{
		Directory.CreateDirectory(Path.Combine(_folder, "Assets", "Resources"));
		// Creating the Resources folder first lets the copy to the relative XmlPath succeed. A
		// test that saves best times then edits only this copy.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "LevelDescription.xml"), Path.Combine(_folder, XmlPath));
		// The directory is switched before Engine.Reset and Program.Start, so relative paths such
		// as XmlPath resolve inside the temporary folder from the start.
		Environment.CurrentDirectory = _folder;
		Engine.Reset();
		Program.Start();
	}

	public void Dispose()
	{
		// The old directory is restored before the recursive delete removes the temporary folder
		// and the level data copied into it.
		Environment.CurrentDirectory = _previousFolder;
		Directory.Delete(_folder, true);
	}

	protected const string XmlPath = "Assets/Resources/LevelDescription.xml";

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
	}

	// The menu starts, then the level loads and its cubes are stored
	protected static void Level(int number)
	{
		Run("");
		Application.LoadLevel("Level" + number);
		Run("", "10");
	}

	protected static GameObject Find(string name) { return Program.Find(name); }
	protected static bool Shown(string name) { return Engine.LiveObjects.Any(o => o.name == name && o.activeInHierarchy); }
	protected static string Texture(string name) { return Find(name).renderer.material.mainTexture.name; }
	protected static CubeManagerScript CubeManager { get { return Find("Player").GetComponent<CubeManagerScript>(); } }
	protected static Vector3 Velocity(string name) { return Find(name).rigidbody.velocity; }
	protected static string Hud { get { return Texture("HUD/Tens") + Texture("HUD/Unit"); } }
	/// <summary>
	/// Scales the laser model's local x position by 195 to give the reach that the laser tests
	/// compare with 7.5, 1.5 and 300.
	/// </summary>
	protected static float LaserReach { get { return Find("Robot0/Model/Laser").transform.localPosition.x * 195; } }
	/// <summary>
	/// Single throws unless the door's Animation holds exactly one state. The tests read its time
	/// as 0 for a closed door and 1 for an open one.
	/// </summary>
	protected static float DoorTime(string door) { return Find(door).GetComponent<Animation>().Cast<AnimationState>().Single().time; }
}
