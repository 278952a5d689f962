using UnityEngine;

public class GameSaveManager : MonoBehaviour
{
	public enum ESavedIntsTypes
	{
		NotSet,
		Greetings_tutorial_displayed,
		Walking_tutorial_displayed,
		Lvl5_tutorial_displayed,
		Electric_tutorial_displayed,
		Rhino_tutorial_displayed,
		Skunk_tutorial_displayed,
		YellowSurface_tutorial_displayed,
		Minigame_tutorial_displayed,
		Minigame2_tutorial_displayed,
	}

	public enum ESavedIntsTypesNoProf
	{
		Is_debug_build,
	}

	const string m_ProfilePrefix = "P_";

	static GameSaveManager m_Singleton = null;

	public static GameSaveManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("GameSaveManager");
			m_Singleton = (GameSaveManager)obj.AddComponent(typeof(GameSaveManager));
		}

		return m_Singleton;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	// profile ints
	public int GetIntToSave(ESavedIntsTypes type)
	{
		return GetInt(type.ToString(), 0);
	}

	public void SetIntToSave(ESavedIntsTypes type, int value)
	{
		SetInt(type.ToString(), value);
	}

	public int GetIntNoProfToSave(ESavedIntsTypesNoProf type)
	{
		return PlayerPrefs.GetInt(type.ToString(), 0);
	}

	public int GetInt(string key, int default_value)
	{
		return PlayerPrefs.GetInt(m_ProfilePrefix + key, default_value);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(m_ProfilePrefix + key, value);
		PlayerPrefs.Save();
	}

	// stars and energy
	public int GetNumStars()
	{
		return GetInt("Stars", 0);
	}

	public int GetNumEnergy()
	{
		return GetInt("Energy", 0);
	}

	public void UpdateNumStarsAndEnergy(int stars_delta, int energy_delta)
	{
		SetInt("Stars", GetNumStars() + stars_delta);
		SetInt("Energy", GetNumEnergy() + energy_delta);
		// the upgrades bought with them are saved with them (VilligeUpgradeWindowLogic.OnBuyClicked)
		UpgradesManager.GetPointer().SaveToPlayerPrefs();
	}

	// huts
	public bool IsHutAvailable(VilligeHut.EHutTypes hut)
	{
		return GetInt("Hut" + hut.ToString(), 0) > 0;
	}

	public void UnlockHut(VilligeHut.EHutTypes hut)
	{
		SetInt("Hut" + hut.ToString(), 1);
	}

	public void DebugUnlockAllAnimals()
	{
		for (int i = 0; i < (int)VilligeHut.EHutTypes.crystal; ++i)
		{
			UnlockHut((VilligeHut.EHutTypes)i);
		}
	}

	// upgrades
	public void LoadUpgradesData()
	{
		UpgradesManager.GetPointer().LoadFromPlayerPrefs();
	}

	// whole profile
	public void ClearProfileSaveData()
	{
		int[] no_prof = new int[System.Enum.GetValues(typeof(ESavedIntsTypesNoProf)).Length];
		for (int i = 0; i < no_prof.Length; ++i)
		{
			no_prof[i] = GetIntNoProfToSave((ESavedIntsTypesNoProf)i);
		}

		PlayerPrefs.DeleteAll();

		for (int i = 0; i < no_prof.Length; ++i)
		{
			PlayerPrefs.SetInt(((ESavedIntsTypesNoProf)i).ToString(), no_prof[i]);
		}
		PlayerPrefs.Save();

		LoadUpgradesData();
	}

	public void SaveFullProfileData()
	{
		DebugUnlockAllAnimals();
		CampaignManager.GetPointer().SetAllLevelsWon();
		UpgradesManager.GetPointer().SaveFullToPlayerPrefs();
		LoadUpgradesData();
	}
}
