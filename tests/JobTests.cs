// One short test a job of the game.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact drives the game through Run strings and then checks the scene objects, PlayerPrefs or
/// level data that result, starting from the fresh folder and Program.Start given by GameTest.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void MenuDrawsTheUnlockedLevels()
	{
		Run("");
		// With no saved prefs, the first menu run records level 1 as unlocked and 6 as the last
		// level.
		Assert.Equal(1, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.Equal(6, PlayerPrefs.GetInt("LastLevel"));
		Assert.True(Shown("Level1"));
		Assert.False(Shown("Level2"));
		Assert.Equal("03", Texture("Tens1") + Texture("Unit1"));
		Assert.Equal("Bouncy Sticky Mirror", Texture("BouncyProp1") + " " + Texture("StickyProp1") + " " + Texture("MirrorProp1"));
		Assert.False(Shown("TimerPoint1"));
	}

	[Fact]
	public void MenuArrowsTurnThePages()
	{
		// The unlock is set before the first Run, so the menu is built with six levels. Only five
		// fit on the first page, which is why Level6 is hidden until the arrow click.
		PlayerPrefs.SetInt("LastLevelUnlocked", 6);
		Run("");
		Assert.True(Shown("Level5"));
		Assert.False(Shown("Level6"));
		Run("@700,50 Mouse0");
		Assert.True(Shown("Level6"));
		Assert.False(Shown("Level1"));
		Assert.False(Shown("FrontButton"));
		Run("", "@600,50 Mouse0");
		Assert.True(Shown("Level1"));
		Assert.False(Shown("Level6"));
	}

	[Fact]
	public void LevelButtonStartsThatLevel()
	{
		PlayerPrefs.SetInt("LastLevelUnlocked", 2);
		// As in Level, the button click is followed by "10" before the cube manager is read.
		Run("", "@100,350 Mouse0", "10");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, CubeManager.NbCubes);
		Assert.Equal(2, CubeManager.GetNbCubesLeft());
		Assert.True(CubeManager.BouncingAvailable);
		// Level 2 gives two cubes, both still available, with only the bouncy property allowed.
		Assert.False(CubeManager.StickyAvailable || CubeManager.MirrorAvailable);
	}

	[Fact]
	public void QuitFromTheMenuAndFromThePauseMenu()
	{
		Run("", "@400,50 Mouse0");
		Assert.True(Engine.QuitCalled);
		// Clearing the flag means the next assertion can only pass through the pause menu's
		// button.
		Engine.QuitCalled = false;
		Level(1);
		Run("Escape", "@400,240 Mouse0");
		Assert.True(Engine.QuitCalled);
	}

	[Fact]
	public void WalkAndJumpOnlyFromTheGround()
	{
		Level(1);
		Run("2 Z");
		Assert.Equal(4, Velocity("Player").z, 3);
		// The feet leave the floor before Space, so this jump happens in the air and must leave
		// the vertical velocity at 0. The next Space, after an enter with no exit, gives 4.472.
		Run("enter FeetCollider Floor", "exit FeetCollider Floor", "Space", "2");
		Assert.Equal(0, Velocity("Player").y);
		Run("enter FeetCollider Floor", "Space", "2");
		Assert.Equal(4.472, Velocity("Player").y, 3);
	}

	[Fact]
	public void MouseTurnsThePlayerAndPitchesTheCamera()
	{
		Level(1);
		Run("x=1", "y=5");
		Assert.Equal(4, Find("Player").rigidbody.angularVelocity.y, 3);
		Assert.Equal(300, Find("Main Camera").transform.localEulerAngles.x, 2);
		// After a reload the camera is renamed, to check that pitching still reaches it without
		// its "Main Camera" name, again ending at 300 degrees.
		Application.LoadLevel("Level1");
		Run("");
		Find("Main Camera").name = "Camera";
		Run("y=5");
		Assert.Equal(300, Find("Camera").transform.localEulerAngles.x, 2);
	}

	[Fact]
	public void CubesAreTakenOutDroppedPickedAndBroughtBack()
	{
		Level(1);
		Run("Mouse0", "Mouse0");
		// Two Mouse0 presses leave Cube2 held at a local height of 0.933. Holding Mouse0 with y=2
		// raises it to 1.64.
		Assert.Equal(0.933, Find("Cube2").transform.localPosition.y, 3);
		Run("Mouse0 y=2");
		Assert.Equal(1.64, Find("Cube2").transform.localPosition.y, 3);
		Run("Mouse0 Alpha1", "2");
		Assert.Null(Find("Cube2").transform.parent);
		// While Cube2 is out, ScoreTime rises above 10 and the HUD drops from "03" to "02". Mouse1
		// brings it back and undoes both.
		Assert.True(CubeManager.ScoreTime > 10);
		Assert.Equal("02", Hud);
		Run("Mouse1", "10");
		Assert.False(Find("Cube2").activeSelf);
		Assert.True(CubeManager.ScoreTime < 10);
		Assert.Equal("03", Hud);
		// A wheel step changes the chosen cube, so the next Mouse0 takes out Cube0 instead of
		// Cube2.
		Run("wheel=1", "Mouse0");
		Assert.True(Find("Cube0").activeSelf);
	}

	[Fact]
	public void PropertiesColourTheCube()
	{
		Level(1);
		Run("Mouse0", "Mouse0 Alpha1");
		Assert.Equal(Color.red, Find("Cube2").renderer.material.color);
		Run("Mouse0 Alpha2");
		Assert.Equal(new Color(0.93f, 0.60f, 0.17f, 1f), Find("Cube2").renderer.material.color);
		Run("Mouse0 Alpha1", "Mouse0 Alpha3");
		Assert.Equal(new Color(0.04f, 0.69f, 0.43f, 1f), Find("Cube2").renderer.material.color);
	}

	[Fact]
	public void BouncyCubeBoostsThePlayerOffItsTop()
	{
		Level(1);
		Run("Mouse0", "Mouse0 Alpha1", "2", "enter Cube2/GroundCollider Floor");
		Assert.Equal(2, Find("Cube2").collider.material.bounciness);
		Run("enter FeetCollider Cube2/TopCollider", "exit FeetCollider Cube2/TopCollider", "2 Z");
		// Leaving the bouncy top doubles the walking speed from 4 to 8. Touching the plain floor
		// again restores 4.
		Assert.Equal(8, Velocity("Player").z, 3);
		Run("enter FeetCollider Floor", "2 Z");
		Assert.Equal(4, Velocity("Player").z, 3);
	}

	[Fact]
	public void StickyCubeStaysOnTheWall()
	{
		Level(1);
		// A sticky cube that hits a wall and is released stays unparented, becomes kinematic,
		// faces 90 degrees and counts as out, leaving 2.
		Run("Mouse0", "Mouse0 Alpha2", "Mouse0", "hit Cube2 Wall -1 0 0", "Mouse0");
		Assert.Null(Find("Cube2").transform.parent);
		Assert.True(Find("Cube2").rigidbody.isKinematic);
		Assert.Equal(2, CubeManager.GetNbCubesLeft());
		Assert.Equal(90, Find("Cube2").transform.eulerAngles.y, 2);
		Run("", "Mouse0", "Mouse0 Alpha2", "Mouse0 Alpha3", "Mouse0 Z", "hit Cube0 Wall 1 0 0");
		// Cube0 is already turned to 90 degrees by the hit, before the last Mouse0 makes it
		// kinematic and lowers the count to 1.
		Assert.Equal(90, Find("Cube0").transform.eulerAngles.y, 2);
		Run("Mouse0");
		Assert.True(Find("Cube0").rigidbody.isKinematic);
		Assert.Equal(1, CubeManager.GetNbCubesLeft());
	}

	[Fact]
	public void MirrorCubeMovesMirrored()
	{
		Level(1);
		Run("Mouse0", "Mouse0 Alpha3", "Mouse0 Z", "2 Mouse0 Z D x=1");
		Assert.Null(Find("Cube2").transform.parent);
		// The mirrored cube copies the player's x velocity and negates its spin, while its z
		// velocity is -2.828.
		Assert.Equal(Velocity("Player").x, Velocity("Cube2").x, 3);
		Assert.Equal(-2.828, Velocity("Cube2").z, 3);
		Assert.Equal(-Find("Player").rigidbody.angularVelocity.y, Find("Cube2").rigidbody.angularVelocity.y, 3);
		Run("", "", "");
		// After three more empty runs the cube has lost both its ObjectDisplScript and its MIRROR
		// property.
		Assert.Null(Find("Cube2").GetComponent<ObjectDisplScript>());
		Assert.False(Find("Cube2").GetComponent<CubePropertiesScript>().InPropertiesArray(CubePropertiesScript.MIRROR));
	}

	[Fact]
	public void HudAndTimerShowCubesAndScore()
	{
		Level(3);
		Run("50");
		Assert.Equal("04", Hud);
		int time = (int)(CubeManager.ScoreTime * 10);
		// The timer digits are derived from ScoreTime. For example, 3.47 gives time 34, so
		// TimerUnit must be "3" and TimerTenth "4".
		Assert.Equal(time / 10 % 10 + "" + time % 10, Texture("TimerUnit") + Texture("TimerTenth"));
	}

	[Fact]
	public void FailZoneBringsThePlayerBackToTheCheckPoint()
	{
		Level(1);
		// The check point is entered before the move to z 12, so the fail zone returns the player
		// to z 5. It also brings the taken cube back ("03") and reactivates Robot0, which was
		// switched off by hand.
		Run("enter PlayerCollider CheckPoint", "Mouse0", "Mouse0", "2", "move Player 0 1 12");
		Find("Robot0").SetActive(false);
		Run("enter PlayerCollider FailZone", "10");
		Assert.Equal(5, Find("Player").transform.position.z);
		Assert.Equal("03", Hud);
		Assert.True(Find("Robot0").activeSelf);
	}

	[Fact]
	public void PauseStopsTheGameUntilResumed()
	{
		Level(1);
		Run("Escape", "Mouse0", "");
		// Pausing stops time, hides the HUD, the crosshair and the held Cube2, and a second Escape
		// resumes.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PauseMenu"));
		Assert.False(Shown("HUD") || Shown("HairCross"));
		Assert.False(Find("Cube2").activeSelf);
		Run("Escape");
		Assert.Equal(1, Time.timeScale);
		// The buttons at heights 360, 320 and 280 are tested in turn: resume, return to the check
		// point at z 5, and go back to the main menu.
		Run("Escape", "@400,360 Mouse0");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PauseMenu"));
		Run("enter PlayerCollider CheckPoint", "move Player 0 1 12", "Escape", "@400,320 Mouse0");
		Assert.Equal(5, Find("Player").transform.position.z);
		Run("Escape", "@400,280 Mouse0");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EndSavesTheTimeAndLeadsToTheNextLevel()
	{
		// The button at 100,450 is level 1's. Touching End unlocks level 2 at once; after "52",
		// time is stopped, EnterIcon shows and a best time above 1 has been saved.
		Run("", "@100,450 Mouse0", "10", "enter PlayerCollider End");
		Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Run("52");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("EnterIcon"));
		Assert.True(DisplayLevel.LoadXmlInformations()[0].BestTime > 1);
		Run("Return", "");
		Assert.Equal("Level2", Application.loadedLevelName);
		Application.LoadLevel("Level6");
		// Finishing the last level, Level6, leads to FinalScene and not to another level.
		Run("", "", "enter PlayerCollider End", "52");
		Assert.Equal("FinalScene", Application.loadedLevelName);
	}

	[Fact]
	public void FinalSceneShowsTheRobotsThenGoesBackToTheMenu()
	{
		// FinalScene is loaded directly, without the menu, and the Robots stay hidden until the
		// Surprise trigger.
		Application.LoadLevel("FinalScene");
		Run("");
		Assert.False(Shown("Robots"));
		Run("enter Player Surprise");
		Assert.True(Shown("Robots"));
		Run("Return");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ButtonsOpenTheirDoors()
	{
		Level(1);
		Run("enter PlayerCollider Button/ButtonComponents", "60");
		// A door's animation time reaches 1 after the player stands on its button for 60, and
		// returns to 0 after the player leaves.
		Assert.Equal(1, DoorTime("Door"));
		Run("exit PlayerCollider Button/ButtonComponents", "60");
		Assert.Equal(0, DoorTime("Door"));
		// The player stays on Button1 from here on. Cube2 touching Button1 and leaving it does not
		// open LinkedDoor, but Cube2 on Button2 together with the player on Button1 does.
		Run("Mouse0", "Mouse0", "2", "enter PlayerCollider Button1/ButtonComponents", "60");
		Assert.Equal(0, DoorTime("LinkedDoor"));
		Run("enter Cube2 Button1/ButtonComponents", "60", "exit Cube2 Button1/ButtonComponents");
		Assert.Equal(0, DoorTime("LinkedDoor"));
		Run("enter Cube2 Button2/ButtonComponents", "60");
		Assert.Equal(1, DoorTime("LinkedDoor"));
	}

	[Fact]
	public void LasersStopAtObstaclesAndFollowMirrorCubes()
	{
		Level(1);
		Run("10");
		// After "10", Robot1 is inactive and Robot0's unobstructed laser reach is 7.5.
		Assert.False(Find("Robot1").activeSelf);
		Assert.Equal(7.5, LaserReach, 2);
		Run("Mouse0", "Mouse0 Alpha3", "Mouse0 Z", "move Cube2 2 1 8", "enter Robot0/Model/Laser Cube2");
		// A laser touching a mirror cube joins the robot to it with a HingeJoint and shortens the
		// reach to 1.5. Breaking the joint removes it, ends the following and restores 7.5.
		Assert.Equal(Find("Cube2").rigidbody, Find("Robot0").GetComponent<HingeJoint>().connectedBody);
		Assert.Equal(1.5, LaserReach, 2);
		Run("move Cube2 2 5 8", "break Robot0", "30");
		Assert.Null(Find("Robot0").GetComponent<HingeJoint>());
		Assert.False(Find("Robot0").GetComponent<RobotScript>().FollowingCube());
		Assert.Equal(7.5, LaserReach, 2);
		// With Wall moved away, a laser following the raised Cube0 reaches 300.
		Run("move Wall 0 100 0", "Mouse0", "Mouse0 Alpha3", "Mouse0 Z", "move Cube0 2 1 8", "enter Robot0/Model/Laser Cube0", "move Cube0 2 5 8", "");
		Assert.Equal(300, LaserReach, 1);
	}

	[Fact]
	public void InformationPanelShowsItsTexture()
	{
		Level(1);
		Assert.Equal("Information", Texture("InformationPanel"));
	}
}
