using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	[Fact]
	public void OnlyTheFirstLevelAndTheOnesAfterAWonLevelCanBePlayedOnceTheUpgradeTheyNeedIsBought()
	{
		CampaignManager.GetPointer().GetLevelWithId(1).SaveResult(2);
		Load("MapOfMaps");
		string show = Show();
		Assert.Contains("(Hut1Played)", show);
		Assert.Equal(2, Regex.Matches(show, "Star\\(Clone\\)").Count);
		Assert.DoesNotContain("Hut2", show);	// level 2 needs the village's upgrade 6

		UpgradesManager.GetPointer().GetUpgradeWithId(6).Enable();
		Load("MapOfMaps");
		show = Show();
		Assert.Contains("(Hut2NotPlayed)", show);
		Assert.DoesNotContain("Hut3", show);

		Touch("Hut3");
		Assert.DoesNotContain("LevelInfoWindow", Show());
	}

	[Fact]
	public void AHutSpeaksItsStoryLinesOnceThenItsLevelInfoOpensAndPlayStartsThatLevel()
	{
		Load("MapOfMaps");
		Touch("Hut1");
		Assert.Contains("TutorialText: Grandpa Timmi: The robots are after our crystal!", Show());
		Press("Next");
		Press("Next");
		string show = Show();
		Assert.Contains("LevelName: Level 1: The first robots", show);
		Assert.Contains("LevelStars: 0/3", show);
		Assert.DoesNotContain("[MapExitPanel]", show);
		Assert.NotNull(GameObject.Find("HerePointer(Clone)"));
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed));

		Press("Close");
		Assert.Contains("[MapExitPanel]", Show());
		Assert.Null(GameObject.Find("HerePointer(Clone)"));

		Touch("Hut1");
		Assert.DoesNotContain("[TextControl]", Show());
		Press("Play");
		Wait(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, CampaignManager.GetPointer().GetCurrentLevelId());
	}

	[Fact]
	public void ATouchDraggedOntoAnotherHutIsHandedToItAndClicksIt()
	{
		CampaignManager.GetPointer().GetLevelWithId(1).SaveResult(1);
		UpgradesManager.GetPointer().GetUpgradeWithId(6).Enable();
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed, 1);
		Load("MapOfMaps");
		Transform hut1 = GameObject.Find("Hut1").transform;
		Input.SetMouse(true, Camera.main.WorldToScreenPoint(hut1.position));
		Engine.Step(Program.FrameTime);
		Assert.Equal(1.2f, hut1.localScale.x);

		Assert.Null(Program.Touch(new[] { "touch", "Hut1", "Hut2" }));
		Assert.Equal(1.0f, hut1.localScale.x);
		Assert.Contains("TutorialText: Grandpa Timmi: More robots are coming down the river road.", Show());
	}

	[Fact]
	public void TheVillageButtonAndTheQuitQuestion()
	{
		Load("MapOfMaps");
		Press("Exit");
		Assert.Contains("QuitText: Do you really want to quit the game?", Show());
		Press("QuitNo");
		Assert.DoesNotContain("[QuitQuestion]", Show());
		Press("Exit");
		Press("QuitYes");
		Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Load("MapOfMaps");
		Assert.Equal("no visible control Villige", Program.Press("Villige"));	// no village hut is open yet
		CampaignManager.GetPointer().GetLevelWithId(1).SaveResult(1);
		Load("MapOfMaps");
		Press("Villige");
		Wait(1);
		Assert.Equal("Villige", Application.loadedLevelName);
	}
}

public class StoryTests : GameTest
{
	// the story texts in the order they were shown, until the map is loaded
	static List<string> StoryTexts()
	{
		var texts = new List<string>();
		for (int frame = 0; frame < 900 && Application.loadedLevelName == "Story"; ++frame)
		{
			string text = Find<SpriteText>("TutorialText").Text;
			if (!string.IsNullOrEmpty(text) && !texts.Contains(text)) texts.Add(text);
			Engine.Step(Program.FrameTime);
		}
		return texts;
	}

	[Fact]
	public void TheScreensPlayInOrderThenTheMapLoads()
	{
		Load("Story");
		Assert.Equal(new[] {
			"Long ago, the animals guarded a shining crystal.",
			"One day, an army of robots came to take it.",
			"Now the animals must defend their home." }, StoryTexts());
		Wait(1);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
	}

	[Fact]
	public void TappingThroughATextBringsTheNextScreenAndSkipGoesToTheMap()
	{
		Load("Story");
		Wait(0.5f);
		Press("Next");
		Wait(0.5f);
		string show = Show();
		Assert.DoesNotContain("[StoryPanel1]", show);
		Assert.Contains("TutorialText: One day, an army of robots came to take it.", show);
		Press("Skip");
		Wait(1);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
	}
}
