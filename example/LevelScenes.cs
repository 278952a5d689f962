// The host's level scenes ("Level1".."Level10"): one builder makes a level from a few parameters.
// Grid field (x, z) lies at world (x, z), so "touch X Z" touches that field.
using System;
using System.Linq;
using UnityEngine;

public static class LevelScenes
{
	public class Wave
	{
		public string robot; public int count; public float delay;
		public Wave(string robot, int count, float delay) { this.robot = robot; this.count = count; this.delay = delay; }
	}

	public class SpawnerSpec
	{
		public int x, z; public int[] path; public Wave[][] waves;
	}

	public class LevelSpec
	{
		public int id, sizeX = 16, sizeZ = 9, crystalX = 14, crystalZ = 4, money = 100;
		public float crystalLife = 400;
		public int[] allyPlaces = { 8, 4, 10, 2, 10, 6 };
		public string[] animals = Animals;	// the buy buttons
		public int[] walls = new int[0];	// blocked fields, x, z pairs
		public SpawnerSpec[] spawners;
		public Type tutorial;
		public bool tutorialShowsStart;
		public bool timmi;
		public bool animalsDieForReal;
	}

	public static readonly string[] Animals = { "Lion", "Monkey", "Panda", "Frog" };
	static GameObject s_Prefabs;

	static SpawnerSpec Spawner(int x, int z, int[] path, params Wave[][] waves)
	{
		return new SpawnerSpec { x = x, z = z, path = path, waves = waves };
	}

	static Wave[] W(params Wave[] wave) { return wave; }
	static int[] Walls(int x, params int[] z) { return z.SelectMany(f => new[] { x, f }).ToArray(); }
	static Wave R(string robot, int count, float delay) { return new Wave(robot, count, delay); }

	public static LevelSpec[] Levels()
	{
		int[] top = { 6, 2, 11, 3 }, bottom = { 6, 6, 11, 5 };
		return new LevelSpec[] {
			new LevelSpec { id = 1, spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 1)), W(R("Robot", 2, 1), R("Robot", 1, 2))) } },
			new LevelSpec { id = 2, tutorial = typeof(SecondLevelTutorial), tutorialShowsStart = true, allyPlaces = new[] { 8, 4, 10, 2 }, animals = new[] { "Lion", "Monkey" },
				spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 2)), W(R("Robot", 2, 2), R("Robot", 1, 2))) } },
			new LevelSpec { id = 3, crystalLife = 200, tutorial = typeof(ShootingRobotTutorial),
				spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 1), R("ShootingRobot", 1, 2))), Spawner(1, 6, bottom, W(R("ShootingRobot", 2, 2))) } },
			new LevelSpec { id = 4, crystalLife = 250, tutorial = typeof(ArmoredRobotTutorial), money = 150,
				spawners = new[] { Spawner(1, 2, top, W(R("ArmoredRobot", 1, 1)), W(R("Robot", 2, 1), R("ArmoredRobot", 1, 2))) } },
			// a gap of three fields at x 6 (the penguins stand in it) and of one at x 8 (Place1: the lion closes it)
			new LevelSpec { id = 5, tutorial = typeof(PathBlockingLvl5Tutorial), tutorialShowsStart = true, walls = Walls(6, 0, 1, 2, 6, 7, 8).Concat(Walls(8, 0, 1, 2, 3, 5, 6, 7, 8)).ToArray(),
				spawners = new[] { Spawner(1, 4, null, W(R("Robot", 2, 1)), W(R("Robot", 2, 1), R("Robot", 1, 2))) } },
			new LevelSpec { id = 6, tutorial = typeof(RhinoLevelTutorial), tutorialShowsStart = true, money = 150,
				spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 1), R("Robot", 1, 2))), Spawner(1, 6, bottom, W(R("BlowUpRobot", 2, 2))) } },
			new LevelSpec { id = 7, tutorial = typeof(ElectricRobotTutorial), money = 150,
				spawners = new[] { Spawner(1, 2, top, W(R("ElectricRobot", 2, 1)), W(R("Robot", 2, 1), R("ElectricRobot", 2, 2))) } },
			new LevelSpec { id = 8, tutorial = typeof(SkunkLevelTutorial), tutorialShowsStart = true, money = 150,
				spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 1), R("RepairRobot", 1, 2))), Spawner(1, 6, bottom, W(R("ArmoredRobot", 2, 2))) } },
			new LevelSpec { id = 9, tutorial = typeof(YellowSurfaceLevelTutorial), tutorialShowsStart = true, money = 200,
				spawners = new[] { Spawner(1, 2, top, W(R("BlowUpRobot", 2, 1), R("RepairRobot", 1, 2)), W(R("ElectricRobot", 2, 1))) } },
			new LevelSpec { id = 10, timmi = true, animalsDieForReal = true, money = 200,
				spawners = new[] { Spawner(1, 2, top, W(R("Robot", 2, 1), R("ShootingRobot", 2, 2))), Spawner(1, 6, bottom, W(R("ArmoredRobot", 2, 1), R("ElectricRobot", 1, 2))) } },
		};
	}

	public static void Register()
	{
		s_Prefabs = null;
		MakePrefabs();
		foreach (LevelSpec spec in Levels())
		{
			LevelSpec level = spec;
			Engine.RegisterScene("Level" + level.id, () => Build(level));
		}
	}

	// ---- prefabs

	public static GameObject Prefab(string name)
	{
		return s_Prefabs.transform.Find(name).gameObject;
	}

	static Animation Model(GameObject unit, params string[] states)
	{
		Animation anim = Make.Add<Animation>(Engine.NewPrefab("model", unit.transform));
		foreach (string s in states) anim.AddState(s, s == "attack" ? 0.6f : s == "estart" ? 0.3f : 1.0f);
		return anim;
	}

	static GameObject Unit(string name, bool robot, float life, float damage, float range, float speed)
	{
		GameObject go = Engine.NewPrefab(name, s_Prefabs.transform);
		GridObject grid = Make.Add<GridObject>(go);
		grid.m_GridType = robot ? FloorGridManager.EGridObjectType.robot : FloorGridManager.EGridObjectType.animal;
		grid.m_ConflictSide = robot ? GridObject.ConflictSide.Robots : GridObject.ConflictSide.Animals;
		Make.Add<LivingObject>(go).m_StartLife = life;
		ShootingObject shoot = Make.Add<ShootingObject>(go);
		shoot.m_ShootAtConflictSide = robot ? GridObject.ConflictSide.Animals : GridObject.ConflictSide.Robots;
		shoot.m_InitialDamage = damage;
		shoot.m_Range = range;
		Make.Add<MovableObject>(go).m_InitialSpeed = speed;
		Make.Collider(go);
		return go;
	}

	static RobotLogicTD Robot(string name, Type logic, RobotLogicTD.ERobotType type, float life, float damage, float range)
	{
		GameObject go = Unit(name, true, life, damage, range, 1.5f);
		RobotLogicTD robot = (RobotLogicTD)go.AddComponent(logic);
		robot.m_RobotType = type;
		robot.m_ClickableType = IClickableObject.EObjectType.enemy_unit;
		Make.Add<AnimatingObjectTD>(go).m_ShotTime = 0.3f;
		Model(go, "walk", "attack", "idle", "death", "drain_crystal", "estart", "eloop", "eend");
		return robot;
	}

	static UserControlledLogic Animal(string name, Type logic, UserControlledLogic.EBearTypes type, float life, float damage, float range, bool creation_effect = true)
	{
		GameObject go = Unit(name, false, life, damage, range, 2.0f);
		UserControlledLogic animal = (UserControlledLogic)go.AddComponent(logic);
		animal.m_BearType = type;
		animal.m_Immortal = true;	// a dead animal comes back after its time (TDLogic), unless the level's animals die for real
		Make.Add<AnimatingObjectTD>(go).m_ShotTime = 0.3f;
		Make.Add<MenuStatsIncreaseObject>(go);
		Make.Add<UpgradableObjectTD>(go);
		Make.Add<BlobShadowObject>(go);
		if (creation_effect) Make.Add<RobotCreationEffect>(go).m_LightningEffect = Make.Add<TDLightening>(Engine.NewPrefab("Lightning", s_Prefabs.transform));
		Model(go, "walk", "attack", "idle", "death", "ressurect", "estart", "eloop", "eend");
		return animal;
	}

	static void MakePrefabs()
	{
		s_Prefabs = Engine.NewPrefab("LevelPrefabs");
		GameObject numbers = Engine.NewPrefab("GameNumbersManager");
		Make.Add<GameNumbersManager>(numbers);
		Engine.RegisterResource("GameNumbersManager", numbers);

		Robot("Robot", typeof(RobotLogicTD), RobotLogicTD.ERobotType.Unkonown, 60, 10, 1.5f);
		Robot("ShootingRobot", typeof(RobotLogicTD), RobotLogicTD.ERobotType.Shooting, 50, 8, 3.0f);
		RobotLogicTD armored = Robot("ArmoredRobot", typeof(RobotLogicTD), RobotLogicTD.ERobotType.Armored, 150, 10, 1.5f);
		armored.m_Behavior = RobotLogicTD.ERobotBehavior.AGRESSIVE;
		((GridObject)armored.GetComponent(typeof(GridObject))).m_SpecialAttributes = (int)GridObject.ESpecialAttributes.Armored;
		RobotLogicTD electric = Robot("ElectricRobot", typeof(RobotLogicTD), RobotLogicTD.ERobotType.Electric, 60, 5, 2.0f);
		ShootingObject electricShoot = (ShootingObject)electric.GetComponent(typeof(ShootingObject));
		electricShoot.m_ElectrecuteTime = 3;
		electricShoot.m_ShootInterval = 5;	// longer than the electrecution, so that its target recovers between hits
		RobotLogicBlowUpTD blowUp = (RobotLogicBlowUpTD)Robot("BlowUpRobot", typeof(RobotLogicBlowUpTD), RobotLogicTD.ERobotType.Unkonown, 40, 5, 1.5f);
		GameObject explosion = Engine.NewPrefab("Explosion", s_Prefabs.transform);
		Make.Add<ScalableExplosion>(explosion);
		Make.Add<SelfDestroyer>(explosion);
		blowUp.m_BlowUpEffectPrefab = explosion.transform;
		blowUp.m_ExplosionRadius = 1.5f;
		blowUp.m_Behavior = RobotLogicTD.ERobotBehavior.CRYSTAL_ATTACKER;
		RobotLogicTD repair = Robot("RepairRobot", typeof(RobotRepairLogic), RobotLogicTD.ERobotType.Unkonown, 60, -15, 2.0f);
		((ShootingObject)repair.GetComponent(typeof(ShootingObject))).m_ShootAtConflictSide = GridObject.ConflictSide.Robots;

		Animal("Lion", typeof(UserControlledLogic), UserControlledLogic.EBearTypes.Lion, 120, 20, 1.5f);
		UserControlledLogic monkey = Animal("Monkey", typeof(UserControlledLogic), UserControlledLogic.EBearTypes.Monkey, 60, 10, 3.0f);
		UserControlledLogic monkey2 = Animal("Monkey2", typeof(UserControlledLogic), UserControlledLogic.EBearTypes.Monkey, 90, 18, 3.5f, false);	// an upgrade: no creation effect
		((LivingObject)monkey2.GetComponent(typeof(LivingObject))).m_UpgradeLevel = 1;
		UpgradableObjectTD upgradable = (UpgradableObjectTD)monkey.GetComponent(typeof(UpgradableObjectTD));
		upgradable.m_UpgradeUnit1 = monkey2;
		upgradable.m_UpgradePrice1 = 40;
		UserControlledLogic panda = Animal("Panda", typeof(BearHealerLogic), UserControlledLogic.EBearTypes.Panda, 80, -25, 2.5f);
		((ShootingObject)panda.GetComponent(typeof(ShootingObject))).m_ShootAtConflictSide = GridObject.ConflictSide.Animals;
		panda.m_Behavior = UserControlledLogic.EBehavior.NONE;
		((LivingObject)panda.GetComponent(typeof(LivingObject))).m_LifeRegenerationPerSec = 2;
		UserControlledLogic frog = Animal("Frog", typeof(BearHealerLogic), UserControlledLogic.EBearTypes.Frog, 60, -10, 2.0f);
		((ShootingObject)frog.GetComponent(typeof(ShootingObject))).m_ShootAtConflictSide = GridObject.ConflictSide.Animals;
		frog.m_Behavior = UserControlledLogic.EBehavior.WorkerCoward;
		Animal("Pinguins", typeof(UserControlledLogic), UserControlledLogic.EBearTypes.Pinguins, 300, 8, 1.5f).m_VisibilityRadius = 1.5f;	// they hold their field and outlive the level 5 tutorial's demonstration
		UserControlledLogic timmi = Animal("Timmi", typeof(TimmiLogic), UserControlledLogic.EBearTypes.Hero, 100, 15, 2.0f, false);
		HeroSpellsChooser spells = Make.Add<HeroSpellsChooser>(timmi.gameObject);
		spells.m_Spell.m_TypeModifierId = 1;
		spells.m_Spell.m_DamageMultiplier = 2;
		spells.m_Spell.m_SpeedMultiplier = 1.5f;
		spells.m_Spell.m_VisualizationPrefab = Make.Add<Renderer>(Engine.NewPrefab("SpellEffect", s_Prefabs.transform)).transform;
	}

	// ---- the scene

	static Transform Renderable(string name, Transform parent, int x, int z)
	{
		GameObject go = Make.Obj(name, parent, x, z);
		Make.Add<Renderer>(go);
		return go.transform;
	}

	static void Build(LevelSpec spec)
	{
		Make.Persistent();
		if (CampaignManager.GetPointer().GetCurrentLevelId() != spec.id) CampaignManager.GetPointer().SetCurrentLevel(spec.id);

		Camera camera = Make.Comp<Camera>("Main Camera");
		camera.transform.position = new Vector3(spec.sizeX / 2, 10, spec.sizeZ / 2);
		Make.Add<CameraMoverOnTouch>(camera.gameObject);
		Make.Add<CameraViewLabel>(Make.Text("CameraView", camera.transform).gameObject);
		Make.Comp<TDClickManager>("ClickManager");
		FloorGridManager grid = Make.Comp<FloorGridManager>("Ground", null, (spec.sizeX - 1) / 2.0f, (spec.sizeZ - 1) / 2.0f);
		grid.transform.position = new Vector3((spec.sizeX - 1) / 2.0f, -1, (spec.sizeZ - 1) / 2.0f);
		BoxCollider floor = Make.Add<BoxCollider>(grid.gameObject);
		floor.size = new Vector3(spec.sizeX, 1, spec.sizeZ);
		grid.m_SizeX = spec.sizeX;
		grid.m_SizeZ = spec.sizeZ;
		grid.m_Origin = new Vector3(-0.5f, 0, -0.5f);
		Make.Add<BlockedFields>(grid.gameObject).m_Fields = spec.walls;

		// the HUD: energy, the buy panel, the selected unit's panel, the start panel
		HUDLogic hud = Make.Comp<HUDLogic>("HUD");
		hud.m_EnergyCounter = Make.Add<EnergyCounter>(hud.gameObject);
		hud.m_EnergyCounter.m_EnergyText = Make.Text("Energy", hud.transform);
		hud.m_ButtonsManager = Make.Add<HUDButtonsManager>(hud.gameObject);
		hud.m_BuyPanel = Make.Panel("BuyPanel", hud.transform, true);
		HUDBuyBearButtonLogic[] buy = new HUDBuyBearButtonLogic[spec.animals.Length];
		for (int i = 0; i < buy.Length; ++i)
		{
			UIButton button = Make.Button("Buy" + spec.animals[i], hud.m_BuyPanel.transform, null, "OnBuyButtonPressed");
			buy[i] = Make.Add<HUDBuyBearButtonLogic>(button.gameObject);	// on the button, as the tutorials point at it
			button.scriptWithMethodToInvoke = buy[i];
			buy[i].m_BearPrefab = (UserControlledLogic)Prefab(spec.animals[i]).GetComponent(typeof(UserControlledLogic));
			buy[i].m_Button = button;
			buy[i].m_PriceText = Make.Text("Price" + spec.animals[i], buy[i].transform);
		}
		hud.m_UnitPanel = Make.Panel("UnitPanel", hud.transform, true);
		HUDBottomPanelLogic bottom = Make.Add<HUDBottomPanelLogic>(hud.m_UnitPanel.gameObject);
		hud.m_ButtonsManager.m_BottomPanel = bottom;
		bottom.m_UpgradeButtons = new UIButton[] { Make.Button("Upgrade1", bottom.transform, bottom, "OnUpgrade1Pressed"), Make.Button("Upgrade2", bottom.transform, bottom, "OnUpgrade2Pressed") };
		bottom.m_UpgradePriceTexts = new SpriteText[] { Make.Text("Upgrade1Price", bottom.transform), Make.Text("Upgrade2Price", bottom.transform) };
		hud.m_StartPanel = Make.Panel("StartPanel", hud.transform, true);
		Make.Button("Start", hud.m_StartPanel.transform, hud, "OnStartButtonClicked");
		hud.m_StartPanelsMask = spec.tutorialShowsStart ? 0 : (int)HUDLogic.PanelFlags.StartPanel;

		TDLevelManager level = Make.Comp<TDLevelManager>("Level");
		level.m_StartMoney = spec.money;
		level.m_AnimalsDieForReal = spec.animalsDieForReal;
		Make.Add<TDSpawnManager>(level.gameObject);

		// the crystal
		GameObject crystal = Make.Obj("Crystal", null, spec.crystalX, spec.crystalZ);
		GridObject crystalGrid = Make.Add<GridObject>(crystal);
		crystalGrid.m_GridType = FloorGridManager.EGridObjectType.crystal;
		Make.Add<LivingObject>(crystal).m_StartLife = spec.crystalLife;
		CrystalTD crystalTD = Make.Add<CrystalTD>(crystal);
		crystalTD.m_Crystal1 = Renderable("CrystalLook1", crystal.transform, 0, 0).renderer;
		crystalTD.m_Crystal2 = Renderable("CrystalLook2", crystal.transform, 0, 0).renderer;
		crystalTD.m_Crystal3 = Renderable("CrystalLook3", crystal.transform, 0, 0).renderer;
		crystalTD.m_Crystal2.enabled = crystalTD.m_Crystal3.enabled = false;
		crystalTD.m_ParticleSystem = Make.Add<ParticleSystem>(crystal);
		crystalTD.m_CrystalThunderPrefab = Make.Add<ThunderGeneratorSimple>(Engine.NewPrefab("Thunder"));
		crystalTD.m_DeadCrystalPrefab = Engine.NewPrefab("DeadCrystal").transform;

		// the robots' spawners, each with a portal and a path
		SpawnPlaceTD firstPortal = null;
		for (int s = 0; s < spec.spawners.Length; ++s)
		{
			SpawnerSpec ss = spec.spawners[s];
			SpawnerTD spawner = Make.Comp<SpawnerTD>("Spawner" + (s + 1), null, ss.x, ss.z);
			Renderable("SpawnerMark", spawner.transform, 0, 0);
			// two portals, two fields apart, so that two robots can come out at once
			spawner.m_SpawnPoints = new SpawnPlaceTD[2];
			for (int p = 0; p < 2; ++p)
			{
				SpawnPlaceTD portal = Make.Comp<SpawnPlaceTD>("Portal" + (s + 1) + (p + 1), spawner.transform, 0, 2 * p - 1);
				Renderable("PortalMark", portal.transform, 0, 0);
				portal.m_Visualization = Make.Add<SpawnPlaceTDVis>(portal.gameObject);
				Animation portalAnim = Make.Add<Animation>(portal.gameObject);
				foreach (string state in new string[] { "portal_wave", "portal_spawn", "portal_stop" }) portalAnim.AddState(state, 1);
				spawner.m_SpawnPoints[p] = portal;
			}
			firstPortal = firstPortal ?? spawner.m_SpawnPoints[0];
			spawner.m_Paths = new TDPath[0];
			if (ss.path != null)
			{
				TDPath path = Make.Comp<TDPath>("Path" + (s + 1));
				for (int n = 0; n + 1 < ss.path.Length; n += 2) Make.Obj("Node" + n / 2, path.transform, ss.path[n], ss.path[n + 1]);
				spawner.m_Paths = new TDPath[] { path };
			}
			spawner.m_Waves = new WaveTD[ss.waves.Length];
			for (int w = 0; w < ss.waves.Length; ++w)
			{
				spawner.m_Waves[w] = Make.Comp<WaveTD>("Wave" + (w + 1), spawner.transform);
				spawner.m_Waves[w].m_WaveElements = Array.ConvertAll(ss.waves[w], e => new WaveElementTD { to_create = Prefab(e.robot).transform, count = e.count, delay = e.delay, path_idx = ss.path != null ? 0 : -1 });
			}
		}

		// the places where animals are bought
		AllySpawnPlace[] places = new AllySpawnPlace[spec.allyPlaces.Length / 2];
		for (int p = 0; p < places.Length; ++p)
		{
			places[p] = Make.Comp<AllySpawnPlace>("Place" + (p + 1), null, spec.allyPlaces[2 * p], spec.allyPlaces[2 * p + 1]);
			Renderable("Place" + (p + 1) + "Mark", places[p].transform, 0, 0);
			Make.Collider(places[p].gameObject);
		}

		if (spec.timmi)
		{
			GameObject timmi = (GameObject)UnityEngine.Object.Instantiate(Prefab("Timmi"), new Vector3(12, 0, 4), Quaternion.identity);
			timmi.name = "Timmi";
			HeroSpellsChooser spells = (HeroSpellsChooser)timmi.GetComponent(typeof(HeroSpellsChooser));
			spells.m_SpellButton = Make.Button("Spell", hud.transform, spells, "OnSpellPressed");
			spells.m_SpellsLeftText = Make.Text("SpellsLeft", hud.transform);
		}

		if (spec.tutorial != null)
		{
			Component tutorial = Make.Obj("Tutorial").AddComponent(spec.tutorial);
			Set(tutorial, "m_TutorialTextControl", MapScenes.TextControl());
			HerePointer pointer = MapScenes.HerePointerPrefab();
			Make.Add<PointerTargetLabel>(Make.Add<SpriteText>(Engine.NewPrefab("PointerLabel", pointer.transform)).gameObject);
			Set(tutorial, "m_HerePointer", pointer);
			Set(tutorial, "m_PlaceForLion", places[0]);
			Set(tutorial, "m_PlaceForMonkey", places[1]);
			Set(tutorial, "m_BuyLionButton", buy[0]);
			Set(tutorial, "m_BuyMonkeyButton", buy[1]);
			Set(tutorial, "m_UpgradeMonkeyButton", bottom.m_UpgradeButtons[0]);
			Set(tutorial, "m_DummyMoveHereSurface", Make.Obj("MoveHere", null, 7, 3).transform);
			Set(tutorial, "m_BestLevelViewPoint", Make.Obj("ViewPoint", null, 8, 4).transform);
			Set(tutorial, "m_BottomPanelLogic", bottom);
			Set(tutorial, "m_SpawnPlacesToTurnOff", places.Skip(1).ToArray<SpawnPlace>());
			Set(tutorial, "m_RobotSpawnPlace", firstPortal);
			Set(tutorial, "m_RobotToCreatePrefab", Prefab("Robot").GetComponent(typeof(RobotLogicTD)));
			Set(tutorial, "m_PinguinsPlaceMarker", Make.Obj("PinguinsPlace", null, 6, 4).transform);
			Set(tutorial, "m_PinguinsPrefab", Prefab("Pinguins").GetComponent(typeof(UserControlledLogic)));
		}
	}

	// fills a tutorial's public field, as the Unity editor does, when the tutorial has it
	static void Set(Component target, string field, object value)
	{
		System.Reflection.FieldInfo f = target.GetType().GetField(field);
		if (f != null) f.SetValue(target, value);
	}
}

// Plays the part of a level's obstacles (rocks, fences): their fields are blocked for everyone.
public class BlockedFields : MonoBehaviour
{
	public int[] m_Fields = new int[0];	// x, z pairs

	void Start()
	{
		for (int i = 0; i + 1 < m_Fields.Length; i += 2) FloorGridManager.m_Singleton.AddAttributeToField(m_Fields[i], m_Fields[i + 1], FloorGridManager.EFieldAttributesFlags.blocked);
	}
}
