using UnityEngine;
using Xunit;

// Upgrades in a level: a unit's own upgrades, the village upgrades, modifiers.
public class UpgradeTests : GameTest
{
	static EnergyCounter Counter()
	{
		return HUDLogic.m_Singleton.GetEnergyCounter();
	}

	static void TouchField(int x, int z)
	{
		Assert.Null(Program.Touch(new[] { "touch", x.ToString(), z.ToString() }));
	}

	static GameObject AnimalAt(int x, int z)
	{
		foreach (GridObject unit in FloorGridManager.m_Singleton.GetAlliedUnits())
		{
			if (unit.currPos.x == x && unit.currPos.z == z) return unit.gameObject;
		}
		return null;
	}

	static bool Playing(GameObject unit, string state)
	{
		foreach (AnimationState s in (Animation)unit.GetComponentInChildren(typeof(Animation)))
		{
			if (s.name == state && s.enabled) return true;
		}
		return false;
	}

	static float Damage(GameObject unit)
	{
		return C<ShootingObject>(unit).GetDamage().GetCurrVal();
	}

	[Fact]
	public void AnUpgradePaysAndSwapsTheUnitForItsCopyWhichKeepsItsStateAndIsRefusedWithoutEnergy()
	{
		PlayerPrefs.SetInt("Is_debug_build", 1);	// IsDebugUpgradeAvailableForLevel opens the upgrades
		Load("Level1");
		GameObject fighter = Spawn("Monkey", 7, 4);
		GameObject wet = Spawn("Monkey", 8, 6);
		GameObject robot = Spawn("ArmoredRobot", 4, 4);
		Engine.Step(Program.FrameTime);
		C<TDLogic>(robot).OnElectrecuted(30);	// it stands and takes the monkey's shots
		C<TDLogic>(wet).OnElectrecuted(8);
		C<LivingObject>(wet).Damage(30, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		Wait(1);
		Assert.Same(C<GridObject>(robot), C<ShootingObject>(fighter).GetShootTargetGridObj());
		C<LivingObject>(fighter).Damage(30, null, LivingObject.EDamageType.normal, Vector3.zero, Vector3.zero);
		C<TDLogic>(fighter).AddModifier(new ParamModifierSpell { m_TypeModifierId = 3, m_Duration = 30, m_DamageMultiplier = 2 });
		Counter().ModifyAmount(-70);

		TouchField(7, 4);
		Assert.Contains("Upgrade1Price: 40", Show());
		Press("Upgrade1");	// 30 < 40
		Assert.Equal(30, Counter().GetEnergyAmount());
		Assert.True(fighter != null);

		Counter().ModifyAmount(50);
		Press("Upgrade1");
		Assert.Equal(40, Counter().GetEnergyAmount());
		Assert.True(fighter == null);
		GameObject copy = AnimalAt(7, 4);
		Assert.Equal("Monkey2(Clone)", copy.name);
		Assert.Equal(new Vector3(7, 0, 4), copy.transform.position);
		Assert.Equal(45, C<LivingObject>(copy).Life, 1);
		Assert.Same(C<GridObject>(robot), C<ShootingObject>(copy).GetShootTargetGridObj());
		Assert.True(C<TDLogic>(copy).HasModifier(3));
		Assert.Equal(36, Damage(copy));
		Assert.Equal(40, C<UpgradableObjectTD>(copy).GetMoneySpentOnUpgrades());

		C<LivingObject>(LevelScenes.Prefab("Monkey2")).m_LifeRegenerationPerSec = 5;
		TouchField(8, 6);
		Press("Upgrade1");
		Assert.Equal(0, Counter().GetEnergyAmount());
		GameObject wetCopy = AnimalAt(8, 6);
		Assert.True(C<TDLogic>(wetCopy).IsElectrecuted());
		Assert.True(C<GridObject>(wetCopy).HasAttribute((int)GridObject.ESpecialAttributes.Wet));
		Assert.True(Playing(wetCopy, "estart") || Playing(wetCopy, "eloop"));
		Assert.False(C<MovableObject>(wetCopy).MoveTo(8, 8, false, true));
		Wait(3);
		Assert.Equal(45, C<LivingObject>(wetCopy).Life, 1);
		Wait(5);
		Assert.False(C<TDLogic>(wetCopy).IsElectrecuted());
		Assert.True(C<LivingObject>(wetCopy).Life > 45);
		Assert.Equal(2, FloorGridManager.m_Singleton.GetAlliedUnitsCount());

		// upgraded on its way, the copy goes on to the field it was sent to, past a robot in its range
		Object.Destroy(copy);
		Object.Destroy(wetCopy);
		GameObject guard = Spawn("ArmoredRobot", 6, 8);
		Spawn("Monkey", 11, 7);
		Engine.Step(Program.FrameTime);
		C<TDLogic>(guard).OnElectrecuted(30);
		Counter().ModifyAmount(40);
		TouchField(11, 7);
		TouchField(3, 7);
		Wait(0.3f);
		Touch("Monkey(Clone)");
		Press("Upgrade1");
		Assert.True(WaitFor(() => AnimalAt(3, 7) != null, 5));
		Assert.Equal("Monkey2(Clone)", AnimalAt(3, 7).name);
	}

	[Fact]
	public void VillageUpgradesInTheSaveChangeEachNewUnitItsPriceAndTheLevelStart()
	{
		foreach (int id in new[] { 6, 8, 9, 11 }) GameSaveManager.GetPointer().SetInt("Up" + id, 1);
		Load("Level1");
		Wait(0.1f);
		TDLevelManager level = TDLevelManager.m_Singleton;
		Assert.Equal(150, Counter().GetEnergyAmount());
		Assert.Equal(500, Find<LivingObject>("Crystal").Life);
		Assert.Equal(1.5f, level.m_LevelEnergyAwardMultipl, 3);
		Assert.Equal(60, level.m_ThreeStarsMinEnergyPercent, 3);
		Assert.Equal(30, level.m_TwoStarsMinEnergyPercent, 3);
		Assert.Equal(24, level.GetBearPrice(UserControlledLogic.EBearTypes.Monkey));

		Touch("Place1");
		Press("BuyMonkey");
		Assert.Equal(126, Counter().GetEnergyAmount());
		GameObject monkey = AnimalAt(8, 4);
		Assert.Equal(12, Damage(monkey), 3);
		Assert.Equal(0.75f, C<ShootingObject>(monkey).m_ShootInterval, 3);
		Assert.Equal(2.5f, C<MovableObject>(monkey).GetCurrMovingSpeed(), 3);
		Assert.True(C<UserControlledLogic>(monkey).IsStaticBehaviorChangeEnabled());
		Assert.Equal(1, C<UpgradableObjectTD>(monkey).GetNumUpgrades());
		Assert.Equal(32, C<UpgradableObjectTD>(monkey).GetPriceForUpgrade(0));

		ShootingObject lion = C<ShootingObject>(Spawn("Lion", 9, 4));
		Assert.Equal(1, lion.m_NumBulletBounces);
		Assert.Equal((int)GridObject.ESpecialAttributes.Armored, lion.m_CurrentIgnoredTargetsMask);
	}

	[Fact]
	public void TheHerosSpellChangesTheAnimalsAroundItForItsTimeAndShowsItsEffect()
	{
		GameSaveManager.GetPointer().SetInt("Up10", 1);	// one spell more
		Load("Level10");
		GameObject monkey = Spawn("Monkey", 10, 2);
		GameObject far = Spawn("Monkey", 4, 4);
		Wait(1);
		Assert.Contains("SpellsLeft: 2", Show());

		Press("Spell");
		Assert.Equal(20, Damage(monkey));
		Assert.Equal(3, C<MovableObject>(monkey).GetCurrMovingSpeed(), 3);
		Assert.Equal(10, Damage(far));
		Assert.NotNull(monkey.transform.Find("SpellEffect(Clone)"));
		Wait(5);
		Assert.Equal(10, Damage(monkey));
		Assert.Equal(2, C<MovableObject>(monkey).GetCurrMovingSpeed(), 3);
		Assert.Null(GameObject.Find("SpellEffect(Clone)"));

		Press("Spell");
		Assert.Contains("SpellsLeft: 0", Show());
		Press("Spell");
		Assert.Equal(20, Damage(monkey));
	}

	[Fact]
	public void WithoutTheVillageUnlockOutsideADebugBuildAUnitHasNoUpgrades()
	{
		Load("Level1");
		Touch("Place1");
		Press("BuyMonkey");
		TouchField(8, 4);
		Assert.Contains("<Upgrade1> (disabled)", Show());
		Assert.Equal(0, C<UpgradableObjectTD>(AnimalAt(8, 4)).GetNumUpgrades());
	}

	[Fact]
	public void ModifiersOfOneKindShowOneEffectWhichPassesToTheOneLeft()
	{
		Load("Level1");
		GameObject lion = Spawn("Lion", 8, 4);
		Transform effect = LevelScenes.Prefab("SpellEffect").transform;
		Wait(0.5f);
		C<TDLogic>(lion).AddModifier(new ParamModifierSpell { m_TypeModifierId = 1, m_Duration = 1, m_DamageMultiplier = 2, m_VisualizationPrefab = effect });
		C<TDLogic>(lion).AddModifier(new ParamModifierSpell { m_TypeModifierId = 1, m_Duration = 3, m_DamageMultiplier = 1.5f, m_VisualizationPrefab = effect });
		Assert.Equal(60, Damage(lion), 3);
		Assert.Single(Effects(lion));
		Wait(1.5f);
		Assert.Equal(30, Damage(lion), 3);
		Assert.Single(Effects(lion));
		Wait(2);
		Assert.Equal(20, Damage(lion), 3);
		Assert.Empty(Effects(lion));
	}

	static System.Collections.Generic.List<Transform> Effects(GameObject unit)
	{
		var res = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in unit.transform) if (child.name == "SpellEffect(Clone)") res.Add(child);
		return res;
	}
}
