using UnityEngine;

public class GridObject : ObjectWithGridPosition
{
	public enum ConflictSide
	{
		Neutral,
		Robots,
		Animals
	}

	public enum ESpecialAttributes
	{
		Wet = 1,				// electrecuted
		NeedsHealElectric = 2,	// a healer has taken its electrecution on
		Armored = 16			// skipped by shooters whose ignored targets mask has it
	}

	public FloorGridManager.EGridObjectType m_GridType = FloorGridManager.EGridObjectType.robot;
	public ConflictSide m_ConflictSide = ConflictSide.Robots;
	public int m_SpecialAttributes = 0;
	public int m_EnergyForKill = 10;

	bool m_InGrid = false;
	bool m_Removed = false;
	bool m_Dead = false;
	LivingObject m_LivingObj = null;

	public void Start()
	{
		if (m_InGrid || m_Removed)
		{
			return;
		}
		m_InGrid = true;
		m_LivingObj = (LivingObject)GetComponent(typeof(LivingObject));
		FloorGridManager.m_Singleton.AddGridObject(this);
	}

	void OnDestroy()
	{
		if (!FloorGridManager.m_LevelClosing)
		{
			RemoveFromGrid();
		}
	}

	public void RemoveFromGrid()
	{
		m_Removed = true;
		if (!m_InGrid)
		{
			return;
		}
		m_InGrid = false;
		if (FloorGridManager.m_Singleton)
		{
			FloorGridManager.m_Singleton.RemoveGridObject(this);
		}
	}

	public bool IsInGrid()
	{
		return m_InGrid;
	}

	public bool IsDead()
	{
		return m_Dead || (m_LivingObj && m_LivingObj.Life <= 0);
	}

	public LivingObject GetLivingObj()
	{
		return m_LivingObj ? m_LivingObj : (LivingObject)GetComponent(typeof(LivingObject));
	}

	public bool HasAttribute(int attribute)
	{
		return (m_SpecialAttributes & attribute) != 0;
	}

	public int GetGridDistSq(GridObject other)
	{
		int dx = currPos.x - other.currPos.x;
		int dz = currPos.z - other.currPos.z;
		return dx * dx + dz * dz;
	}

	public void Electrecute()
	{
		m_SpecialAttributes |= (int)ESpecialAttributes.Wet;
		m_SpecialAttributes &= ~(int)ESpecialAttributes.NeedsHealElectric;
	}

	public void ElectrecuteRecoverStart()
	{
		MarkElectrecutionHealedIfNeeded();
	}

	public void ElectrecuteRecover()
	{
		m_SpecialAttributes &= ~((int)ESpecialAttributes.Wet | (int)ESpecialAttributes.NeedsHealElectric);
	}

	public void MarkElectrecutionHealedIfNeeded()
	{
		if (HasAttribute((int)ESpecialAttributes.Wet))
		{
			m_SpecialAttributes |= (int)ESpecialAttributes.NeedsHealElectric;
		}
	}

	public void Die()
	{
		if (m_Dead)
		{
			return;
		}
		m_Dead = true;
		if (m_GridType == FloorGridManager.EGridObjectType.robot && TDLevelManager.m_Singleton)
		{
			TDLevelManager.m_Singleton.OnRobotKilled(this);
		}
	}

	public void MarkDead()
	{
		m_Dead = true;
	}

	public void Resurrect()
	{
		m_Dead = false;
	}

	public void OnUpgrade(Transform copy)
	{
		GridObject copyGrid = (GridObject)copy.GetComponent(typeof(GridObject));
		copyGrid.m_SpecialAttributes = m_SpecialAttributes;
		copyGrid.m_Dead = m_Dead;
	}
}
