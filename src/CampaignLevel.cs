using UnityEngine;

[System.Serializable]
public class CampaignLevel
{
	public int m_LevelId = -1;
	public string m_SceneName;
	public string m_NameTextId;
	public VilligeHut.EHutTypes m_UnlocksHut = VilligeHut.EHutTypes.none;
	public int m_RequiredUpgradeId = -1;	// a village upgrade the level needs, or -1

	[System.NonSerialized]
	public CampaignLevel m_PreviousLevel;

	// the first level, or the one after a won level, once the upgrade it needs is bought
	public bool CanBePlayed()
	{
		if (m_RequiredUpgradeId != -1 && !UpgradesManager.GetPointer().GetUpgradeWithId(m_RequiredUpgradeId).IsEnabled())
		{
			return false;
		}
		return m_PreviousLevel == null || m_PreviousLevel.IsWon();
	}

	public int GetNumStars()
	{
		return GameSaveManager.GetPointer().GetInt("LvlStars" + m_LevelId.ToString(), 0);
	}

	public bool IsWon()
	{
		return GetNumStars() > 0;
	}

	public void SaveResult(int num_stars)
	{
		if (num_stars > GetNumStars())
		{
			GameSaveManager.GetPointer().UpdateNumStarsAndEnergy(num_stars - GetNumStars(), 0);
			GameSaveManager.GetPointer().SetInt("LvlStars" + m_LevelId.ToString(), num_stars);
		}

		if (m_UnlocksHut != VilligeHut.EHutTypes.none)
		{
			GameSaveManager.GetPointer().UnlockHut(m_UnlocksHut);
		}
	}
}
