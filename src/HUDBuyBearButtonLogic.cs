using UnityEngine;

public class HUDBuyBearButtonLogic : MonoBehaviour, IEnergyAmountListner
{
	public UserControlledLogic m_BearPrefab;
	public UIButton m_Button;
	public SpriteText m_PriceText;

	bool m_Enabled = true;
	int m_Energy = 0;

	void Start()
	{
		if (m_BearPrefab == null || m_Button == null)
		{
			Debug.LogError("Something missing in the buy button");
			return;
		}
		if (m_PriceText)
		{
			m_PriceText.Text = GetPrice().ToString();
		}
		HUDLogic.m_Singleton.GetEnergyCounter().AddListner(this);
	}

	void OnDestroy()
	{
		if (HUDLogic.m_Singleton)
		{
			HUDLogic.m_Singleton.GetEnergyCounter().RemoveListner(this);
		}
	}

	int GetPrice()
	{
		return TDLevelManager.m_Singleton.GetBearPrice(m_BearPrefab.m_BearType);
	}

	public void SetEnabled(bool enabled)
	{
		m_Enabled = enabled;
		OnEnergyAmountChanged(m_Energy);
	}

	public void OnEnergyAmountChanged(int new_amount)
	{
		m_Energy = new_amount;
		if (m_Button && m_BearPrefab)
		{
			m_Button.controlIsEnabled = m_Enabled && new_amount >= GetPrice();
		}
	}

	// the button's methodToInvoke
	public void OnBuyButtonPressed()
	{
		if (m_Enabled)
		{
			HUDLogic.m_Singleton.GetButtonsManager().BuyBear(m_BearPrefab);
		}
	}
}
