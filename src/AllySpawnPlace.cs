using UnityEngine;

public class AllySpawnPlace : SpawnPlace
{
	public UserControlledLogic SpawnBear(UserControlledLogic prefab)
	{
		UserControlledLogic bear = (UserControlledLogic)Instantiate(prefab, transform.position, prefab.transform.rotation);
		bear.SetSpawnPlace(this);
		Vanish();
		return bear;
	}
}
