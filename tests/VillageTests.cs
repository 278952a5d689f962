using UnityEngine;
using Xunit;

public class VillageTests : GameTest
{
	// a saved game as the campaign leaves it: these huts unlocked, these stars and energy
	static void SavedGame(int stars, int energy, params VilligeHut.EHutTypes[] huts)
	{
		foreach (VilligeHut.EHutTypes hut in huts)
		{
			GameSaveManager.GetPointer().UnlockHut(hut);
		}
		GameSaveManager.GetPointer().SetInt("Stars", stars);
		GameSaveManager.GetPointer().SetInt("Energy", energy);
	}

	[Fact]
	public void AnUpgradeIsBoughtWithStarsAndEnergyAndSavedAndAnUnaffordableOneIsRefused()
	{
		SavedGame(3, 100, VilligeHut.EHutTypes.Monkey, VilligeHut.EHutTypes.Lion);
		GameSaveManager.GetPointer().SetInt("Up6", 1);	// the monkey's first upgrade: no buy tutorial
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed, 1);
		Load("MapOfMaps");
		Press("Villige");
		Wait(3);
		string show = Show();
		Assert.Contains("scene: Villige", show);
		Assert.Contains("Stars: 3", show);
		Assert.Contains("Energy: 100", show);
		Assert.Contains("MonkeyHutUpgrade6: Sharper sticks", show);
		Assert.Contains("LionHutName: Lions' hut", show);
		Assert.DoesNotContain("PandaHut", show);
		Assert.Contains("<ExitToMap>", show);

		Touch("LionHut");
		show = Show();
		Assert.Contains("[UpgradeWindow]", show);
		Assert.Contains("Upgrade1Stars: 2", show);
		Assert.Contains("Upgrade1Energy: 50", show);
		Assert.Contains("Upgrade1State: can be bought", show);
		Assert.Contains("Upgrade2State: cannot be bought", show);
		Assert.DoesNotContain("<Buy>", show);

		Press("Upgrade1");
		show = Show();
		Assert.Contains("UpgradeTitle: Mighty roar", show);
		Assert.Contains("UpgradeDescription: Lions reach 15% farther.", show);
		Press("Buy");
		show = Show();
		Assert.Contains("stars: 1  energy: 50", show);
		Assert.Contains("Stars: 1", show);
		Assert.Contains("Energy: 50", show);
		Assert.Contains("Upgrade1State: bought", show);
		Assert.DoesNotContain("Upgrade1Stars", show);
		Assert.Contains("LionHutUpgrade1: Mighty roar", show);
		Assert.DoesNotContain("<Buy>", show);
		Assert.Equal(1, GameSaveManager.GetPointer().GetInt("Up1", 0));

		// its successor is now allowed but costs three stars: no Buy control, nothing spent
		Press("Upgrade2");
		show = Show();
		Assert.Contains("UpgradeTitle: King's mane", show);
		Assert.DoesNotContain("<Buy>", show);
		Assert.Contains("stars: 1  energy: 50", show);
		Assert.Equal(0, GameSaveManager.GetPointer().GetInt("Up2", 0));

		Press("Exit");
		show = Show();
		Assert.DoesNotContain("[UpgradeWindow]", show);
		Press("ExitToMap");
		Wait(3);
		Assert.Contains("scene: MapOfMaps", Show());
	}

	[Fact]
	public void TheBuyUpgradeTutorialLeadsToTheMonkeysFirstUpgradeAndEndsAndTheMinigameTutorialWaitsForTheNextVisit()
	{
		SavedGame(1, 0, VilligeHut.EHutTypes.Monkey, VilligeHut.EHutTypes.Lion, VilligeHut.EHutTypes.minigame1);	// a first win of level 1 pays 1 star
		Load("Villige");
		Wait(1.5f);
		string show = Show();
		Assert.Contains("TutorialText: Welcome to the village!", show);
		Assert.DoesNotContain("<ExitToMap>", show);
		Press("Next");
		Press("Next");
		Assert.Contains("PointerLabel: points at MonkeyHut", Show());

		Touch("LionHut");	// only the hut it points at takes touches
		Assert.Null(Program.Touch(new[] { "touch", "MonkeyHut", "Ground" }));	// dragged off onto nothing clickable
		Assert.DoesNotContain("[UpgradeWindow]", Show());
		Wait(1f);
		Assert.Contains("CameraView: over x 4, z 4", Show());

		Touch("MonkeyHut");
		Wait(1.5f);
		show = Show();
		Assert.Contains("<Upgrade7> (disabled)", show);
		Assert.Contains("<Exit> (disabled)", show);
		Assert.Contains("PointerLabel: points at Upgrade6", show);
		Press("Upgrade6");
		Wait(1f);
		Assert.Contains("PointerLabel: points at Buy", Show());
		Press("Buy");

		show = Show();
		Assert.Contains("TutorialText: Well done!", show);
		Assert.DoesNotContain("[UpgradeWindow]", show);
		Assert.Contains("MonkeyHutUpgrade6: Sharper sticks", show);
		Assert.Equal(1, GameSaveManager.GetPointer().GetInt("Up6", 0));
		Assert.Contains("stars: 0  energy: 0", show);
		Press("Next");
		Press("Next");

		show = Show();
		Assert.DoesNotContain("[TextControl]", show);
		Assert.DoesNotContain("PointerLabel", show);
		Assert.Contains("<ExitToMap>", show);
		Touch("LionHut");	// every hut takes touches again
		Assert.Contains("[UpgradeWindow]", Show());

		Load("Villige");
		Wait(1.5f);
		Assert.Contains("TutorialText: A new hut has opened in the village!", Show());
	}
}
