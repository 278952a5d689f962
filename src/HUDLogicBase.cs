using UnityEngine;

public class HUDLogicBase : MonoBehaviour
{
	public static HUDLogicBase m_SingletonBase = null;

	protected int m_ActiveBottomPanelsMask = 0;

	protected virtual void Awake()
	{
		m_SingletonBase = this;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		if (m_SingletonBase == this)
		{
			m_SingletonBase = null;
		}
	}

	public virtual void SetActivePanels(int new_panels_mask)
	{
		m_ActiveBottomPanelsMask = new_panels_mask;
	}

	public virtual void SetActivePanelsToStartPanels()
	{
	}

	protected void HideBottomPanelIfNeeded(int new_mask, int panel_flag, UIInteractivePanel panel)
	{
		if ((m_ActiveBottomPanelsMask & panel_flag) != 0 && (new_mask & panel_flag) == 0)
		{
			panel.Dismiss();
		}
	}

	protected void ShowBottomPanelIfNeeded(int new_mask, int panel_flag, UIInteractivePanel panel)
	{
		if ((m_ActiveBottomPanelsMask & panel_flag) == 0 && (new_mask & panel_flag) != 0)
		{
			panel.BringIn();
		}
	}

	public void ShowPanel(int mask)
	{
		SetActivePanels(m_ActiveBottomPanelsMask | mask);
	}

	public void HidePanelIfDisplayed(int mask)
	{
		SetActivePanels(m_ActiveBottomPanelsMask & ~mask);
	}

	public bool IsPanelVisible(int mask)
	{
		return (m_ActiveBottomPanelsMask & mask) != 0;
	}
}
