// The host's scenes and prefabs, built in code: the plainest objects that each script needs.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Every Picture built from one of these arrays shares that same array instance, not a copy.
	/// </summary>
	static readonly Texture[] Digits = Textures("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
	static readonly Texture[] Icons = Textures("Cube", "Bouncy", "NoBouncy", "Sticky", "NoSticky", "Mirror", "NoMirror", "Clock");

	// Prefabs, then levels in build order: MainMenu, one per level of the XML, FinalScene
	public static void Register()
	{
		// Each prefab holds a builder, so every Instantiate builds a new object from scratch.
		Engine.AddPrefab("ClassicCube", ClassicCube);
		Engine.AddPrefab("DigitPrefab", () => Picture("DigitPrefab", Digits));
		Engine.AddPrefab("AllowedProperty", () => Picture("AllowedProperty", Icons));
		Engine.AddPrefab("LevelButton", () => Button("LevelButton", 1));
		Engine.AddPrefab("ArrowButton", () => Button("ArrowButton", 0.5f));
		AddLevel("MainMenu", MainMenu);
		// Levels are numbered from 1 in XML order. Because Engine.AddLevel appends, MainMenu has
		// build index 0, level n has index n, and FinalScene comes last. Each loop pass has its
		// own level variable, so every closure keeps its own number.
		foreach (var level in DisplayLevel.LoadXmlInformations().Select((spec, i) => new { spec.Name, Number = i + 1 }))
			AddLevel(level.Name, () => Level(level.Number));
		AddLevel("FinalScene", FinalScene);
	}

	static void AddLevel(string name, Action build)
	{
		// The name is printed before the builder runs, so it appears even if building fails
		// partway.
		Engine.AddLevel(name, () => { Console.WriteLine("Loaded " + name); build(); });
	}

	static Texture[] Textures(params string[] names)
	{
		return names.Select(n => new Texture { name = n }).ToArray();
	}

	static GameObject Make(string name, GameObject parent, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1)
	{
		GameObject obj = new GameObject(name);
		// The parent is set before the local values. The parent setter keeps the world position,
		// so setting the parent afterwards would rewrite localPosition relative to the new parent.
		obj.transform.parent = parent == null ? null : parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		obj.transform.localScale = new Vector3(sx, sy, sz);
		return obj;
	}

	static Collider Box(GameObject obj, bool trigger = false)
	{
		// The box takes its size from the object's scale, so Make's scale arguments also set the
		// collider's size.
		Collider collider = obj.AddComponent<Collider>();
		collider.isTrigger = trigger;
		return collider;
	}

	static GameObject Picture(string name, Texture[] textures)
	{
		GameObject obj = Make(name, null, 0, 0, 0);
		obj.AddComponent<Renderer>();
		obj.AddComponent<DestroyButton>();
		obj.AddComponent<TextureScript>().textures = textures;
		return obj;
	}

	static GameObject Button(string name, float width)
	{
		// The button is width by 0.5 by 0.1 units, and Box gives it a solid collider of that size.
		GameObject obj = Make(name, null, 0, 0, 0, width, 0.5f, 0.1f);
		Box(obj);
		obj.AddComponent<DestroyButton>();
		obj.AddComponent<FireScript>();
		return obj;
	}

	static GameObject ClassicCube()
	{
		GameObject cube = Make("ClassicCube", null, 0, 0, 0);
		cube.tag = "Cube";
		cube.AddComponent<Rigidbody>();
		Box(cube);
		cube.AddComponent<Renderer>();
		cube.AddComponent<CubePropertiesScript>();
		// These are two thin triggers on the top and bottom faces: at scale 1 the faces sit at y
		// ±0.5, and each slab is 0.1 thick. The triggers have no rigidbody, so the host forwards
		// their contact messages to the cube as well.
		Box(Make("TopCollider", cube, 0, 0.5f, 0, 1, 0.1f, 1), true).gameObject.AddComponent<TopColliderScript>();
		Box(Make("GroundCollider", cube, 0, -0.5f, 0, 1, 0.1f, 1), true).gameObject.AddComponent<GroundColliderScript>();
		return cube;
	}

	static void MainMenu()
	{
		// The menu camera stands 10 units back on z with no rotation, so its forward direction is
		// +z, towards the origin.
		GameObject menu = Make("Main Camera", null, 0, 0, -10);
		menu.tag = "MainCamera";
		menu.AddComponent<Camera>();
		menu.AddComponent<GlobalScript>();
		menu.AddComponent<DisplayLevel>();
		menu.AddComponent<GUIDetector>();
		// A solid box, unlike a trigger, can be hit by Physics.Raycast.
		Box(Make("Quit", null, 0, -2.5f, 0, 1, 0.5f, 0.1f)).gameObject.AddComponent<FireScript>();
	}

	static void FinalScene()
	{
		GameObject player = Make("Player", null, 0, 1, 0);
		player.tag = "Player";
		Box(player);
		player.AddComponent<FinalScript>();
		GameObject robots = Make("Robots", null, 0, 0, 6);
		Make("Robot0", robots, -1, 1, 0);
		Make("Robot1", robots, 1, 1, 0);
		// Robot0 and Robot1 get no components. The whole group starts hidden, and the Surprise
		// trigger holds a reference to it.
		robots.SetActive(false);
		Box(Make("Surprise", null, 0, 1, 3, 2, 2, 0.5f), true).gameObject.AddComponent<FinalSurpriseScript>().Robots = robots;
	}

	// The gameplay scene that every level of the XML gets
	static void Level(int number)
	{
		// Floor's top is at y 0 (centre -0.5, height 1); the wall spans y 0 to 4 at x 8.
		Box(Make("Floor", null, 0, -0.5f, 0, 40, 1, 40));
		Box(Make("Wall", null, 8, 2, 0, 1, 4, 40));

		GameObject player = Make("Player", null, 0, 1, 0);
		player.tag = "Player";
		// The player object has no collider of its own. Its box is the PlayerCollider child, 2
		// tall from y 0 to 2, and the host forwards its children's contact messages to this
		// rigidbody's object.
		player.AddComponent<Rigidbody>();
		CubeManagerScript cubeManager = player.AddComponent<CubeManagerScript>();
		MovementHandlerScript movement = player.AddComponent<MovementHandlerScript>();
		CheckPointScript checkPoints = player.AddComponent<CheckPointScript>();
		// PlayerDisplacement is wired to the same MovementHandlerScript that the player holds.
		player.AddComponent<PlayerDisplacement>().MvHandlerScript = movement;
		player.AddComponent<YawScript>();
		PauseManager pause = player.AddComponent<PauseManager>();
		LevelGestion gestion = player.AddComponent<LevelGestion>();
		gestion.currentLevel = number;

		Box(Make("PlayerCollider", player, 0, 0, 0, 1, 2, 1)).gameObject.tag = "Player";
		// The feet trigger is centred at world y 0 and spans -0.1 to 0.1 around the floor's top.
		Box(Make("FeetCollider", player, 0, -1, 0, 0.8f, 0.2f, 0.8f), true).gameObject.AddComponent<FeetPlayerColliderScript>();
		GameObject camera = Make("Main Camera", player, 0, 0.5f, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<PitchScript>();
		// HUD, Timer, HairCross and EnterIcon hang half a unit in front of the camera as its
		// children, so they move with it.
		GameObject hud = Make("HUD", camera, -0.3f, 0.25f, 0.5f);
		hud.AddComponent<HUDScript>().CMScript = cubeManager;
		GameObject timer = Make("Timer", camera, 0, 0.25f, 0.5f);
		timer.AddComponent<TimerScript>().CMScript = cubeManager;
		GameObject hairCross = Make("HairCross", camera, 0, 0, 0.5f);
		hairCross.AddComponent<Renderer>().material.mainTexture = new Texture { name = "HairCross" };
		GameObject enterIcon = Make("EnterIcon", camera, 0, -0.2f, 0.5f);
		enterIcon.AddComponent<Renderer>().material.mainTexture = new Texture { name = "Enter" };
		enterIcon.SetActive(false);
		GameObject pauseMenu = Make("PauseMenu", camera, 0, 0, 1);
		// The menu's GUIDetector is given the player object, which holds the PauseManager.
		pauseMenu.AddComponent<GUIDetector>().pauseManager = player;
		string[] items = { "Resume", "CurrentLevel", "MainMenu", "Quit" };
		// The items stand 0.4 apart, from y 0.6 for Resume down to -0.6 for Quit.
		for (int i = 0; i < items.Length; i++)
			Box(Make(items[i], pauseMenu, 0, 0.6f - 0.4f * i, 0, 1, 0.3f, 0.1f)).gameObject.AddComponent<FireScript>().Player = player;
		// The menu was active while its scripts were added, so their Awake has already run before
		// it is hidden.
		pauseMenu.SetActive(false);
		pause.pauseMenu = pauseMenu;
		pause.hairCross = hairCross;
		pause.HUD = hud;
		gestion.HairCross = hairCross;
		gestion.HUD = hud;
		gestion.Timer = timer;
		gestion.EnterIcon = enterIcon;

		// The checkpoint trigger is at z 5. FailZone lies 5 units below the floor and spans 100 by
		// 100 units. End, at z 18, gets no script.
		GameObject checkPoint = Make("CheckPoint", null, 0, 1, 5, 2, 2, 0.5f);
		Box(checkPoint, true);
		checkPoint.AddComponent<CheckPointCollider>().Player = player;
		checkPoints.CheckPoints = new[] { checkPoint };
		Box(Make("FailZone", null, 0, -5, 0, 100, 1, 100), true).gameObject.AddComponent<FailZoneColliderScript>().Player = player;
		Box(Make("End", null, 0, 1, 18, 2, 2, 0.5f), true);

		// Two robots in a line, their lasers in a model scaled in centimetres
		checkPoints.Robots = new[] { Robot("Robot0", 0), Robot("Robot1", 4) };

		GameObject door = Door("Door", -4);
		// A Button parent at (-4, 0, 3) holds a thin trigger child whose ButtonScript targets
		// Door.
		Box(Make("ButtonComponents", Make("Button", null, -4, 0, 3), 0, 0, 0, 1, 0.2f, 1), true)
			.gameObject.AddComponent<ButtonScript>().Target = door;
		GameObject linkedDoor = Door("LinkedDoor", -7);
		GameObject linked = Make("LinkedButtons", null, -6, 0, 3);
		linked.AddComponent<LinkedButtonManagerScript>();
		// Button1 and Button2 sit at local x 0 and -2 under LinkedButtons, which puts them at
		// world x -6 and -8; both target LinkedDoor.
		for (int i = 1; i <= 2; i++)
		{
			ButtonScript button = Box(Make("ButtonComponents", Make("Button" + i, linked, 2 - 2 * i, 0, 0), 0, 0, 0, 1, 0.2f, 1), true)
				.gameObject.AddComponent<ButtonScript>();
			button.Target = linkedDoor;
			button.Linked = true;
		}

		GameObject panel = Make("InformationPanel", null, 2, 2, 5);
		panel.AddComponent<Renderer>();
		panel.AddComponent<InformationPanelScript>().SelectedTexture = new Texture { name = "Information" };
	}

	static GameObject Robot(string name, float x)
	{
		GameObject robot = Make(name, null, x, 1, 8);
		robot.tag = "Robot";
		Box(robot);
		// The Model's scale of 100 passes to Laser through lossyScale, so the laser's trigger box
		// is 100 units on each side.
		GameObject laser = Make("Laser", Make("Model", robot, 0, 0, 0, 100, 100, 100), 0, 0, 0);
		Box(laser, true);
		laser.AddComponent<LaserScript>().Robot = robot;
		RobotScript script = robot.AddComponent<RobotScript>();
		script.Laser = laser;
		script.LaserHeight = 0.2f;
		return robot;
	}

	static GameObject Door(string name, float x)
	{
		GameObject door = Make(name, null, x, 1.5f, 6, 2, 3, 0.2f);
		// The door carries one animation state, "Open", one time unit long. The engine advances it
		// only while it plays and clamps it to that length.
		Engine.AddAnimationState(door.AddComponent<Animation>(), "Open", 1);
		return door;
	}
}
