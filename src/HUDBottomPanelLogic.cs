using UnityEngine;

public class HUDBottomPanelLogic : MonoBehaviour
{
	public UIButton[] m_UpgradeButtons = new UIButton[0];
	public SpriteText[] m_UpgradePriceTexts = new SpriteText[0];

	UserControlledLogic m_Unit = null;
	bool m_Forced = false;

	public void SelectUnit(UserControlledLogic unit)
	{
		m_Unit = unit;
		UpgradableObjectTD upgradable = (UpgradableObjectTD)unit.GetComponent(typeof(UpgradableObjectTD));
		int num = upgradable ? upgradable.GetNumUpgrades() : 0;
		for (int i = 0; i < m_UpgradeButtons.Length; ++i)
		{
			m_UpgradeButtons[i].controlIsEnabled = i < num;
			if (i < m_UpgradePriceTexts.Length)
			{
				m_UpgradePriceTexts[i].Text = i < num ? upgradable.GetPriceForUpgrade(i).ToString() : "";
			}
		}
		HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.UnitPanel);
	}

	public void UnselectUnit()
	{
		m_Unit = null;
		if (!m_Forced)
		{
			HUDLogic.m_Singleton.HidePanelIfDisplayed((int)HUDLogic.PanelFlags.UnitPanel);
		}
	}

	public void ForcePanelVisible()
	{
		m_Forced = true;
		HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.UnitPanel);
	}

	// not clickable: the panel stays as it is when its unit is unselected
	public void SetClickable(bool clickable)
	{
		m_Forced = !clickable;
		if (clickable && m_Unit == null)
		{
			UnselectUnit();
		}
	}

	public void ApplyUpgradeWithIdx(int idx)
	{
		if (m_Unit == null)
		{
			return;
		}
		UpgradableObjectTD upgradable = (UpgradableObjectTD)m_Unit.GetComponent(typeof(UpgradableObjectTD));
		if (!upgradable || idx >= upgradable.GetNumUpgrades())
		{
			return;
		}
		if (HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount() < upgradable.GetPriceForUpgrade(idx))
		{
			Debug.Log("Not enough energy for the upgrade");
			return;
		}
		upgradable.ApplyUpgradeWithIdx(idx);
	}

	// the buttons' methodToInvoke
	public void OnUpgrade1Pressed()
	{
		ApplyUpgradeWithIdx(0);
	}

	public void OnUpgrade2Pressed()
	{
		ApplyUpgradeWithIdx(1);
	}
}
