using UnityEngine;

// what is selected in the level (a spawn place or a unit) and the purchases
public class HUDButtonsManager : MonoBehaviour
{
	public HUDBottomPanelLogic m_BottomPanel;

	SpawnPlace m_SelectedSpawnPlace = null;
	UserControlledLogic m_SelectedUnit = null;

	bool UnselectUnitIfAllowed()
	{
		if (m_SelectedUnit == null)
		{
			return true;
		}
		if (m_SelectedUnit.m_BlockUnselection)
		{
			return false;
		}
		m_SelectedUnit.OnUnSelected();
		return true;
	}

	public bool SelectSpawnPlace(SpawnPlace place)
	{
		if (!UnselectUnitIfAllowed())
		{
			return false;
		}
		UnselectSpawnPlace();
		m_SelectedSpawnPlace = place;
		place.OnSelected();
		HUDLogic.m_Singleton.ShowPanel((int)HUDLogic.PanelFlags.BuyPanel);
		return true;
	}

	public void UnselectSpawnPlace()
	{
		if (m_SelectedSpawnPlace)
		{
			SpawnPlace place = m_SelectedSpawnPlace;
			m_SelectedSpawnPlace = null;
			place.OnUnselected();
		}
		HUDLogic.m_Singleton.HidePanelIfDisplayed((int)HUDLogic.PanelFlags.BuyPanel);
	}

	public bool SelectUnit(UserControlledLogic unit)
	{
		if (!UnselectUnitIfAllowed())
		{
			return false;
		}
		UnselectSpawnPlace();
		m_SelectedUnit = unit;
		if (m_BottomPanel) m_BottomPanel.SelectUnit(unit);
		return true;
	}

	public void OnUnitUnselected(UserControlledLogic unit)
	{
		if ((object)m_SelectedUnit != (object)unit)
		{
			return;
		}
		m_SelectedUnit = null;
		if (m_BottomPanel) m_BottomPanel.UnselectUnit();
	}

	public void OnFloorTouched(Vector3 point)
	{
		if (m_SelectedSpawnPlace && m_SelectedSpawnPlace.m_CanBeUnselected && m_SelectedSpawnPlace.IsClickable())
		{
			UnselectSpawnPlace();
		}
		UserControlledLogic unit = m_SelectedUnit;
		if (unit)
		{
			if (unit.m_ProcessUserOrders) unit.MoveToPoint(point);
			if (!unit.m_BlockUnselection) unit.OnUnSelected();
		}
	}

	// a buy button pressed: buys at the selected place if there is enough energy
	public bool BuyBear(UserControlledLogic prefab)
	{
		AllySpawnPlace place = m_SelectedSpawnPlace as AllySpawnPlace;
		if (place == null || prefab == null)
		{
			return false;
		}
		int price = TDLevelManager.m_Singleton.GetBearPrice(prefab.m_BearType);
		EnergyCounter counter = HUDLogic.m_Singleton.GetEnergyCounter();
		if (counter.GetEnergyAmount() < price)
		{
			Debug.Log("Not enough energy for " + prefab.m_BearType);
			return false;
		}
		counter.ModifyAmount(-price);
		UnselectSpawnPlace();
		place.SpawnBear(prefab);
		return true;
	}
}
