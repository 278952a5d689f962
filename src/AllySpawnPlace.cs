using UnityEngine;

public class AllySpawnPlace : SpawnPlace
{
	UserControlledLogic m_SpawnedBear = null;

	public UserControlledLogic SpawnBear(UserControlledLogic prefab)
	{
		m_SpawnedBear = (UserControlledLogic)Instantiate(prefab, transform.position, prefab.transform.rotation);
		m_SpawnedBear.SetSpawnPlace(this);
		Vanish();
		return m_SpawnedBear;
	}

	public UserControlledLogic GetSpawnedBear()
	{
		return m_SpawnedBear;
	}
}
