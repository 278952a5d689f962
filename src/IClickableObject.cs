using UnityEngine;

public class IClickableObject : MonoBehaviour
{
	public enum EObjectType
	{
		floor,
		menu_village_hut,
		ally_unit,
		enemy_unit,
		spawn_place,
	}

	public EObjectType m_ClickableType = EObjectType.floor;

	// reacts to a touch only when it begins on it, never to one dragged onto it
	protected bool m_ReactOnlyToClicks = false;

	bool m_Clickable = false;

	public virtual void Start()
	{
		m_Clickable = true;
	}

	public virtual void OnDestroy()
	{
		if (TDClickManager.m_Singleton != null)
		{
			TDClickManager.m_Singleton.RemoveListner(this);
		}
	}

	public void SetClickable(bool clickable)
	{
		m_Clickable = clickable;
	}

	public virtual bool IsClickable()
	{
		return m_Clickable && enabled;
	}

	public bool ReactsOnlyToClicks()
	{
		return m_ReactOnlyToClicks;
	}

	public virtual bool HandleMouseDown(TDClickManager.CTouch touch_info)
	{
		return false;
	}

	public virtual bool HandleMouseDrag(TDClickManager.CTouch touch_info)
	{
		return false;
	}

	public virtual bool HandleMouseUp(TDClickManager.CTouch touch_info)
	{
		return false;
	}
}
