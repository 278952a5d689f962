using UnityEngine;
using System.Collections;

public class EnergyCounter : MonoBehaviour
{
	public SpriteText m_EnergyText;

	int m_Amount = 0;
	ArrayList m_Listners = new ArrayList();

	public int GetEnergyAmount()
	{
		return m_Amount;
	}

	public void ModifyAmount(int amount)
	{
		m_Amount += amount;
		if (m_EnergyText)
		{
			m_EnergyText.Text = m_Amount.ToString();
		}
		for (int i = 0; i < m_Listners.Count; ++i)
		{
			((IEnergyAmountListner)m_Listners[i]).OnEnergyAmountChanged(m_Amount);
		}
	}

	public void AddListner(IEnergyAmountListner listner)
	{
		m_Listners.Add(listner);
		listner.OnEnergyAmountChanged(m_Amount);
	}

	public void RemoveListner(IEnergyAmountListner listner)
	{
		m_Listners.Remove(listner);
	}
}
