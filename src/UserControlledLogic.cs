using UnityEngine;

public class UserControlledLogic : TDLogic
{
	public enum EBearTypes
	{
		Lion,
		Pinguins,
		Panda,
		Baboon,
		Frog,
		Monkey,
		Kangaroo,
		Skunk,
		Ostrich,
		Rhino,
		Hero
	}

	public enum EBehavior
	{
		NONE,			// fights, takes no notice of who hurts it
		Fighter,		// fights and goes for the enemies it sees
		WorkerCoward	// shoots only what is in range and runs from whoever hurts it
	}

	public enum EBearAIState
	{
		InsideUnit,		// standing at its place
		MovingToField	// walking where it was sent (or running away)
	}

	public EBearTypes m_BearType = EBearTypes.Lion;
	public EBehavior m_Behavior = EBehavior.Fighter;
	public bool m_ProcessUserOrders = true;
	public bool m_BlockUnselection = false;
	public Transform m_RotatingStarsPrefab = null;

	protected EBearAIState m_BearAIState = EBearAIState.InsideUnit;

	bool m_Selected = false;
	bool m_StaticBehaviorChangeEnabled = false;
	AllySpawnPlace m_SpawnPlace = null;

	public override void Start()
	{
		if (IsStarted())
		{
			return;
		}
		m_ClickableType = EObjectType.ally_unit;
		base.Start();
	}

	public override void OnDestroy()
	{
		OnUnSelected();
		if (m_SpawnPlace && !FloorGridManager.m_LevelClosing)
		{
			m_SpawnPlace.OnSpawnedBearDestroyed();
		}
		base.OnDestroy();
	}

	public void SetSpawnPlace(AllySpawnPlace place)
	{
		m_SpawnPlace = place;
	}

	public void EnableStaticBehaviorChange()
	{
		m_StaticBehaviorChangeEnabled = true;
	}

	public bool IsStaticBehaviorChangeEnabled()
	{
		return m_StaticBehaviorChangeEnabled;
	}

	public void CreateRotatingStars()
	{
		if (m_RotatingStarsPrefab)
		{
			Transform stars = (Transform)Instantiate(m_RotatingStarsPrefab, transform.position, Quaternion.identity);
			stars.parent = transform;
		}
	}

	public override void OnUpgrade(Transform copy)
	{
		base.OnUpgrade(copy);
		UserControlledLogic copyLogic = (UserControlledLogic)copy.GetComponent(typeof(UserControlledLogic));
		copyLogic.m_SpawnPlace = m_SpawnPlace;
		copyLogic.m_BearAIState = m_BearAIState;
		m_SpawnPlace = null;
	}

	// AI

	protected override void UpdateOnInterval()
	{
		base.UpdateOnInterval();
		if (m_Electrecuted || m_BearAIState == EBearAIState.MovingToField)
		{
			return;
		}
		if (m_ShootObj.IsShooting() && m_ShootObj.IsTargetInRange())
		{
			if (m_MovableObj.IsMoving()) m_MovableObj.StopMovementOnNextField();
			return;
		}
		if (TargetEnemyInRange())
		{
			return;
		}
		if (m_Behavior != EBehavior.WorkerCoward && !m_MovableObj.IsMoving())
		{
			EngageClosestSeenEnemy();
		}
	}

	public override void OnShootTargetOutOfRange()
	{
		if (!m_MovableObj.IsMoving())
		{
			m_ShootObj.ShootAt(null);
		}
	}

	public override void OnMovementStopped()
	{
		m_BearAIState = EBearAIState.InsideUnit;
	}

	public override void OnDie()
	{
		base.OnDie();
		m_BearAIState = EBearAIState.InsideUnit;
	}

	// selection and orders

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
			m_Selected = HUDLogic.m_Singleton.GetButtonsManager().SelectUnit(this);
		}
		else if (!m_BlockUnselection)
		{
			OnUnSelected();
		}
		return true;
	}

	public void OnUnSelected()
	{
		if (!m_Selected)
		{
			return;
		}
		m_Selected = false;
		if (HUDLogic.m_Singleton)
		{
			HUDLogic.m_Singleton.GetButtonsManager().OnUnitUnselected(this);
		}
	}

	// a move order: walk to the field under the point
	public bool MoveToPoint(Vector3 point)
	{
		if (m_Dead || m_Electrecuted)
		{
			return false;
		}
		ObjectWithGridPosition.Point2 field = FloorGridManager.m_Singleton.GetPointsGridPos(point);
		if (!m_MovableObj.MoveTo(field.x, field.z, false, true))
		{
			return false;
		}
		m_ShootObj.ShootAt(null);
		m_BearAIState = EBearAIState.MovingToField;
		return true;
	}
}
