using UnityEngine;

public class GraphicSettingsManagerPC : MonoBehaviour
{
	static GraphicSettingsManagerPC m_Singleton = null;

	public int m_MinQualitySettingsLevel = 1;

	public static GraphicSettingsManagerPC GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("GraphicSettingsManagerPC");
			m_Singleton = (GraphicSettingsManagerPC)obj.AddComponent(typeof(GraphicSettingsManagerPC));
		}

		return m_Singleton;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);

		if (!PlayerPrefs.HasKey("ResolutionIdx"))
		{
			SaveCurrentGraphicSettings(GetCurrentResolutionIdx(), IsFullscreen(), GetQualitySettingsLevel());
		}
		RestoreScreenSettingsToSavedOnes();
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	public int GetCurrentResolutionIdx()
	{
		Resolution[] resolutions = Screen.resolutions;
		for (int i = 0; i < resolutions.Length; ++i)
		{
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
			{
				return i;
			}
		}

		return resolutions.Length - 1;
	}

	public bool IsFullscreen()
	{
		return Screen.fullScreen;
	}

	public int GetQualitySettingsLevel()
	{
		return QualitySettings.GetQualityLevel();
	}

	// true when the screen changed and the player has to confirm it
	public bool SetCurrenGraphicSettings(int resolution_idx, bool fullscreen, int quality)
	{
		bool screen_changed = (resolution_idx != GetCurrentResolutionIdx() || fullscreen != Screen.fullScreen);

		ApplySettings(resolution_idx, fullscreen, quality);

		if (!screen_changed)
		{
			SaveCurrentGraphicSettings(resolution_idx, fullscreen, quality);
		}

		return screen_changed;
	}

	public void SaveCurrentGraphicSettings(int resolution_idx, bool fullscreen, int quality)
	{
		PlayerPrefs.SetInt("ResolutionIdx", resolution_idx);
		PlayerPrefs.SetInt("FullScreen", fullscreen ? 1 : 0);
		PlayerPrefs.SetInt("Quality", quality);
		PlayerPrefs.Save();
	}

	public void RestoreScreenSettingsToSavedOnes()
	{
		ApplySettings(PlayerPrefs.GetInt("ResolutionIdx"), PlayerPrefs.GetInt("FullScreen") == 1, PlayerPrefs.GetInt("Quality"));
	}

	void ApplySettings(int resolution_idx, bool fullscreen, int quality)
	{
		Resolution[] resolutions = Screen.resolutions;	// an index saved on a display with other modes keeps the current size
		Resolution resolution = resolution_idx >= 0 && resolution_idx < resolutions.Length ? resolutions[resolution_idx] : new Resolution { width = Screen.width, height = Screen.height };
		Screen.SetResolution(resolution.width, resolution.height, fullscreen);
		QualitySettings.SetQualityLevel(quality);
	}
}
