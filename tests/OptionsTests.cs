using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	static void Restart()
	{
		Engine.Reset();
		Program.RegisterScenes();
		Load("MainMenu");
	}

	[Fact]
	public void TheSoundAndMusicSwitchesAreKeptAcrossARestart()
	{
		Load("MainMenu");
		Wait(1.5f);
		Press("Options");
		Assert.Contains("<Sound> ON", Show());
		Press("Music");
		Press("Sound");
		Assert.False(((AudioSource)GameObject.Find("GameMusicManager").GetComponent(typeof(AudioSource))).isPlaying);

		Restart();
		Wait(1.5f);
		Press("Options");
		string show = Show();
		Assert.Contains("<Sound> OFF", show);
		Assert.Contains("<Music> OFF", show);
		Assert.False(((AudioSource)GameObject.Find("GameMusicManager").GetComponent(typeof(AudioSource))).isPlaying);
		Assert.Null(GameSoundManager.GetPointer().PlaySound2DLooped(new AudioClip("engine", 1), 1));
	}

	[Fact]
	public void ApplyWithoutAScreenChangeKeepsTheSettingsAtOnce()
	{
		Load("MainMenu");
		Press("Options");
		Assert.Contains("Quality: Good", Show());
		Press("QualityUp");
		Press("Apply");
		Assert.DoesNotContain("KeepSettingsWindow", Show());

		Restart();
		Assert.Equal(4, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void ApplyWithAScreenChangeIsKeptOnlyWhenConfirmed()
	{
		Load("MainMenu");
		Press("Options");
		Press("ResolutionUp");
		Assert.Contains("Resolution: 1280x1024", Show());
		Press("Apply");
		Assert.Contains("KeepSettingsCounter: 14 s", Show());
		Assert.Equal(1024, Screen.height);
		Press("KeepOK");
		Assert.DoesNotContain("KeepSettingsWindow", Show());

		Restart();
		Assert.Equal(1024, Screen.height);

		PlayerPrefs.SetInt("ResolutionIdx", 9);	// saved on a display with more modes
		PlayerPrefs.SetInt("Quality", 1);
		Restart();
		Assert.Equal(720, Screen.height);	// the display's own size stays
		Assert.Equal(1, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void TheCountdownEndingRestoresTheSavedScreenAndShowsTheOptions()
	{
		Load("MainMenu");
		Press("Options");
		Press("Windowed");
		Press("Apply");
		Assert.False(Screen.fullScreen);
		Wait(16);
		Assert.True(Screen.fullScreen);
		string show = Show();
		Assert.DoesNotContain("KeepSettingsWindow", show);
		Assert.Contains("[OptionsWindow]", show);
	}
}
