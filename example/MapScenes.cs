// The host's map of maps and story scenes, and the campaign they read.
using UnityEngine;

public static class MapScenes
{
	public static readonly VilligeHut.EHutTypes[] LevelUnlocks = {
		VilligeHut.EHutTypes.Monkey, VilligeHut.EHutTypes.Lion, VilligeHut.EHutTypes.minigame1, VilligeHut.EHutTypes.Panda,
		VilligeHut.EHutTypes.Rhino, VilligeHut.EHutTypes.Skunk, VilligeHut.EHutTypes.minigame2, VilligeHut.EHutTypes.Frog,
		VilligeHut.EHutTypes.Hero, VilligeHut.EHutTypes.Kangaroo };	// Timmi's hut opens before his level

	public static void Register()
	{
		CampaignManager campaign = Make.Add<CampaignManager>(Engine.NewPrefab("CampaignManager"));
		campaign.m_Levels = new CampaignLevel[LevelUnlocks.Length];
		for (int i = 0; i < LevelUnlocks.Length; ++i)
		{
			campaign.m_Levels[i] = new CampaignLevel { m_LevelId = i + 1, m_SceneName = "Level" + (i + 1), m_NameTextId = "level_name_" + (i + 1), m_UnlocksHut = LevelUnlocks[i] };
		}
		campaign.m_Levels[1].m_RequiredUpgradeId = 6;	// its tutorial upgrades a monkey, which only the village's upgrade 6 allows
		Engine.RegisterResource("CampaignManager", campaign.gameObject);
		Engine.RegisterScene("MapOfMaps", MapOfMaps);
		Engine.RegisterScene("Story", Story);
	}

	// the camera, the click manager and the ground under every touch
	public static void TouchableWorld(float ground_size)
	{
		Make.Comp<Camera>("Main Camera").transform.position = new Vector3(0, 10, 0);
		Make.Comp<TDClickManager>("ClickManager");
		IClickableObject ground = Make.Comp<IClickableObject>("Ground");
		ground.transform.position = new Vector3(ground_size / 2, -1, ground_size / 2);
		Make.Collider(ground.gameObject, ground_size * 2);
	}

	public static TutorialTextDisplayControl TextControl()
	{
		UIInteractivePanel panel = Make.Panel("TextControl", null, true);
		TutorialTextDisplayControl control = Make.Add<TutorialTextDisplayControl>(panel.gameObject);
		control.m_Text = Make.Text("TutorialText", panel.transform);
		Make.Button("Next", panel.transform, control, "OnNextClicked");
		return control;
	}

	public static HerePointer HerePointerPrefab()
	{
		return Make.Add<HerePointer>(Engine.NewPrefab("HerePointer"));
	}

	static void MapOfMaps()
	{
		Make.Persistent();
		TouchableWorld(20);

		MomHUDLogic hud = Make.Comp<MomHUDLogic>("HUD");
		hud.m_MapExitPanel = Make.Panel("MapExitPanel", hud.transform);
		hud.m_VilligeButton = Make.Button("Villige", hud.m_MapExitPanel.transform, hud, "OnVilligeButtonClicked");
		Make.Add<Renderer>(hud.m_VilligeButton.gameObject);	// its art, hidden with the button
		Make.Button("Exit", hud.m_MapExitPanel.transform, hud, "OnExitButtonClicked");
		hud.m_AchLBPanel = Make.Panel("AchLBPanel", hud.transform);
		hud.m_QuitQuestionPanel = Make.Panel("QuitQuestion", hud.transform, true);
		Make.Label("QuitText", hud.m_QuitQuestionPanel.transform, "exit_game_id");
		Make.Button("QuitYes", hud.m_QuitQuestionPanel.transform, hud, "OnQuitYes");
		Make.Button("QuitNo", hud.m_QuitQuestionPanel.transform, hud, "OnQuitNo");
		hud.m_LevelInfoPanel = Make.Panel("LevelInfoWindow", hud.transform, true);
		MomLevelInfoWindowLogic info = Make.Add<MomLevelInfoWindowLogic>(hud.m_LevelInfoPanel.gameObject);
		hud.m_LevelInfoWindowLogic = info;
		info.m_LevelNameText = Make.Text("LevelName", info.transform);
		info.m_StarsText = Make.Text("LevelStars", info.transform);
		Make.Button("Play", info.transform, info, "OnPlayClicked");
		Make.Button("Close", info.transform, info, "OnCloseClicked");

		TutorialTextDisplayControl text_control = TextControl();
		HerePointer pointer = HerePointerPrefab();
		GameObject star = Engine.NewPrefab("Star");
		Make.Add<Renderer>(star);

		for (int i = 1; i <= LevelUnlocks.Length; ++i)
		{
			MoMHut hut = Make.Comp<MoMHut>("Hut" + i, null, 2 * i - 1, 5 + 3 * (i % 2));
			hut.m_ClickableType = IClickableObject.EObjectType.menu_village_hut;
			Make.Collider(hut.gameObject);
			hut.m_LevelId = i;
			hut.m_TextControl = text_control;
			hut.m_HerePointerPrefab = pointer;
			hut.m_VisWhenPlayed = Make.Comp<Renderer>("Hut" + i + "Played", hut.transform);
			hut.m_VisWhenNotPlayed = Make.Comp<Renderer>("Hut" + i + "NotPlayed", hut.transform);
			hut.m_StarPrefab = star.transform;
			hut.m_StartsCenter = Make.Obj("Hut" + i + "Stars", hut.transform).transform;
			hut.m_StarWidth = 0.3f;
			hut.m_StorySpokenLinesIds = new string[0];
		}
		MoMHut first = (MoMHut)GameObject.Find("Hut1").GetComponent(typeof(MoMHut));
		first.m_StorySpokenLinesIds = new string[] { "story_lvl1_1", "story_lvl1_2" };
		first.m_SpokenLinesSaveInt = GameSaveManager.ESavedIntsTypes.Greetings_tutorial_displayed;
		((MoMHut)GameObject.Find("Hut2").GetComponent(typeof(MoMHut))).m_StorySpokenLinesIds = new string[] { "story_lvl2_1" };
	}

	static void Story()
	{
		Make.Persistent();
		StoryManager story = Make.Comp<StoryManager>("Story");
		story.m_StoryScreens = new StoryScreen[3];
		for (int i = 0; i < 3; ++i)
		{
			UIInteractivePanel panel = Make.Panel("StoryPanel" + (i + 1), null, true);
			story.m_StoryScreens[i] = new StoryScreen { panel_to_display = panel, text_to_display = "story_screen_" + (i + 1), display_time_without_trans = 3, simoultanous_bring_in = i == 1 };
		}
		story.m_TutorialControl = TextControl();
		Make.Button("Skip", story.transform, story, "GoBackToMoM");
	}
}
