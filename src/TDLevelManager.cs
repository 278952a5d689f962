using UnityEngine;
using System.Collections;

public class TDLevelManager : MonoBehaviour, IGridObjectStatusListner
{
	public static TDLevelManager m_Singleton = null;

	public int m_StartMoney = 100;
	public bool m_AnimalsDieForReal = false;
	public float m_LevelEnergyAwardMultipl = 1.0f;
	public float m_ThreeStarsMinEnergyPercent = 80.0f;	// crystals' life left, in percent
	public float m_TwoStarsMinEnergyPercent = 40.0f;
	public int m_DebugStartWave = 1;
	public string m_ExitSceneName = "MapOfMaps";

	int m_EnergyEarned = 0;
	bool m_LevelInitialized = false;
	bool m_LevelEnded = false;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	void Start()
	{
		HUDLogic.m_Singleton.GetEnergyCounter().ModifyAmount(m_StartMoney - HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount());
		TimeManagerTD.GetPointer().OnLevelStart();
		FloorGridManager.m_Singleton.AddGridObjectStatusListner(this);
	}

	void Update()
	{
		// after every Start of the scene: the crystals are in the grid now
		if (!m_LevelInitialized)
		{
			m_LevelInitialized = true;
			UpgradesManager.GetPointer().OnLevelinitialized();
		}
	}

	public int GetStarsAward()
	{
		ArrayList crystals = FloorGridManager.m_Singleton.GetCrystals();
		float life = 0;
		float maxLife = 0;
		for (int i = 0; i < crystals.Count; ++i)
		{
			LivingObject living = ((GridObject)crystals[i]).GetLivingObj();
			life += living.Life;
			maxLife += living.GetMaxLife();
		}
		float percent = maxLife > 0 ? life * 100.0f / maxLife : 0;
		if (percent >= m_ThreeStarsMinEnergyPercent) return 3;
		if (percent >= m_TwoStarsMinEnergyPercent) return 2;
		return 1;
	}

	public void OnRobotKilled(GridObject robot)
	{
		int energy = (int)(robot.m_EnergyForKill * m_LevelEnergyAwardMultipl);
		m_EnergyEarned += energy;
		HUDLogic.m_Singleton.GetEnergyCounter().ModifyAmount(energy);
	}

	public int GetBearPrice(UserControlledLogic.EBearTypes type)
	{
		return UpgradesManager.GetPointer().ApllyUpgradeToUnitPrice(type, GameNumbersManager.GetPointer().GetUnitPrice(type));
	}

	public bool IsDebugUpgradeAvailableForLevel(UserControlledLogic.EBearTypes type, int level)
	{
		return true;
	}

	public void OnGridObjectDestroyed(GridObject obj)
	{
		if (obj.m_GridType == FloorGridManager.EGridObjectType.crystal && !FloorGridManager.m_LevelClosing)
		{
			Defeat();
		}
	}

	public void Victory()
	{
		if (m_LevelEnded)
		{
			return;
		}
		m_LevelEnded = true;
		FloorGridManager.m_LevelClosing = true;
		int stars = GetStarsAward();
		Debug.Log("Victory: " + stars + " stars, " + m_EnergyEarned + " energy");
		CampaignManager.GetPointer().OnCurrentLevelWon(stars);
		GameSaveManager.GetPointer().UpdateNumStarsAndEnergy(0, m_EnergyEarned);
		InformationExchanger.GetPointer().LoadNextSceneWithLoading(m_ExitSceneName);
	}

	public void Defeat()
	{
		if (m_LevelEnded)
		{
			return;
		}
		m_LevelEnded = true;
		FloorGridManager.m_LevelClosing = true;
		Debug.Log("Defeat");
		InformationExchanger.GetPointer().LoadNextSceneWithLoading(m_ExitSceneName);
	}

	public void PauseGame()
	{
		TimeManagerTD.GetPointer().PauseGame();
	}

	public void ResumeGame()
	{
		TimeManagerTD.GetPointer().ResumeGame();
	}
}
