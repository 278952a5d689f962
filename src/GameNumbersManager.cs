using UnityEngine;

public class GameNumbersManager : MonoBehaviour
{
	// the price of each animal, by UserControlledLogic.EBearTypes
	public int[] m_UnitPrices = new int[] { 50, 40, 60, 40, 50, 30, 60, 50, 60, 80, 100 };

	static GameNumbersManager m_Singleton = null;

	public static GameNumbersManager GetPointer()
	{
		if (m_Singleton == null)
		{
			Object prefab = Resources.Load("GameNumbersManager");
			GameObject obj = prefab ? (GameObject)GameObject.Instantiate(prefab) : new GameObject();
			m_Singleton = (GameNumbersManager)obj.GetComponent(typeof(GameNumbersManager));
			if (m_Singleton == null)
			{
				m_Singleton = (GameNumbersManager)obj.AddComponent(typeof(GameNumbersManager));
			}
			DontDestroyOnLoad(obj);
		}
		return m_Singleton;
	}

	public int GetUnitPrice(UserControlledLogic.EBearTypes type)
	{
		int idx = (int)type;
		return idx < m_UnitPrices.Length ? m_UnitPrices[idx] : 0;
	}
}
