using UnityEngine;

public class HUDLogic : HUDLogicBase
{
	public enum PanelFlags
	{
		BuyPanel = 4,		// the buy buttons of the selected spawn place
		UnitPanel = 512,	// the selected unit's upgrades (HUDBottomPanelLogic)
		StartPanel = 1024	// the start control
	}

	public UIInteractivePanel m_BuyPanel;
	public UIInteractivePanel m_UnitPanel;
	public UIInteractivePanel m_StartPanel;

	public EnergyCounter m_EnergyCounter;
	public HUDButtonsManager m_ButtonsManager;

	public int m_StartPanelsMask = (int)PanelFlags.StartPanel;	// 0 where a tutorial shows the start panel itself

	public static HUDLogic m_Singleton = null;

	protected override void Awake()
	{
		base.Awake();
		m_Singleton = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Singleton = null;
	}

	protected override void Start()
	{
		base.Start();
		if (m_BuyPanel == null || m_UnitPanel == null || m_StartPanel == null || m_EnergyCounter == null || m_ButtonsManager == null)
		{
			Debug.LogError("Something missing from HUD");
		}
		SetActivePanelsToStartPanels();
	}

	public override void SetActivePanels(int new_panels_mask)
	{
		HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.BuyPanel, m_BuyPanel);
		HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.UnitPanel, m_UnitPanel);
		HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.StartPanel, m_StartPanel);

		ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.BuyPanel, m_BuyPanel);
		ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.UnitPanel, m_UnitPanel);
		ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.StartPanel, m_StartPanel);

		m_ActiveBottomPanelsMask = new_panels_mask;
	}

	public override void SetActivePanelsToStartPanels()
	{
		SetActivePanels(m_StartPanelsMask);
	}

	public EnergyCounter GetEnergyCounter()
	{
		return m_EnergyCounter;
	}

	public HUDButtonsManager GetButtonsManager()
	{
		return m_ButtonsManager;
	}

	// the start control
	public void OnStartButtonClicked()
	{
		TDSpawnManager.m_Singleton.StartGame();
	}
}
