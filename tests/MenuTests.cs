using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// the scenes loaded one after the other until the game settles
	static List<string> LoadedScenes(float seconds, string text)
	{
		var scenes = new List<string> { Application.loadedLevelName };
		for (float t = 0; t < seconds; t += Program.FrameTime)
		{
			Engine.Step(Program.FrameTime);
			if (!scenes.Contains(Application.loadedLevelName)) scenes.Add(Application.loadedLevelName);
			if (Show().Contains(text) && !scenes.Contains(text)) scenes.Add(text);
		}
		return scenes;
	}

	static bool MusicPlaying()
	{
		return ((AudioSource)GameObject.Find("GameMusicManager").GetComponent(typeof(AudioSource))).isPlaying;
	}

	[Fact]
	public void TheMenuShowsItsTextsContinueIsDisabledOnANewProfileAndTheSplashStartsTheMusic()
	{
		Load("MainMenu");
		string show = Show();
		Assert.Contains("NewGameText: New game", show);
		Assert.Contains("<Continue> (disabled)", show);
		Assert.DoesNotContain("Debug", show);
		Assert.False(MusicPlaying());
		Assert.StartsWith("commands:", Program.Run(new[] { "wait", "two" }));
		Assert.StartsWith("commands:", Program.Run(new[] { "wait", "1", "2" }));
		Wait(1.5f);
		Assert.True(MusicPlaying());
	}

	[Fact]
	public void NewGameWithoutASavedGameGoesToTheMapThroughBothLoadingScreens()
	{
		Load("MainMenu");
		Find<MainMenuButtonsManager>("MainMenu").OnNewGameClicked();
		Assert.Equal(new[] { "MainMenu", "LoadingScreen", "LoadingText: Loading...", "MapOfMaps" }, LoadedScenes(2, "LoadingText: Loading..."));
	}

	[Fact]
	public void NewGameWithASavedGameAsksBeforeItClearsTheProfile()
	{
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed, 1);
		GameSaveManager.GetPointer().UpdateNumStarsAndEnergy(4, 100);
		Load("MainMenu");
		Press("NewGame");
		Assert.Contains("ConfirmationText: Starting a new game clears your saved game. Continue?", Show());
		Press("No");
		Assert.DoesNotContain("ConfirmationWindow", Show());
		Assert.Equal(4, GameSaveManager.GetPointer().GetNumStars());

		Press("NewGame");
		Press("Yes");
		Wait(2);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
		Assert.Equal(0, GameSaveManager.GetPointer().GetNumStars());
		Assert.Equal(0, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed));
	}

	[Fact]
	public void ContinueCreditsExitAndThePublisherIcon()
	{
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed, 1);
		Load("MainMenu");
		Press("PublisherIcon");
		Assert.Single(Application.openedURLs);
		Press("Exit");
		Assert.Contains("ConfirmationText: Do you really want to quit the game?", Show());
		Press("Yes");
		Assert.True(Application.quitRequested);
		Press("Credits");
		Wait(1);
		Assert.Equal("Credits", Application.loadedLevelName);
		Load("MainMenu");
		Press("Continue");
		Wait(1);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
	}

	[Fact]
	public void TheDebugButtonsStayAndWorkOnlyInADebugBuild()
	{
		PlayerPrefs.SetInt("Is_debug_build", 1);
		Load("MainMenu");
		Press("DebugAddStars");
		Press("DebugAddEnergy");
		Assert.Contains("stars: 5  energy: 1000", Show());
		Press("DebugUnlockAnimals");
		Assert.True(GameSaveManager.GetPointer().IsHutAvailable(VilligeHut.EHutTypes.Rhino));
		Press("DebugUnlockEverything");
		Wait(1);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(10).IsWon());
		Assert.True(UpgradesManager.GetPointer().GetUpgradeWithId(6).IsEnabled());
	}

	[Fact]
	public void ABundleIsLoadedBeforeItsSceneAndAMissingOneShowsItsError()
	{
		string folder = Directory.CreateTempSubdirectory().FullName + "/";
		InformationExchanger.GetPointer().m_UseBundles = true;
		InformationExchanger.GetPointer().m_BundlePathPrefix = folder;
		Load("MainMenu");
		Press("NewGame");
		Wait(1);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.Contains("gui: Couldn't open file " + folder + "mapofmaps.unity3d", Show());

		File.WriteAllText(folder + "mapofmaps.unity3d", "bundle");
		Load("MainMenu");
		Press("NewGame");
		Wait(1);
		Assert.Equal("MapOfMaps", Application.loadedLevelName);
		Assert.Single(InformationExchanger.GetPointer().m_LoadedBundles);
	}
}
