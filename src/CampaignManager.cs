using UnityEngine;

public class CampaignManager : MonoBehaviour
{
	public CampaignLevel[] m_Levels;

	int m_CurrentLevelId = -1;

	static CampaignManager m_Singleton = null;

	public static CampaignManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("CampaignManager"));
			m_Singleton = (CampaignManager)obj.GetComponent(typeof(CampaignManager));
			DontDestroyOnLoad(obj);

			for (int i = 1; i < m_Singleton.m_Levels.Length; ++i)
			{
				m_Singleton.m_Levels[i].m_PreviousLevel = m_Singleton.m_Levels[i - 1];
			}
		}

		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	public CampaignLevel GetLevelWithId(int level_id)
	{
		for (int i = 0; i < m_Levels.Length; ++i)
		{
			if (m_Levels[i].m_LevelId == level_id)
			{
				return m_Levels[i];
			}
		}

		return null;
	}

	public void SetCurrentLevel(int level_id)
	{
		m_CurrentLevelId = level_id;
	}

	public int GetCurrentLevelId()
	{
		return m_CurrentLevelId;
	}

	public int GetNumStarsForCurrentLvl()
	{
		return GetLevelWithId(m_CurrentLevelId).GetNumStars();
	}

	public void OnCurrentLevelWon(int num_stars)
	{
		GetLevelWithId(m_CurrentLevelId).SaveResult(num_stars);
	}

	public void SetAllLevelsWon()
	{
		for (int i = 0; i < m_Levels.Length; ++i)
		{
			m_Levels[i].SaveResult(3);
		}
	}
}
