using UnityEngine;

public class SpawnPlace : IClickableObject
{
	public bool m_CanBeUnselected = true;

	bool m_Selected = false;
	bool m_Vanished = false;

	public override void Start()
	{
		m_ClickableType = EObjectType.spawn_place;
		base.Start();
	}

	public override bool IsClickable()
	{
		return base.IsClickable() && !m_Vanished;
	}

	public void SetIsClickable(bool clickable)
	{
		SetClickable(clickable);
	}

	public bool IsSelected()
	{
		return m_Selected;
	}

	public override bool HandleMouseDown(TDClickManager.CTouch touch_info)
	{
		return true;
	}

	public override bool HandleMouseUp(TDClickManager.CTouch touch_info)
	{
		if (touch_info.last_pointer_obj != this)
		{
			return false;
		}
		if (!m_Selected)
		{
			HUDLogic.m_Singleton.GetButtonsManager().SelectSpawnPlace(this);
		}
		else if (m_CanBeUnselected)
		{
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}
		return true;
	}

	// called by the buttons manager
	public void OnSelected()
	{
		m_Selected = true;
	}

	public void OnUnselected()
	{
		m_Selected = false;
	}

	void ShowRenderers(bool show)
	{
		Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		for (int i = 0; i < renderers.Length; ++i)
		{
			((Renderer)renderers[i]).enabled = show;
		}
	}

	public void Vanish()
	{
		if (m_Selected)
		{
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}
		m_Vanished = true;
		ShowRenderers(false);
	}

	public void OnSpawnedBearDestroyed()
	{
		m_Vanished = false;
		ShowRenderers(true);
	}

	public override void OnDestroy()
	{
		if (m_Selected && HUDLogic.m_Singleton)
		{
			HUDLogic.m_Singleton.GetButtonsManager().UnselectSpawnPlace();
		}
		base.OnDestroy();
	}
}
