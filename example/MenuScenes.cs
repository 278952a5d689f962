// The host's main menu and loading scenes, built as the Unity scenes hold them.
using UnityEngine;

public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("PreLoadingScreen", () => Make.Comp<PreLoadingLogic>("PreLoading").m_LoadingSprite = Make.Text("PreLoadingText", null));
		Engine.RegisterScene("LoadingScreen", () => Make.Comp<LoadingLogic>("Loading").m_LoadingSprite = Make.Text("LoadingText", null));
		foreach (string empty in new string[] { "Credits", "ShootAtTarget", "Memory" })
		{
			Engine.RegisterScene(empty, () => Make.Text("Title", null, "(the " + Application.loadedLevelName + " scene holds nothing of the game's scripts)"));
		}
		Engine.RegisterResource("menu_music", new AudioClip("menu_music", 60));
	}

	static void MainMenu()
	{
		Make.Persistent();
		MainMenuButtonsManager menu = Make.Comp<MainMenuButtonsManager>("MainMenu");
		Transform root = menu.transform;
		Make.Add<SplashScreen>(menu.gameObject);

		Make.Label("NewGameText", Make.Button("NewGame", root, menu, "OnNewGameClicked").transform, "new_game_id");
		menu.m_ContinueButton = Make.Button("Continue", root, menu, "OnContinueClicked");
		Make.Label("ContinueText", menu.m_ContinueButton.transform, "continue_id");
		Make.Label("OptionsText", Make.Button("Options", root, menu, "ShowOptions").transform, "options_id");
		Make.Label("CreditsText", Make.Button("Credits", root, menu, "OnCreditsButtonClicked").transform, "credits_id");
		menu.m_ExitButton = Make.Button("Exit", root, menu, "OnExitClicked");
		Make.Label("ExitText", menu.m_ExitButton.transform, "exit_id");
		Make.Button("PublisherIcon", root, menu, "OnFMIconClicked");
		menu.m_DebugButtons = new UIButton[] {
			Make.Button("DebugUnlockEverything", root, menu, "OnDebugUnlockEverything"),
			Make.Button("DebugAddEnergy", root, menu, "OnDebugAddEnergy"),
			Make.Button("DebugAddStars", root, menu, "OnDebugAddStars"),
			Make.Button("DebugUnlockAnimals", root, menu, "OnDebugUnlockAnimalsAndMinigames") };

		menu.m_GameConfirmationWindow = Make.Panel("ConfirmationWindow", root, true);
		Transform confirm = menu.m_GameConfirmationWindow.transform;
		menu.m_GameConfirmationText = Make.Text("ConfirmationText", confirm);
		Make.Button("Yes", confirm, menu, "OnConfirmationYes");
		Make.Button("No", confirm, menu, "OnConfirmationNo");

		Transform options = Make.Panel("OptionsWindow", root, true).transform;
		OptionsWindowLogic logic = Make.Add<OptionsWindowLogic>(options.gameObject);
		menu.m_OptionsPCPanel = logic;
		logic.m_SoundButton = Make.Button<UIStateToggleBtn>("Sound", options, logic, "OnSoundButtonClicked");
		logic.m_MusicButton = Make.Button<UIStateToggleBtn>("Music", options, logic, "OnMusicButtonClicked");
		logic.m_ResolutionLabel = Make.Text("Resolution", options);
		logic.m_ResolutionButtonUp = Make.Button("ResolutionUp", options, logic, "OnResolutionUp");
		logic.m_ResolutionButtonDown = Make.Button("ResolutionDown", options, logic, "OnResolutionDown");
		logic.m_GraphicQualityLabel = Make.Text("Quality", options);
		logic.m_QualityButtonUp = Make.Button("QualityUp", options, logic, "OnQualityUp");
		logic.m_QualityButtonDown = Make.Button("QualityDown", options, logic, "OnQualityDown");
		logic.m_WindowedToggleButton = Make.Button<UIStateToggleBtn>("Windowed", options, logic, "OnWindowedToggle");
		Make.Button("Apply", options, logic, "OnApplySettingsPC");
		Make.Button("Cancel", options, logic, "OnCancelSettingsPC");

		Transform keep = Make.Panel("KeepSettingsWindow", root, true).transform;
		menu.m_KeepSettingsWindow = Make.Add<KeepSettingsWindowLogic>(keep.gameObject);
		Make.Label("KeepSettingsQuestion", keep, "keep_settings_id");
		menu.m_KeepSettingsWindow.m_CounterSprite = Make.Text("KeepSettingsCounter", keep);
		Make.Button("KeepOK", keep, menu.m_KeepSettingsWindow, "OnOK");
		Make.Button("KeepCancel", keep, menu.m_KeepSettingsWindow, "OnCancel");
	}
}

// Plays the part of the Unity splash animation: when it has run, it tells the menu.
public class SplashScreen : MonoBehaviour
{
	public float m_Duration = 1.0f;

	void Update()
	{
		m_Duration -= Time.deltaTime;
		if (m_Duration <= 0)
		{
			Destroy(this);
			MainMenuButtonsManager.m_Singleton.OnSplashScreenFinished();
		}
	}
}
