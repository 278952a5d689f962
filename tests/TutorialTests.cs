using UnityEngine;
using Xunit;

// Level tutorials: the second level's whole sequence, and the rule that skips a tutorial.
public class TutorialTests : GameTest
{
	static string Text()
	{
		return Find<TutorialTextDisplayControl>("TextControl").m_Text.Text;
	}

	static void AssertPointsAt(string name)
	{
		Assert.True(WaitFor(() => Show().Replace("\r", "").Contains("PointerLabel: points at " + name + "\n"), 1), "no pointer at " + name);
	}

	[Fact]
	public void TheSecondLevelTutorialLeadsThroughBuyingMovingAndUpgradingToTheGame()
	{
		UpgradesManager.GetPointer().GetUpgradeWithId(6).Enable();	// bought in the village's first tutorial
		Load("Level2");
		Assert.DoesNotContain("<Start>", Show());
		Assert.Null(GameObject.Find("Place3"));	// only the places and buttons the tutorial names
		Assert.Null(GameObject.Find("BuyFrog"));
		Assert.True(WaitFor(() => Show().Contains("<Next>"), 2));
		Assert.StartsWith("Robots are coming!", Text());
		Press("Next");
		AssertPointsAt("Place1");
		Touch("Place1");
		AssertPointsAt("BuyLion");
		Assert.Null(Program.Touch(new[] { "touch", "3", "3" }));	// the place the tutorial holds stays selected
		Press("BuyLion");
		Assert.Equal("Well done! Your lion is ready to fight.", Text());
		Press("Next");
		Press("Next");
		AssertPointsAt("Lion(Clone)");
		Touch("Lion(Clone)");
		AssertPointsAt("MoveHere");
		Touch("MoveHere");
		Assert.True(WaitFor(() => Show().Contains("<Next>"), 3));
		Assert.False(TDSpawnManager.m_Singleton.HasLevelSpawnsStarted());

		Press("Next");	// the game starts and stops at once: there is energy for a monkey
		Assert.True(TDSpawnManager.m_Singleton.HasLevelSpawnsStarted());
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("You have energy for a monkey", Text());
		Press("Next");
		AssertPointsAt("Place2");
		Wait(1);
		Assert.Equal(new Vector3(10, 10, 2), Camera.main.transform.position);
		Touch("Place2");
		Press("BuyMonkey");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(20, Energy());

		Assert.True(WaitFor(() => Time.timeScale == 0, 30));	// the robots killed pay for the upgrade
		Assert.True(Energy() >= 40);
		Assert.StartsWith("You have energy to upgrade", Text());
		Press("Next");
		AssertPointsAt("Monkey(Clone)");
		Touch("Monkey(Clone)");
		AssertPointsAt("Upgrade1");
		Assert.Contains("[UnitPanel]", Show());
		Press("Upgrade1");
		Assert.NotNull(GameObject.Find("Monkey2(Clone)"));
		Assert.StartsWith("Great!", Text());
		Press("Next");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("[UnitPanel]", Show());
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.Walking_tutorial_displayed));
		Assert.Null(GameObject.Find("HerePointer(Clone)"));
	}

	[Fact]
	public void ATutorialThatRanOrALevelWithStarsRemovesItAtOnceAndTheLevelPlays()
	{
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Walking_tutorial_displayed, 1);
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Lvl5_tutorial_displayed, 1);
		CampaignManager.GetPointer().GetLevelWithId(3).SaveResult(1);
		foreach (string level in new string[] { "Level2", "Level3", "Level5" })
		{
			Load(level);
			Wait(2);
			Assert.Null(GameObject.Find("Tutorial").GetComponent(typeof(MonoBehaviour)));
			Assert.DoesNotContain("[TextControl]", Show());
			Assert.Equal(100, Energy());
			Press("Start");
			Assert.True(TDSpawnManager.m_Singleton.HasLevelSpawnsStarted());
		}
		Assert.Null(GameObject.Find("Place1"));	// level 5's lion place is the tutorial's only
		Assert.Null(GameObject.Find("Pinguins(Clone)"));
		Assert.True(Find<AllySpawnPlace>("Place2").IsClickable());

		Load("Level4");	// no stars there yet: its tutorial waits for an armored robot
		Press("Start");
		Assert.True(WaitFor(() => Time.timeScale == 0, 10));
		Assert.StartsWith("Armored robots", Text());
		Press("Next");
		Assert.Equal(1, Time.timeScale);
	}
}
