using System.Collections;
using UnityEngine;
using Xunit;

// Levels: the host's level scenes, run frame by frame.
public class LevelTests : GameTest
{
	[Fact]
	public void ALevelPlaysFromTheMapToVictoryAndTheMapShowsTheResult()
	{
		Load("MapOfMaps");
		Touch("Hut1");
		for (int i = 0; i < 10 && Show().Contains("<Next>"); ++i) Press("Next");	// the hut's story
		Press("Play");
		Assert.True(WaitFor(() => Application.loadedLevelName == "Level1" && HUDLogic.m_Singleton != null, 5));
		Assert.Equal(100, Energy());
		Assert.Contains("<Start>", Show());

		Press("Start");
		Touch("Place1");
		Press("BuyLion");
		Assert.Equal(50, Energy());
		Assert.True(WaitFor(() => Application.loadedLevelName == "MapOfMaps", 120));

		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1).GetNumStars() > 0);
		Assert.True(GameSaveManager.GetPointer().GetNumEnergy() > 0);
	}

	[Fact]
	public void PathSearchGoesRoundBlockedFieldsAndCrystalDistancesFollowIt()
	{
		Load("Level1");
		FloorGridManager grid = FloorGridManager.m_Singleton;
		int blocked = (int)FloorGridManager.EFieldAttributesFlags.blocked;
		for (int z = 0; z < 8; ++z) grid.AddAttributeToField(5, z, blocked);

		ArrayList path = grid.FindPath(2, 2, (x, z) => x == 8 && z == 2, blocked, false);
		Assert.NotNull(path);
		ObjectWithGridPosition.Point2 prev = new ObjectWithGridPosition.Point2(2, 2);
		bool throughGap = false;
		foreach (ObjectWithGridPosition.Point2 p in path)
		{
			Assert.True(System.Math.Abs(p.x - prev.x) <= 1 && System.Math.Abs(p.z - prev.z) <= 1);
			Assert.False(grid.DoesFieldHaveAnyAttribute(p.x, p.z, FloorGridManager.EFieldAttributesFlags.blocked));
			throughGap |= p.x == 5 && p.z == 8;
			prev = p;
		}
		Assert.True(throughGap);
		Assert.Equal(8, prev.x);
		Assert.Equal(1f, grid.GetFieldsDistanceFromCrystal(13, 4));
		Assert.True(grid.GetFieldsDistanceFromCrystal(2, 2) > 12);

		grid.AddAttributeToField(5, 8, blocked);
		Assert.Null(grid.FindPath(2, 2, (x, z) => x == 8 && z == 2, blocked, false));
		Assert.Equal(float.MaxValue, grid.GetFieldsDistanceFromCrystal(2, 2));
		Assert.False(C<MovableObject>(Spawn("Robot", 2, 2)).MoveTo(8, 2, false, true));
	}

	[Fact]
	public void ARobotReachingTheCrystalIsDrainedIntoItAndGone()
	{
		Load("Level1");
		LivingObject crystal = Find<LivingObject>("Crystal");
		GameObject robot = Spawn("Robot", 6, 4);
		Wait(0.5f);
		Assert.True(C<MovableObject>(robot).IsMoving());
		Assert.True(WaitFor(() => robot == null, 15));
		Assert.Equal(340, crystal.Life, 1);
		Assert.Empty(FloorGridManager.m_Singleton.GetEnemies());
		Assert.Null(GameObject.Find("Thunder(Clone)"));
		Assert.Equal(0, Energy() - 100);
	}

	[Fact]
	public void TheStarsAwardFollowsTheCrystalsLifeAndTheUpgradedBorders()
	{
		Load("Level1");
		LivingObject crystal = Find<LivingObject>("Crystal");
		TDLevelManager level = TDLevelManager.m_Singleton;
		int[] stars = new int[5];
		float[] damages = { 80, 1, 159, 1, 50 };	// life 320 (80%), 319, 160 (40%), 159, 109
		for (int i = 0; i < damages.Length; ++i)
		{
			crystal.Damage(damages[i], null, LivingObject.EDamageType.explosion, Vector3.zero, Vector3.zero);
			stars[i] = level.GetStarsAward();
		}
		Assert.Equal(new int[] { 3, 2, 2, 1, 1 }, stars);
		level.m_ThreeStarsMinEnergyPercent *= 0.3f;
		Assert.Equal(3, level.GetStarsAward());
	}

	[Fact]
	public void WavesFollowOneAnotherToVictoryAndALostCrystalIsADefeat()
	{
		Load("Level1");
		Press("Start");
		int waves = 0;
		Assert.True(WaitFor(() => { if (TDSpawnManager.m_Singleton != null) waves = TDSpawnManager.m_Singleton.GetWaveNumber(); return Application.loadedLevelName == "MapOfMaps"; }, 120));
		Assert.Equal(2, waves);
		Assert.Equal(1, CampaignManager.GetPointer().GetLevelWithId(1).GetNumStars());	// 5 robots drained 300 of 400

		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.Walking_tutorial_displayed, 1);
		Load("Level2");
		Find<LivingObject>("Crystal").SetStartLife(100);
		Press("Start");
		Assert.True(WaitFor(() => Application.loadedLevelName == "MapOfMaps", 60));
		Assert.Equal(0, CampaignManager.GetPointer().GetLevelWithId(2).GetNumStars());
		Assert.Equal(0, GameSaveManager.GetPointer().GetNumEnergy());
	}

	[Fact]
	public void AnAnimalIsBoughtAtASpawnPlaceOnlyWithEnoughEnergy()
	{
		Load("Level1");
		Touch("Place1");
		Assert.True(C<AllySpawnPlace>(GameObject.Find("Place1")).IsSelected());
		Assert.Contains("[BuyPanel]", Show());
		Press("BuyLion");
		Assert.Equal(50, Energy());
		GameObject lion = GameObject.Find("Lion(Clone)");
		Assert.NotNull(lion);
		Assert.Equal(new Vector3(8, 0, 4), lion.transform.position);
		Assert.False(C<AllySpawnPlace>(GameObject.Find("Place1")).IsClickable());

		Touch("Place2");
		Press("BuyPanda");	// 60 > 50: the control is disabled
		Assert.Equal(50, Energy());
		Assert.Null(GameObject.Find("Panda(Clone)"));
		Assert.Equal(1, FloorGridManager.m_Singleton.GetAlliedUnitsCount());

		Object.Destroy(lion);
		Wait(0.1f);
		Assert.True(C<AllySpawnPlace>(GameObject.Find("Place1")).IsClickable());
	}

	[Fact]
	public void ALionFightsARobotToItsDeathAndEarnsEnergy()
	{
		Load("Level1");
		LivingObject lion = C<LivingObject>(Spawn("Lion", 7, 4));
		GameObject robot = Spawn("Robot", 4, 4);
		Assert.True(WaitFor(() => robot == null, 20));
		Assert.True(lion.Life > 0 && lion.Life < lion.GetMaxLife());
		Assert.Equal(110, Energy());
		Assert.Equal(400, Find<LivingObject>("Crystal").Life);
	}

	[Fact]
	public void AnAnimalAwayFromTheRoadCatchesAWalkingRobotBeforeItReachesTheCrystal()
	{
		Load("Level1");
		Spawn("Lion", 10, 6);
		GameObject robot = Spawn("Robot", 2, 3);
		Assert.True(WaitFor(() => robot == null, 20));
		Assert.Equal(400, Find<LivingObject>("Crystal").Life);
	}

	[Fact]
	public void TheHealerCuresElectrecutionFirstThenTheWeakestAndTheCowardRuns()
	{
		Load("Level1");
		ShootingObject healer = C<ShootingObject>(Spawn("Panda", 8, 4));
		GameObject lion = Spawn("Lion", 9, 4);
		GameObject monkey = Spawn("Monkey", 8, 6);
		GameObject frog = Spawn("Frog", 3, 7);
		Wait(1);
		C<LivingObject>(lion).Damage(60, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		C<LivingObject>(monkey).Damage(5, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		C<TDLogic>(monkey).OnElectrecuted(10);

		Assert.True(WaitFor(() => healer.GetShootTargetGridObj() != null, 3));
		Assert.Same(C<GridObject>(monkey), healer.GetShootTargetGridObj());
		Assert.True(WaitFor(() => !C<TDLogic>(monkey).IsElectrecuted(), 3));
		Assert.True(WaitFor(() => healer.GetShootTargetGridObj() == C<GridObject>(lion), 3));
		Assert.True(WaitFor(() => C<LivingObject>(lion).Life > 60, 3));

		GameObject robot = Spawn("Robot", 1, 7);
		Wait(0.1f);
		ObjectWithGridPosition.Point2 from = C<GridObject>(robot).currPos;
		C<LivingObject>(frog).Damage(5, C<GridObject>(robot), LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Assert.True(C<MovableObject>(frog).IsMoving());
		Wait(3);
		ObjectWithGridPosition.Point2 to = C<GridObject>(frog).currPos;
		Assert.True((to.x - from.x) * (to.x - from.x) + (to.z - from.z) * (to.z - from.z) >= 16);
	}

	[Fact]
	public void ABlowUpRobotsDeathHurtsTheAnimalsInItsRadius()
	{
		Load("Level1");
		LivingObject near = C<LivingObject>(Spawn("Lion", 6, 4));
		LivingObject far = C<LivingObject>(Spawn("Lion", 9, 4));
		GameObject robot = Spawn("BlowUpRobot", 5, 4);
		Engine.Step(Program.FrameTime);
		C<LivingObject>(robot).Damage(100, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Assert.True(WaitFor(() => robot == null, 5));
		Assert.Equal(120 - 25, near.Life, 1);
		Assert.Equal(120, far.Life, 1);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void AnElectricHitElectrecutesAndTheUnitRecoversAfterItsTime()
	{
		Load("Level1");
		GameObject lion = Spawn("Lion", 7, 4);
		TDLogic logic = C<TDLogic>(lion);
		GameObject robot = Spawn("ElectricRobot", 5, 4);
		Assert.True(WaitFor(() => logic.IsElectrecuted(), 10));
		Assert.True(C<GridObject>(lion).HasAttribute((int)GridObject.ESpecialAttributes.Wet));
		Assert.False(C<MovableObject>(lion).MoveTo(7, 7, false, true));
		Assert.True(WaitFor(() => !logic.IsElectrecuted(), 5));
		Assert.True(robot != null);	// it recovered while the robot still lives
		Assert.False(C<GridObject>(lion).HasAttribute((int)GridObject.ESpecialAttributes.Wet));
		Assert.True(C<MovableObject>(lion).MoveTo(7, 7, false, true));
	}

	[Fact]
	public void AnAggressiveRobotGoesForAnAnimalOffItsWayAndACrystalAttackerPassesOneBesideIt()
	{
		Load("Level1");
		LivingObject crystal = Find<LivingObject>("Crystal");
		GameObject far = Spawn("Lion", 10, 8);
		GameObject robot = Spawn("ArmoredRobot", 3, 4);
		Engine.Step(Program.FrameTime);
		C<TDLogic>(far).OnElectrecuted(30);	// it stands and does not fight back
		Assert.True(WaitFor(() => C<LivingObject>(far).Life < 120, 15));
		Object.Destroy(robot);

		GameObject aside = Spawn("Lion", 9, 5);
		Engine.Step(Program.FrameTime);
		C<TDLogic>(aside).OnElectrecuted(30);
		GameObject attacker = Spawn("BlowUpRobot", 3, 4);
		Assert.True(WaitFor(() => attacker == null, 15));
		Assert.True(crystal.Life < 400);
		Assert.Equal(120, C<LivingObject>(aside).Life);
	}

	[Fact]
	public void ADeadAnimalComesBackAfterItsTimeUnlessTheLevelsAnimalsDieForReal()
	{
		Load("Level1");
		LivingObject lion = C<LivingObject>(Spawn("Lion", 8, 4));
		Wait(0.5f);
		lion.Damage(500, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Wait(4);
		Assert.True(lion.GetGridObj().IsDead());
		Assert.True(WaitFor(() => !lion.GetGridObj().IsDead(), 5));
		Assert.Equal(120, lion.Life);
		Assert.True(C<MovableObject>(lion.gameObject).MoveTo(8, 6, false, true));

		// a unit with no model, and one whose model has only a death loop, die and come back alive
		GameObject prefab = LevelScenes.Prefab("Lion");
		prefab.transform.Find("model").parent = null;
		LivingObject bare = C<LivingObject>(Spawn("Lion", 8, 6));
		Make.Add<Animation>(Engine.NewPrefab("model", prefab.transform)).AddState("dloop", 1);
		LivingObject looped = C<LivingObject>(Spawn("Lion", 10, 2));
		Wait(0.5f);
		bare.Damage(500, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		looped.Damage(500, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Assert.True(WaitFor(() => !bare.GetGridObj().IsDead() && !looped.GetGridObj().IsDead(), 10));
		Assert.False(((Animation)looped.GetComponentInChildren(typeof(Animation)))["dloop"].enabled);

		Load("Level10");
		GameObject mortal = Spawn("Lion", 8, 4);
		Wait(0.5f);
		C<LivingObject>(mortal).Damage(500, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Assert.True(WaitFor(() => mortal == null, 5));
	}

	[Fact]
	public void TimmisDeathIsADefeat()
	{
		Load("Level10");
		LivingObject timmi = Find<LivingObject>("Timmi");
		Wait(0.5f);
		timmi.Damage(1000, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Assert.True(WaitFor(() => Application.loadedLevelName == "MapOfMaps", 5));
		Assert.Equal(0, CampaignManager.GetPointer().GetLevelWithId(10).GetNumStars());
	}
}
