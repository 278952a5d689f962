// The host's village ("Villige"): the animal and minigame huts with their upgrade schemas, the HUD
// windows, the stars and energy counters, the three village tutorials, and the "UpgradesManager"
// prefab with the upgrades the huts sell.
using System.Reflection;
using UnityEngine;

public static class VillageScene
{
	public static void Register()
	{
		UpgradesManager manager = Make.Add<UpgradesManager>(Engine.NewPrefab("UpgradesManager"));
		manager.m_Upgrades = new UpgradeTD[] {
			Upgrade(6, UserControlledLogic.EBearTypes.Monkey, 1, 0, "Monkey: sharper sticks"),	// VilligeTutorial1_buy_upgrade's: what any win of level 1 pays
			Upgrade(7, UserControlledLogic.EBearTypes.Monkey, 2, 100, "Monkey: tough fur", 6),
			Upgrade(1, UserControlledLogic.EBearTypes.Lion, 2, 50, "Lion: mighty roar"),
			Upgrade(2, UserControlledLogic.EBearTypes.Lion, 3, 150, "Lion: king's mane", 1),
			Upgrade(3, UserControlledLogic.EBearTypes.Panda, 2, 80, "Panda: bamboo snack"),
			Upgrade(4, UserControlledLogic.EBearTypes.Rhino, 3, 120, "Rhino: thick skin"),
			Upgrade(5, UserControlledLogic.EBearTypes.Rhino, 4, 200, "Rhino: charge", 4),
			Upgrade(8, UserControlledLogic.EBearTypes.Monkey, 3, 150, "Monkey: quick paws", 6),
			Upgrade(9, UserControlledLogic.EBearTypes.Lion, 4, 200, "Lion: pride", 1),
			Upgrade(10, UserControlledLogic.EBearTypes.Hero, 2, 100, "Timmi: spell book"),
			Upgrade(11, UserControlledLogic.EBearTypes.Hero, 5, 300, "Timmi: crystal guard") };
		manager.m_Upgrades[0].m_IncInitialDamagePercent = 20;
		manager.m_Upgrades[0].m_UnlockUpgrade1 = true;	// VilligeTutorial1's "MonkyeLevel1Upgrade": the monkey's upgrade in a level (SecondLevelTutorial)
		manager.m_Upgrades[1].m_IncStartHealthPercent = 25;
		manager.m_Upgrades[2].m_IncShootingRangePercent = 15;
		manager.m_Upgrades[3].m_IncStartHealthPercent = 25;
		manager.m_Upgrades[4].m_RegenerationSpeedIncPerc = 50;
		manager.m_Upgrades[5].m_IncStartHealthPercent = 30;
		manager.m_Upgrades[6].m_IncMovingSpeedPercent = 20;
		UpgradeTD monkey = manager.m_Upgrades[7], lion = manager.m_Upgrades[8], level = manager.m_Upgrades[10];
		monkey.m_PricesDecPercent = 20;
		monkey.m_IncShootSpeedPercent = 25;
		monkey.m_IncMovingSpeedPercent = 25;
		monkey.m_AllowBehaviorChange = true;
		lion.m_ExtraBulletBounces = 1;
		lion.m_IgnoreArmoredEnemies = true;
		manager.m_Upgrades[9].m_IncreaseNumSpells = 1;
		level.m_IncreaseCrystalLifePercent = 25;
		level.m_IncreaseLevelMoneyPercent = 50;
		level.m_DecreaseStarsBordersPercent = 25;
		level.m_IncreaseLevelStartEnergy = 50;
		Engine.RegisterResource("UpgradesManager", manager.gameObject);

		Engine.RegisterScene("Villige", Villige);
	}

	static UpgradeTD Upgrade(int id, UserControlledLogic.EBearTypes bear, int stars, int energy, string friendly_name, params int[] predecessors)
	{
		return new UpgradeTD { aaa_Friendly_Name = friendly_name, m_UpgradeId = id, m_AffectedBear = bear, m_StarsPrice = stars, m_EnergyPrice = energy,
			m_RequiredPredocestorsIds = predecessors, m_UpgradeNameTextId = "upgrade_" + id + "_name", m_UpgradeDescriptionTextId = "upgrade_" + id + "_desc" };
	}

	static void Villige()
	{
		Make.Persistent();
		MapScenes.TouchableWorld(20);
		Camera camera = Camera.main;
		Make.Add<CameraMoverOnTouch>(camera.gameObject);
		Make.Add<CameraViewLabel>(Make.Text("CameraView", camera.transform).gameObject);

		VilligeHUDLogic hud = Make.Comp<VilligeHUDLogic>("HUD");
		hud.m_MapExitPanel = Make.Panel("MapExitPanel", hud.transform);
		Make.Button("ExitToMap", hud.m_MapExitPanel.transform, hud, "OnExitToMapButtonClicked");
		hud.m_MinigameOKWindow = Make.Panel("MinigameWindow", hud.transform, true);
		Make.Label("MinigameQuestion", hud.m_MinigameOKWindow.transform, "village_minigame_question_id");
		Make.Button("Play", hud.m_MinigameOKWindow.transform, hud, "OnPlayMinigamePressed");
		Make.Button("Close", hud.m_MinigameOKWindow.transform, hud, "OnCloseMinigameWindowPressed");

		hud.m_UpgradeHutPanel = Make.Panel("UpgradeWindow", hud.transform, true);
		VilligeUpgradeWindowLogic window = Make.Add<VilligeUpgradeWindowLogic>(hud.m_UpgradeHutPanel.gameObject);
		hud.m_UpgradeWindowLogic = window;
		window.m_TitleSprite = Make.Text("UpgradeTitle", window.transform);
		window.m_DescriptionSprite = Make.Text("UpgradeDescription", window.transform);
		window.m_UpgradeButtonPanel = Make.Panel("BuyPanel", window.transform);
		UIButton buy = Make.Button("Buy", window.m_UpgradeButtonPanel.transform, window, "OnBuyClicked");
		UIButton exit = Make.Button("Exit", window.transform, window, "OnExitClicked");

		VilligeStarsEnergyCounter counter = Make.Comp<VilligeStarsEnergyCounter>("Counters", hud.transform);
		counter.m_StarsSprite = Make.Text("Stars", counter.transform);
		counter.m_EnergySprite = Make.Text("Energy", counter.transform);

		VilligeHut monkeys = Hut("MonkeyHut", VilligeHut.EHutTypes.Monkey, 4, 4, window, 6, 7, 8);
		Hut("LionHut", VilligeHut.EHutTypes.Lion, 10, 4, window, 1, 2, 9);
		Hut("PandaHut", VilligeHut.EHutTypes.Panda, 16, 4, window, 3);
		Hut("RhinoHut", VilligeHut.EHutTypes.Rhino, 4, 12, window, 4, 5);
		Hut("TimmiHut", VilligeHut.EHutTypes.Hero, 16, 9, window, 10, 11);
		VilligeHut minigame1 = Hut("ShootingHut", VilligeHut.EHutTypes.minigame1, 10, 14, window);
		VilligeHut minigame2 = Hut("MemoryHut", VilligeHut.EHutTypes.minigame2, 16, 14, window);

		// the tutorials last, so that their Start runs after the huts' and the HUD's
		TutorialTextDisplayControl text_control = MapScenes.TextControl();
		HerePointer pointer = MapScenes.HerePointerPrefab();
		Make.Add<PointerTargetLabel>(Make.Add<SpriteText>(Engine.NewPrefab("PointerLabel", pointer.transform)).gameObject);

		VilligeTutorial1_buy_upgrade buy_tutorial = Make.Comp<VilligeTutorial1_buy_upgrade>("Tutorial_BuyUpgrade");
		buy_tutorial.m_TextControl = text_control;
		buy_tutorial.m_HerePointerPrefab = pointer;
		buy_tutorial.m_MonkeysHut = monkeys;
		buy_tutorial.m_MonkeyUpgrade1Button = (VilligeUpgradeButtonLogic)GameObject.Find("Upgrade6").GetComponent(typeof(VilligeUpgradeButtonLogic));
		buy_tutorial.m_BuyUpgradeButton = buy;
		buy_tutorial.m_ExitUpgradeWindowButton = exit;
		buy_tutorial.m_UpgradeWindow = window;

		VilligeTutorial2_minigame minigame_tutorial = Make.Comp<VilligeTutorial2_minigame>("Tutorial_Minigame");
		minigame_tutorial.m_TextControl = text_control;
		minigame_tutorial.m_HerePointerPrefab = pointer;
		minigame_tutorial.m_MinigameHut = minigame1;

		VilligeTutorial2_minigame2 minigame2_tutorial = Make.Comp<VilligeTutorial2_minigame2>("Tutorial_Minigame2");
		minigame2_tutorial.m_TextControl = text_control;
		minigame2_tutorial.m_HerePointerPrefab = pointer;
		minigame2_tutorial.m_MinigameHut = minigame2;
	}

	// a hut with its name; an animal hut also gets its schema of upgrade buttons in the upgrade
	// window, and a sign on the hut for each upgrade, shown once it is bought
	static VilligeHut Hut(string name, VilligeHut.EHutTypes type, float x, float z, VilligeUpgradeWindowLogic window, params int[] upgrade_ids)
	{
		VilligeHut hut = Make.Comp<VilligeHut>(name, null, x, z);
		hut.m_ClickableType = IClickableObject.EObjectType.menu_village_hut;
		hut.m_HutType = type;
		Make.Collider(hut.gameObject, 2);
		Make.Label(name + "Name", hut.transform, "village_hut_" + type.ToString().ToLower());
		if (upgrade_ids.Length == 0)
		{
			return hut;
		}

		UIInteractivePanel panel = Make.Panel(name + "Upgrades", window.transform, true);
		hut.m_UpgradesSchema = Make.Add<VilligeUpgradesSchema>(panel.gameObject);
		hut.m_UpgradesSchema.m_ButtonButtons = new VilligeUpgradeButtonLogic[upgrade_ids.Length];
		for (int i = 0; i < upgrade_ids.Length; ++i)
		{
			string id = "Upgrade" + upgrade_ids[i];
			UIRadioBtn radio = Make.Comp<UIRadioBtn>(id, panel.transform);
			VilligeUpgradeButtonLogic button = Make.Add<VilligeUpgradeButtonLogic>(radio.gameObject);
			radio.scriptWithMethodToInvoke = button;
			radio.methodToInvoke = "OnClicked";
			button.m_UpgradeId = upgrade_ids[i];
			button.m_Schema = hut.m_UpgradesSchema;
			button.m_StarPrice = Make.Text(id + "Stars", radio.transform);
			button.m_EnergyPrice = Make.Text(id + "Energy", radio.transform);
			button.m_Icon = Make.Add<PackedSprite>(Make.Add<UpgradeStateLabel>(Make.Text(id + "State", radio.transform).gameObject).gameObject);
			SpriteText sign = Make.Label(name + "Upgrade" + upgrade_ids[i], hut.transform, "upgrade_" + upgrade_ids[i] + "_name");
			sign.renderer.enabled = false;
			button.m_RenderersToShow = new Renderer[] { sign.renderer };
			button.m_RenderersToHide = new Renderer[0];
			hut.m_UpgradesSchema.m_ButtonButtons[i] = button;
		}
		return hut;
	}
}

// Plays the part of an upgrade button's icon art: writes the state its animation shows.
public class UpgradeStateLabel : MonoBehaviour
{
	static readonly string[] s_States = { "bought", "bought", "can be bought", "can be bought", "cannot be bought", "cannot be bought" };

	void Update()
	{
		int anim = ((PackedSprite)GetComponent(typeof(PackedSprite))).CurAnimIndex;
		((SpriteText)GetComponent(typeof(SpriteText))).Text = anim >= 0 && anim < s_States.Length ? s_States[anim] : "";
	}
}

// Plays the part of the tutorial's pointer art: names what it points at.
public class PointerTargetLabel : MonoBehaviour
{
	static readonly FieldInfo s_Target = typeof(HerePointer).GetField("m_Target", BindingFlags.Instance | BindingFlags.NonPublic);

	void Update()
	{
		Transform target = transform.parent == null ? null : (Transform)s_Target.GetValue(transform.parent.GetComponent(typeof(HerePointer)));
		((SpriteText)GetComponent(typeof(SpriteText))).Text = target == null ? "" : "points at " + target.name;
	}
}

// Shows where the camera looks, as the screen would.
public class CameraViewLabel : MonoBehaviour
{
	void Update()
	{
		Vector3 p = transform.position;
		((SpriteText)GetComponent(typeof(SpriteText))).Text = "over x " + p.x.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + ", z " + p.z.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
	}
}
