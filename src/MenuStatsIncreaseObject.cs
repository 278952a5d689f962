using UnityEngine;

public class MenuStatsIncreaseObject : MonoBehaviour
{
	bool m_Applied = false;

	public void Awake()
	{
		if (m_Applied)
		{
			return;
		}
		m_Applied = true;

		UserControlledLogic logic = (UserControlledLogic)GetComponent(typeof(UserControlledLogic));
		if (logic)
		{
			UpgradesManager.GetPointer().ApplyUpgradesToObject(logic);
		}
	}
}
