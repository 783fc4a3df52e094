// The rules that the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// Level one's entry is read into a local, changed and stored back at index 0 before the whole
	/// list is saved. If LevelSpecification is a value type, changing only the local would leave
	/// the list unchanged.
	/// </summary>
	static void SaveBestTime(float time)
	{
		List<LevelSpecification> levels = DisplayLevel.LoadXmlInformations();
		LevelSpecification first = levels[0];
		first.BestTime = time;
		levels[0] = first;
		DisplayLevel.SaveXmlInformations(levels);
	}

	static void FinishLevel(int number)
	{
		Level(number);
		// Touching End and then running "52" matches the steps after which
		// EndSavesTheTimeAndLeadsToTheNextLevel finds the best time saved.
		Run("enter PlayerCollider End", "52");
	}

	[Fact]
	public void LevelDataKeepsTheBestTimeUntilBeaten()
	{
		List<LevelSpecification> original = DisplayLevel.LoadXmlInformations();
		SaveBestTime(0.5f);
		FinishLevel(1);
		// A saved 0.5 is faster than any finish and stays. A saved 100 is replaced by a finish
		// time between 1 and 2. GetRange(1, 5) checks that entries 1 to 5 are left as they were.
		Assert.Equal(0.5f, DisplayLevel.LoadXmlInformations()[0].BestTime);
		SaveBestTime(100);
		FinishLevel(1);
		Assert.InRange(DisplayLevel.LoadXmlInformations()[0].BestTime, 1, 2);
		Assert.Equal(original.GetRange(1, 5), DisplayLevel.LoadXmlInformations().GetRange(1, 5));
	}

	[Fact]
	public void MenuShowsTheBestTimeDigits()
	{
		SaveBestTime(123.25f);
		Run("");
		// For example, 123.25 is split into the digits 1, 2, 3, 2 and 5, with the Clock texture at
		// TimerPoint1.
		Assert.Equal("Clock 123.25", Texture("TimerPoint1") + " " + Texture("TimerHundred1") + Texture("TimerTens1")
			+ Texture("TimerUnit1") + "." + Texture("TimerTenth1") + Texture("TimerUndredth1"));
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(5, 0)]
	[InlineData(6, 1)]
	public void MenuPagesHoldFiveLevels(int unlocked, int lastPage)
	{
		PlayerPrefs.SetInt("LastLevelUnlocked", unlocked);
		Run("");
		Assert.Equal(lastPage, Find("Main Camera").GetComponent<DisplayLevel>().NbPage);
		Assert.Equal(lastPage > 0, Shown("FrontButton"));
	}

	[Fact]
	public void EndUnlocksOnlyANewLevel()
	{
		PlayerPrefs.SetInt("LastLevelUnlocked", 3);
		FinishLevel(1);
		// Finishing a level below the highest unlocked one, or the last level, leaves
		// LastLevelUnlocked unchanged.
		Assert.Equal(3, PlayerPrefs.GetInt("LastLevelUnlocked"));
		PlayerPrefs.SetInt("LastLevelUnlocked", 6);
		FinishLevel(6);
		Assert.Equal(6, PlayerPrefs.GetInt("LastLevelUnlocked"));
	}

	[Fact]
	public void CubeChoiceSkipsCubesOutInTheLevel()
	{
		Level(1);
		// Cube2 is already out in the level, so the wheel step selects Cube1, which the next
		// Mouse0 takes out into the player's hands.
		Run("Mouse0", "Mouse0", "2", "wheel=-1", "Mouse0");
		Assert.Equal(Find("Player").transform, Find("Cube1").transform.parent);
		Assert.True(Find("Cube1").activeSelf);
	}

	[Fact]
	public void CubeOutOfReachIsNotBroughtBack()
	{
		Level(1);
		// Cube2 is moved to 0 1.5 5 before Mouse1, and there it stays active and still counts as
		// out.
		Run("Mouse0", "Mouse0", "2", "move Cube2 0 1.5 5", "Mouse1", "10");
		Assert.True(Find("Cube2").activeSelf);
		Assert.Equal(2, CubeManager.GetNbCubesLeft());
	}

	[Fact]
	public void PropertiesOnlyWhereTheLevelAllowsThemAndTheirMalusAddsUp()
	{
		Level(2);
		Run("Mouse0", "Mouse0 Alpha2", "Mouse0 Alpha3");
		// Level 2 allows neither sticky nor mirror, so Cube1 stays white. In level 1, two
		// properties push ScoreTime to between 15 and 16, above the 10 seen with one bouncy cube.
		Assert.Equal(Color.white, Find("Cube1").renderer.material.color);
		Level(1);
		Run("Mouse0", "Mouse0 Alpha1", "Mouse0 Alpha2", "2");
		Assert.InRange(CubeManager.ScoreTime, 15, 16);
	}

	[Fact]
	public void OnlyStickyCubesStickAndOnlyToWalls()
	{
		Level(1);
		Run("Mouse0", "Mouse0", "hit Cube2 Wall -1 0 0", "Mouse0 Alpha2", "hit Cube2 Floor 0 1 0", "Mouse0");
		Assert.Equal(Find("Player").transform, Find("Cube2").transform.parent);
		Run("hit Cube2 Wall -1 0 0", "Mouse0");
		Assert.Null(Find("Cube2").transform.parent);
	}

	[Fact]
	public void LinkedButtonsAreCountedWithinTheGroup()
	{
		Level(1);
		LinkedButtonManagerScript manager = Find("LinkedButtons").GetComponent<LinkedButtonManagerScript>();
		// The manager is called directly, with no Run, so only its own count decides the two
		// unlock checks.
		manager.RemoveButtonDown();
		manager.AddButtonDown();
		manager.AddButtonDown();
		Assert.True(manager.IsMechanismUnlocked());
		manager.AddButtonDown();
		manager.RemoveButtonDown();
		Assert.False(manager.IsMechanismUnlocked());
	}

	[Fact]
	public void ButtonStaysDownWhileAnythingIsOnIt()
	{
		Level(1);
		Run("Mouse0", "Mouse0", "2", "enter PlayerCollider Button/ButtonComponents", "enter Cube2 Button/ButtonComponents");
		Run("exit PlayerCollider Button/ButtonComponents", "60");
		// The door stays open after the player leaves while Cube2 is still on the button, and
		// closes only after the cube leaves too.
		Assert.Equal(1, DoorTime("Door"));
		Run("exit Cube2 Button/ButtonComponents", "60");
		Assert.Equal(0, DoorTime("Door"));
	}

	[Fact]
	public void LaserRobotAndPlainCubeInALaserSendThePlayerBack()
	{
		Level(1);
		Run("enter PlayerCollider CheckPoint", "Mouse0", "Mouse0", "2");
		// Before each contact, the player is moved to z 12, past the check point at z 5, so each
		// assertion shows that the contact sent him back.
		foreach (string contact in new[] { "enter PlayerCollider Robot0/Model/Laser", "hit Robot0 Player 1 0 0", "enter Robot0/Model/Laser Cube2" })
		{
			Run("move Player 0 1 12", contact);
			Assert.Equal(5, Find("Player").transform.position.z);
		}
	}

	[Fact]
	public void FailWithoutCheckPointReloadsTheLevel()
	{
		Level(1);
		GameObject player = Find("Player");
		Run("enter PlayerCollider FailZone", "");
		Assert.Equal("Level1", Application.loadedLevelName);
		// Without a check point, the fail zone reloads Level1, so Find returns a new Player
		// object.
		Assert.NotSame(player, Find("Player"));
	}

	[Fact]
	public void NextCheckPointKeyStopsAtTheLast()
	{
		Level(1);
		Run("N", "");
		Assert.Equal(5, Find("Player").transform.position.z);
		// Console output is captured to read the message, then standard output is restored with
		// AutoFlush before the assertions.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Before any check point, N moves the player to z 5. Once the check point has been
		// entered, N prints the message and leaves the player at z 12.
		Run("enter PlayerCollider CheckPoint", "move Player 0 1 12", "N", "");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("No more Check Point", output.ToString());
		Assert.Equal(12, Find("Player").transform.position.z);
	}
}
