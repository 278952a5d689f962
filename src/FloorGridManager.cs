using UnityEngine;
using System.Collections;

// The level's floor: the grid of fields, and the clickable ground under every touch (a BoxCollider on it)
public class FloorGridManager : IClickableObject
{
	public enum EFieldAttributesFlags
	{
		blocked = 1,				// an obstacle: nobody walks here
		static_robot = 2,			// a robot stands here
		static_ally = 4,			// an animal stands here
		crystal_attacked = 8,
		end = 32,					// next to a crystal: a robot here attacks it
		block_for_friendly = 64		// animals can't walk here
	}

	public enum EGridObjectType
	{
		robot,
		animal,
		crystal
	}

	public static FloorGridManager m_Singleton = null;
	public static bool m_LevelClosing = false;

	public int m_SizeX = 20;
	public int m_SizeZ = 20;
	public float m_FieldSize = 1.0f;
	public Vector3 m_Origin = new Vector3(0, 0, 0);

	int[,] m_Fields;
	int[,] m_StaticRobots;
	int[,] m_StaticAllies;
	float[,] m_CrystalDist;
	bool m_CrystalDistDirty = true;

	ArrayList m_GridObjects = new ArrayList();
	ArrayList m_StatusListners = new ArrayList();

	static readonly int[] m_DX = { 1, -1, 0, 0, 1, 1, -1, -1 };
	static readonly int[] m_DZ = { 0, 0, 1, -1, 1, -1, 1, -1 };

	void Awake()
	{
		m_Singleton = this;
		m_LevelClosing = false;
		m_Fields = new int[m_SizeX, m_SizeZ];
		m_StaticRobots = new int[m_SizeX, m_SizeZ];
		m_StaticAllies = new int[m_SizeX, m_SizeZ];
	}

	public override void OnDestroy()
	{
		m_LevelClosing = true;
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
		base.OnDestroy();
	}

	public override bool HandleMouseDown(TDClickManager.CTouch touch_info)
	{
		return true;
	}

	// a touch on the floor: a move order for the selected unit
	public override bool HandleMouseUp(TDClickManager.CTouch touch_info)
	{
		if (touch_info.last_pointer_obj == this && HUDLogic.m_Singleton)
		{
			HUDLogic.m_Singleton.GetButtonsManager().OnFloorTouched(touch_info.hit_point);
		}
		return true;
	}

	// fields

	public bool IsInGrid(int x, int z)
	{
		return x >= 0 && z >= 0 && x < m_SizeX && z < m_SizeZ;
	}

	public void ClipToGrid(ref int x, ref int z)
	{
		x = x < 0 ? 0 : (x >= m_SizeX ? m_SizeX - 1 : x);
		z = z < 0 ? 0 : (z >= m_SizeZ ? m_SizeZ - 1 : z);
	}

	public ObjectWithGridPosition.Point2 GetPointsGridPos(Vector3 pos)
	{
		int x = (int)System.Math.Floor((pos.x - m_Origin.x) / m_FieldSize);
		int z = (int)System.Math.Floor((pos.z - m_Origin.z) / m_FieldSize);
		ClipToGrid(ref x, ref z);
		return new ObjectWithGridPosition.Point2(x, z);
	}

	public Vector3 GetFieldCenter(int x, int z, float y)
	{
		return new Vector3(m_Origin.x + (x + 0.5f) * m_FieldSize, y, m_Origin.z + (z + 0.5f) * m_FieldSize);
	}

	public void AddAttributeToField(int x, int z, int attr)
	{
		if (!IsInGrid(x, z))
		{
			return;
		}
		m_Fields[x, z] |= attr;
		m_CrystalDistDirty = true;
	}

	public void AddAttributeToField(int x, int z, EFieldAttributesFlags attr)
	{
		AddAttributeToField(x, z, (int)attr);
	}

	public void RemoveAttributeFromField(int x, int z, int attr)
	{
		if (!IsInGrid(x, z))
		{
			return;
		}
		m_Fields[x, z] &= ~attr;
		m_CrystalDistDirty = true;
	}

	public int GetFieldAttributes(int x, int z)
	{
		int attr = m_Fields[x, z];
		if (m_StaticRobots[x, z] > 0) attr |= (int)EFieldAttributesFlags.static_robot;
		if (m_StaticAllies[x, z] > 0) attr |= (int)EFieldAttributesFlags.static_ally;
		return attr;
	}

	public bool DoesFieldHaveAnyAttribute(int x, int z, EFieldAttributesFlags attr)
	{
		return IsInGrid(x, z) && (GetFieldAttributes(x, z) & (int)attr) != 0;
	}

	// a standing unit marks its field (static_robot / static_ally)
	public void MarkStaticUnit(int x, int z, bool robot, int change)
	{
		if (!IsInGrid(x, z))
		{
			return;
		}
		if (robot) m_StaticRobots[x, z] += change;
		else m_StaticAllies[x, z] += change;
	}

	public bool IsFieldFree(int x, int z, int n)
	{
		for (int i = 0; i < m_GridObjects.Count; ++i)
		{
			GridObject obj = (GridObject)m_GridObjects[i];
			int dx = obj.currPos.x - x;
			int dz = obj.currPos.z - z;
			if (dx * dx + dz * dz < n && !obj.IsDead())
			{
				return false;
			}
		}
		return true;
	}

	// grid objects

	public void AddGridObject(GridObject obj)
	{
		obj.currPos = GetPointsGridPos(obj.transform.position);
		m_GridObjects.Add(obj);
		if (obj.m_GridType == EGridObjectType.crystal)
		{
			m_CrystalDistDirty = true;
		}
	}

	public void RemoveGridObject(GridObject obj)
	{
		if (!m_GridObjects.Contains(obj))
		{
			return;
		}
		m_GridObjects.Remove(obj);
		if (obj.m_GridType == EGridObjectType.crystal)
		{
			// CrystalTD's ring (end | block_for_friendly) goes with it
			for (int x = obj.currPos.x - 1; x <= obj.currPos.x + 1; ++x)
			{
				for (int z = obj.currPos.z - 1; z <= obj.currPos.z + 1; ++z)
				{
					RemoveAttributeFromField(x, z, (int)EFieldAttributesFlags.end | (int)EFieldAttributesFlags.block_for_friendly);
				}
			}
		}

		ArrayList listners = (ArrayList)m_StatusListners.Clone();
		for (int i = 0; i < listners.Count; ++i)
		{
			((IGridObjectStatusListner)listners[i]).OnGridObjectDestroyed(obj);
		}
	}

	public void AddGridObjectStatusListner(IGridObjectStatusListner listner)
	{
		if (!m_StatusListners.Contains(listner))
		{
			m_StatusListners.Add(listner);
		}
	}

	public void RemoveGridObjectStatusListner(IGridObjectStatusListner listner)
	{
		m_StatusListners.Remove(listner);
	}

	ArrayList GetObjectsOfSide(GridObject.ConflictSide side)
	{
		ArrayList res = new ArrayList();
		for (int i = 0; i < m_GridObjects.Count; ++i)
		{
			if (((GridObject)m_GridObjects[i]).m_ConflictSide == side)
			{
				res.Add(m_GridObjects[i]);
			}
		}
		return res;
	}

	public ArrayList GetEnemies()
	{
		return GetObjectsOfSide(GridObject.ConflictSide.Robots);
	}

	public ArrayList GetAlliedUnits()
	{
		return GetObjectsOfSide(GridObject.ConflictSide.Animals);
	}

	public int GetAlliedUnitsCount()
	{
		return GetAlliedUnits().Count;
	}

	public ArrayList GetCrystals()
	{
		ArrayList res = new ArrayList();
		for (int i = 0; i < m_GridObjects.Count; ++i)
		{
			if (((GridObject)m_GridObjects[i]).m_GridType == EGridObjectType.crystal)
			{
				res.Add(m_GridObjects[i]);
			}
		}
		return res;
	}

	public ArrayList GetGridObjectsInRange(Vector3 pos, float range, GridObject.ConflictSide side, GridObjectFinder.GridObjectSearchResult search_flags)
	{
		ArrayList res = new ArrayList();
		bool onlyLiving = (search_flags & GridObjectFinder.GridObjectSearchResult.FlagLivingObjects) != 0;
		for (int i = 0; i < m_GridObjects.Count; ++i)
		{
			GridObject obj = (GridObject)m_GridObjects[i];
			if (obj.m_ConflictSide != side) continue;
			if (onlyLiving && (obj.IsDead() || obj.GetLivingObj() == null)) continue;
			Vector3 c = GetFieldCenter(obj.currPos.x, obj.currPos.z, 0);
			float dx = c.x - pos.x;
			float dz = c.z - pos.z;
			if (dx * dx + dz * dz <= range * range)
			{
				res.Add(obj);
			}
		}
		return res;
	}

	// distances and paths

	public float GetFieldsDistanceFromCrystal(int x, int z)
	{
		if (m_CrystalDistDirty)
		{
			CalcCrystalDistances();
		}
		return IsInGrid(x, z) ? m_CrystalDist[x, z] : float.MaxValue;
	}

	void CalcCrystalDistances()
	{
		m_CrystalDistDirty = false;
		m_CrystalDist = new float[m_SizeX, m_SizeZ];
		ArrayList open = new ArrayList();
		for (int x = 0; x < m_SizeX; ++x)
		{
			for (int z = 0; z < m_SizeZ; ++z)
			{
				m_CrystalDist[x, z] = float.MaxValue;
			}
		}
		ArrayList crystals = GetCrystals();
		for (int i = 0; i < crystals.Count; ++i)
		{
			ObjectWithGridPosition.Point2 p = ((GridObject)crystals[i]).currPos;
			m_CrystalDist[p.x, p.z] = 0;
			open.Add(p);
		}
		for (int i = 0; i < open.Count; ++i)
		{
			ObjectWithGridPosition.Point2 p = (ObjectWithGridPosition.Point2)open[i];
			for (int d = 0; d < 8; ++d)
			{
				int nx = p.x + m_DX[d];
				int nz = p.z + m_DZ[d];
				if (!CanStep(p.x, p.z, nx, nz, (int)EFieldAttributesFlags.blocked) || m_CrystalDist[nx, nz] != float.MaxValue) continue;
				m_CrystalDist[nx, nz] = m_CrystalDist[p.x, p.z] + 1;
				open.Add(new ObjectWithGridPosition.Point2(nx, nz));
			}
		}
	}

	public bool IsFieldPassable(int x, int z, int blocking_mask)
	{
		return IsInGrid(x, z) && (GetFieldAttributes(x, z) & blocking_mask) == 0;
	}

	// diagonal steps may not cut a blocked corner
	bool CanStep(int x, int z, int nx, int nz, int blocking_mask)
	{
		if (!IsFieldPassable(nx, nz, blocking_mask)) return false;
		if (nx != x && nz != z)
		{
			return IsFieldPassable(nx, z, blocking_mask) && IsFieldPassable(x, nz, blocking_mask);
		}
		return true;
	}

	// Breadth first search over the fields free for blocking_mask, from (sx, sz) to the first field
	// that "is_goal" accepts (goal fields themselves may be blocked when goal_can_be_blocked).
	// Returns the fields to walk (without the start field), or null when no goal field is reachable.
	public delegate bool GoalTest(int x, int z);

	public ArrayList FindPath(int sx, int sz, GoalTest is_goal, int blocking_mask, bool goal_can_be_blocked)
	{
		int[,] from = new int[m_SizeX, m_SizeZ];
		for (int x = 0; x < m_SizeX; ++x)
		{
			for (int z = 0; z < m_SizeZ; ++z)
			{
				from[x, z] = -1;
			}
		}
		ArrayList open = new ArrayList();
		open.Add(new ObjectWithGridPosition.Point2(sx, sz));
		from[sx, sz] = sx * m_SizeZ + sz;
		for (int i = 0; i < open.Count; ++i)
		{
			ObjectWithGridPosition.Point2 p = (ObjectWithGridPosition.Point2)open[i];
			if (is_goal(p.x, p.z))
			{
				ArrayList path = new ArrayList();
				while (p.x != sx || p.z != sz)
				{
					path.Insert(0, p);
					int f = from[p.x, p.z];
					p = new ObjectWithGridPosition.Point2(f / m_SizeZ, f % m_SizeZ);
				}
				return path;
			}
			for (int d = 0; d < 8; ++d)
			{
				int nx = p.x + m_DX[d];
				int nz = p.z + m_DZ[d];
				if (!IsInGrid(nx, nz) || from[nx, nz] != -1) continue;
				bool passable = CanStep(p.x, p.z, nx, nz, blocking_mask);
				if (!passable && goal_can_be_blocked && is_goal(nx, nz))
				{
					passable = true;
				}
				if (!passable) continue;
				from[nx, nz] = p.x * m_SizeZ + p.z;
				open.Add(new ObjectWithGridPosition.Point2(nx, nz));
			}
		}
		return null;
	}
}
