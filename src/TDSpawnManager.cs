using UnityEngine;
using System.Collections;

public class TDSpawnManager : MonoBehaviour
{
	public static TDSpawnManager m_Singleton = null;

	public float m_TimeBetweenWaves = 5.0f;

	ArrayList m_Spawners = new ArrayList();
	ArrayList m_SpawnPlacesVis = new ArrayList();
	bool m_Started = false;
	int m_WaveNumber = 0;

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

	public void AddSpawner(SpawnerTD spawner)
	{
		m_Spawners.Add(spawner);
	}

	public void AddSpawnPlaceVis(SpawnPlaceTDVis vis)
	{
		m_SpawnPlacesVis.Add(vis);
	}

	public void StartGame()
	{
		if (m_Started)
		{
			return;
		}
		m_Started = true;
		HUDLogic.m_Singleton.HidePanelIfDisplayed((int)HUDLogic.PanelFlags.StartPanel);
		StartNextWave(0);
	}

	public bool HasLevelSpawnsStarted()
	{
		return m_Started;
	}

	public int GetWaveNumber()
	{
		return m_WaveNumber;
	}

	void StartNextWave(float delay)
	{
		++m_WaveNumber;
		Debug.Log("Wave " + m_WaveNumber);
		for (int i = 0; i < m_Spawners.Count; ++i)
		{
			((SpawnerTD)m_Spawners[i]).StartNextWave(delay);
		}
		for (int i = 0; i < m_SpawnPlacesVis.Count; ++i)
		{
			((SpawnPlaceTDVis)m_SpawnPlacesVis[i]).OnWaveStartIn(delay);
		}
	}

	public void OnSpawnerWaveFinished()
	{
		bool moreWaves = false;
		for (int i = 0; i < m_Spawners.Count; ++i)
		{
			SpawnerTD spawner = (SpawnerTD)m_Spawners[i];
			if (!spawner.IsCurrentWaveKilled())
			{
				return;
			}
			moreWaves |= spawner.HasMoreWaves();
		}

		if (moreWaves)
		{
			StartNextWave(m_TimeBetweenWaves);
		}
		else
		{
			TDLevelManager.m_Singleton.Victory();
		}
	}

	public void StopSpawnersAnims()
	{
		for (int i = 0; i < m_SpawnPlacesVis.Count; ++i)
		{
			((SpawnPlaceTDVis)m_SpawnPlacesVis[i]).StopAllAnims();
		}
	}

	public void StartSpawnersWaveAnimInfinite()
	{
		for (int i = 0; i < m_SpawnPlacesVis.Count; ++i)
		{
			((SpawnPlaceTDVis)m_SpawnPlacesVis[i]).StartInfiniteWaveAnimation();
		}
	}
}
