using UnityEngine;
using System.Collections;

public class MovableObject : MonoBehaviour
{
	public float m_InitialSpeed = 2.0f;
	public float m_SpeedMultiplier = 1.0f;

	int m_BlockingMask = -1;
	ArrayList m_Path = null;
	int m_PathIdx = 0;
	FloorGridManager.GoalTest m_Goal = null;
	bool m_GoalCanBeBlocked = false;
	int m_PathMask = 0;
	int m_PathVersion = 0;
	GridObject m_ChaseTarget = null;		// MoveToTarget: the way is found anew on each field, as the target moves

	bool m_Moving = false;
	bool m_AtField = true;
	bool m_StopOnNext = false;
	bool m_Dead = false;
	bool m_Electrecuted = false;
	ObjectWithGridPosition.Point2 m_Next;
	Vector3 m_NextPos;

	TDPath m_UserPath = null;
	STDPathData m_PathData;

	bool m_StaticMarked = false;
	ObjectWithGridPosition.Point2 m_MarkedPos;

	GridObject m_GridObj;
	TDLogic m_Logic;
	AnimatingObjectTD m_Anim;

	void Start()
	{
		InitComponents();
		m_GridObj.Start();
		UpdateStaticMark();
	}

	void InitComponents()
	{
		if (m_GridObj)
		{
			return;
		}
		m_GridObj = (GridObject)GetComponent(typeof(GridObject));
		m_Logic = (TDLogic)GetComponent(typeof(TDLogic));
		m_Anim = (AnimatingObjectTD)GetComponent(typeof(AnimatingObjectTD));
	}

	void OnDestroy()
	{
		if (!FloorGridManager.m_LevelClosing)
		{
			m_Dead = true;
			UpdateStaticMark();
		}
	}

	int GetBlockingMask()
	{
		if (m_BlockingMask == -1)
		{
			InitComponents();
			m_BlockingMask = (int)FloorGridManager.EFieldAttributesFlags.blocked | (int)FloorGridManager.EFieldAttributesFlags.static_robot | (int)FloorGridManager.EFieldAttributesFlags.static_ally;
			if (m_GridObj.m_ConflictSide != GridObject.ConflictSide.Robots)
			{
				m_BlockingMask |= (int)FloorGridManager.EFieldAttributesFlags.block_for_friendly;
			}
		}
		return m_BlockingMask;
	}

	public void AddBlockingFieldAtributte(FloorGridManager.EFieldAttributesFlags attribute)
	{
		m_BlockingMask = GetBlockingMask() | (int)attribute;
	}

	public void RemoveBlockingFieldAttribute(FloorGridManager.EFieldAttributesFlags attribute)
	{
		m_BlockingMask = GetBlockingMask() & ~(int)attribute;
	}

	public float GetCurrMovingSpeed()
	{
		return m_InitialSpeed * m_SpeedMultiplier;
	}

	public bool IsMoving()
	{
		return m_Moving;
	}

	// a standing, living unit marks its field so that others walk round it
	void UpdateStaticMark()
	{
		InitComponents();
		if (!FloorGridManager.m_Singleton)
		{
			return;
		}
		bool want = !m_Moving && !m_Dead && m_GridObj.IsInGrid();
		bool robot = m_GridObj.m_ConflictSide == GridObject.ConflictSide.Robots;
		if (m_StaticMarked && (!want || m_MarkedPos.x != m_GridObj.currPos.x || m_MarkedPos.z != m_GridObj.currPos.z))
		{
			FloorGridManager.m_Singleton.MarkStaticUnit(m_MarkedPos.x, m_MarkedPos.z, robot, -1);
			m_StaticMarked = false;
		}
		if (want && !m_StaticMarked)
		{
			m_MarkedPos = m_GridObj.currPos;
			FloorGridManager.m_Singleton.MarkStaticUnit(m_MarkedPos.x, m_MarkedPos.z, robot, 1);
			m_StaticMarked = true;
		}
	}

	// path following

	bool StartPath(FloorGridManager.GoalTest goal, int mask, bool goal_can_be_blocked)
	{
		InitComponents();
		if (m_Dead || m_Electrecuted)
		{
			return false;
		}
		m_ChaseTarget = null;
		ObjectWithGridPosition.Point2 start = (m_Moving && !m_AtField) ? m_Next : m_GridObj.currPos;
		ArrayList path = FloorGridManager.m_Singleton.FindPath(start.x, start.z, goal, mask, goal_can_be_blocked);
		if (path == null || (path.Count == 0 && !(m_Moving && !m_AtField)))
		{
			return false;
		}
		m_Path = path;
		m_PathIdx = 0;
		m_Goal = goal;
		m_PathMask = mask;
		m_GoalCanBeBlocked = goal_can_be_blocked;
		m_StopOnNext = false;
		++m_PathVersion;
		if (!m_Moving || m_AtField)
		{
			BeginStep();
		}
		return true;
	}

	void BeginStep()
	{
		m_Next = (ObjectWithGridPosition.Point2)m_Path[m_PathIdx++];
		m_NextPos = FloorGridManager.m_Singleton.GetFieldCenter(m_Next.x, m_Next.z, transform.position.y);
		m_AtField = false;
		if (!m_Moving)
		{
			m_Moving = true;
			UpdateStaticMark();
			if (m_Anim) m_Anim.StartMovingAnim();
		}
	}

	void Update()
	{
		if (!m_Moving || m_Dead || m_Electrecuted)
		{
			return;
		}

		Vector3 p = transform.position;
		float dx = m_NextPos.x - p.x;
		float dz = m_NextPos.z - p.z;
		float dist = (float)System.Math.Sqrt(dx * dx + dz * dz);
		float step = GetCurrMovingSpeed() * Time.deltaTime;
		if (step < dist)
		{
			transform.position = new Vector3(p.x + dx * step / dist, p.y, p.z + dz * step / dist);
			return;
		}

		transform.position = m_NextPos;
		m_GridObj.currPos = m_Next;
		m_AtField = true;
		int version = m_PathVersion;
		if (m_Logic) m_Logic.OnNextGridFieldReached();
		if (!m_Moving || version != m_PathVersion)
		{
			return;
		}

		if (m_ChaseTarget && !m_StopOnNext)
		{
			GridObject target = m_ChaseTarget;
			if (!StartPath(m_Goal, m_PathMask, false))
			{
				Stop(true);
				return;
			}
			m_ChaseTarget = target;
			return;
		}

		if (m_StopOnNext || m_PathIdx >= m_Path.Count)
		{
			if (!m_StopOnNext && m_UserPath != null && ContinuePathMovement())
			{
				return;
			}
			Stop(true);
			return;
		}

		ObjectWithGridPosition.Point2 next = (ObjectWithGridPosition.Point2)m_Path[m_PathIdx];
		bool lastField = m_PathIdx == m_Path.Count - 1;
		if (!FloorGridManager.m_Singleton.IsFieldPassable(next.x, next.z, m_PathMask) && !(lastField && m_GoalCanBeBlocked))
		{
			// somebody stepped in the way: look for another way to the same goal
			if (!StartPath(m_Goal, m_PathMask, m_GoalCanBeBlocked))
			{
				Stop(true);
			}
			return;
		}
		BeginStep();
	}

	void Stop(bool notify)
	{
		m_Moving = false;
		m_AtField = true;
		m_StopOnNext = false;
		m_Path = null;
		UpdateStaticMark();
		if (notify)
		{
			if (m_Anim) m_Anim.StartIdleAnim();
			if (m_Logic) m_Logic.OnMovementStopped();
		}
	}

	public void StopMovementOnNextField()
	{
		if (m_Moving)
		{
			m_StopOnNext = true;
		}
	}

	public bool MoveTo(int x, int z, bool goal_can_be_blocked, bool avoid_standing_units)
	{
		int mask = GetBlockingMask();
		if (!avoid_standing_units)
		{
			mask &= ~((int)FloorGridManager.EFieldAttributesFlags.static_robot | (int)FloorGridManager.EFieldAttributesFlags.static_ally);
		}
		return StartPath(delegate(int gx, int gz) { return gx == x && gz == z; }, mask, goal_can_be_blocked);
	}

	public bool MoveToTarget(GridObject target, float range)
	{
		if (!target)
		{
			return false;
		}
		float r = (range + ShootingObject.GetRangeTolerance()) / FloorGridManager.m_Singleton.m_FieldSize;
		if (!StartPath(delegate(int gx, int gz) { ObjectWithGridPosition.Point2 t = target.currPos; return (gx - t.x) * (gx - t.x) + (gz - t.z) * (gz - t.z) <= r * r; }, GetBlockingMask(), false))
		{
			return false;
		}
		m_ChaseTarget = target;
		return true;
	}

	public void RunFrom(int x, int z)
	{
		InitComponents();
		ObjectWithGridPosition.Point2 c = m_GridObj.currPos;
		double far = System.Math.Sqrt((c.x - x) * (c.x - x) + (c.z - z) * (c.z - z)) + 3;
		StartPath(delegate(int gx, int gz) { return (gx - x) * (gx - x) + (gz - z) * (gz - z) >= far * far; }, GetBlockingMask(), false);
	}

	public bool StartMovingOnClosestCrystalPath()
	{
		InitComponents();
		FloorGridManager grid = FloorGridManager.m_Singleton;
		float best = grid.GetFieldsDistanceFromCrystal(m_GridObj.currPos.x, m_GridObj.currPos.z);
		int bx = -1;
		int bz = -1;
		// walk the whole reachable area once, remembering its field closest to a crystal
		grid.FindPath(m_GridObj.currPos.x, m_GridObj.currPos.z, delegate(int gx, int gz)
		{
			float d = grid.GetFieldsDistanceFromCrystal(gx, gz);
			if (d < best)
			{
				best = d;
				bx = gx;
				bz = gz;
			}
			return false;
		}, GetBlockingMask(), false);
		if (bx == -1)
		{
			return false;
		}
		return MoveTo(bx, bz, false, true);
	}

	// user path (TDPath from the spawner)

	public void SetUserPathToMoveOn(TDPath path)
	{
		m_UserPath = path;
		m_PathData.next_node_idx = 0;
	}

	public bool HasUserPathToMoveOn()
	{
		return m_UserPath != null;
	}

	public bool ContinuePathMovement()
	{
		if (m_UserPath == null)
		{
			return false;
		}
		InitComponents();
		Transform[] nodes = m_UserPath.GetNodes();
		while (m_PathData.next_node_idx < nodes.Length)
		{
			ObjectWithGridPosition.Point2 node = FloorGridManager.m_Singleton.GetPointsGridPos(nodes[m_PathData.next_node_idx].position);
			if (node.x != m_GridObj.currPos.x || node.z != m_GridObj.currPos.z)
			{
				return MoveTo(node.x, node.z, true, true);
			}
			m_PathData.next_node_idx++;
		}
		m_UserPath = null;
		return StartMovingOnClosestCrystalPath();
	}

	// state changes

	public void Die()
	{
		m_Dead = true;
		Stop(false);
	}

	public void Resurrect()
	{
		m_Dead = false;
		UpdateStaticMark();
	}

	public void Electrecute()
	{
		m_Electrecuted = true;
		if (m_Moving)
		{
			Stop(false);
			if (m_Logic) m_Logic.OnMovementStopped();
		}
	}

	public void ElectrecuteRecover()
	{
		m_Electrecuted = false;
	}

	public void OnUpgrade(Transform copy)
	{
		MovableObject copyMovable = (MovableObject)copy.GetComponent(typeof(MovableObject));
		copyMovable.m_UserPath = m_UserPath;
		copyMovable.m_PathData = m_PathData;
		// the copy goes on with the same steps, and keeps the state that stops it
		copyMovable.m_Path = m_Path;
		copyMovable.m_PathIdx = m_PathIdx;
		copyMovable.m_Goal = m_Goal;
		copyMovable.m_GoalCanBeBlocked = m_GoalCanBeBlocked;
		copyMovable.m_PathMask = m_PathMask;
		copyMovable.m_ChaseTarget = m_ChaseTarget;
		copyMovable.m_Moving = m_Moving;
		copyMovable.m_AtField = m_AtField;
		copyMovable.m_StopOnNext = m_StopOnNext;
		copyMovable.m_Next = m_Next;
		copyMovable.m_NextPos = m_NextPos;
		copyMovable.m_Dead = m_Dead;
		copyMovable.m_Electrecuted = m_Electrecuted;
	}
}
