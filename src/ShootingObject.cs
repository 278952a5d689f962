using UnityEngine;
using System.Collections;

public class ShootingObject : MonoBehaviour
{
	public GridObject.ConflictSide m_ShootAtConflictSide = GridObject.ConflictSide.Animals;
	public float m_Range = 1.5f;
	public float m_ShootInterval = 1.0f;
	public float m_InitialDamage = 10.0f;		// negative: heals
	public int m_NumBulletBounces = 0;
	public int m_CurrentIgnoredTargetsMask = 0;	// GridObject.ESpecialAttributes of targets to skip
	public bool m_IgnoreFightingEnemies = false;
	public float m_ElectrecuteTime = 0.0f;		// > 0: a hit electrecutes the target that long

	LivingObject m_Target = null;
	bool m_HasTarget = false;
	GridObject m_TargetGridObj = null;
	float m_TimeSinceShot = 1000.0f;
	bool m_Dead = false;
	bool m_Electrecuted = false;
	DamageParam m_Damage = new DamageParam();

	GridObject m_GridObj;
	TDLogic m_Logic;
	MovableObject m_MovableObj;
	AnimatingObjectTD m_Anim;

	void Awake()
	{
		InitComponents();
	}

	void Start()
	{
		InitComponents();
	}

	// scene builders may add the other components after this one
	void InitComponents()
	{
		if (m_GridObj)
		{
			return;
		}
		m_GridObj = (GridObject)GetComponent(typeof(GridObject));
		m_Logic = (TDLogic)GetComponent(typeof(TDLogic));
		m_MovableObj = (MovableObject)GetComponent(typeof(MovableObject));
		m_Anim = (AnimatingObjectTD)GetComponent(typeof(AnimatingObjectTD));
	}

	public static float GetRangeTolerance()
	{
		return 0.25f;
	}

	public DamageParam GetDamage()
	{
		m_Damage.m_BaseVal = m_InitialDamage;
		return m_Damage;
	}

	public void ShootAt(LivingObject target)
	{
		InitComponents();
		m_HasTarget = target != null;
		m_Target = target;
		m_TargetGridObj = target ? target.GetGridObj() : null;
		if (m_Anim) m_Anim.SetFighting(m_Target != null);
	}

	public LivingObject GetShootTargetLiving()
	{
		return m_Target;
	}

	public GridObject GetShootTargetGridObj()
	{
		return m_TargetGridObj;
	}

	public bool IsShooting()
	{
		return m_HasTarget && m_Target;
	}

	bool IsInRange(GridObject obj, float range)
	{
		InitComponents();
		float r = (range + GetRangeTolerance()) / FloorGridManager.m_Singleton.m_FieldSize;
		return m_GridObj.GetGridDistSq(obj) <= r * r;
	}

	public bool IsObjectInRange(GridObject obj)
	{
		return obj && IsInRange(obj, m_Range);
	}

	public bool IsTargetInRange()
	{
		return m_TargetGridObj && IsInRange(m_TargetGridObj, m_Range);
	}

	public bool CanShootAt(GridObject obj)
	{
		if (!obj || obj == m_GridObj || !obj.IsInGrid() || obj.IsDead() || obj.m_ConflictSide != m_ShootAtConflictSide)
		{
			return false;
		}
		if ((obj.m_SpecialAttributes & m_CurrentIgnoredTargetsMask) != 0)
		{
			return false;
		}
		if (m_IgnoreFightingEnemies)
		{
			ShootingObject other = (ShootingObject)obj.GetComponent(typeof(ShootingObject));
			if (other && other.IsShooting()) return false;
		}
		return true;
	}

	public ArrayList FindTargetsInRange()
	{
		return FindTargetsInRadius(m_Range);
	}

	// the targets within radius, closest first
	public ArrayList FindTargetsInRadius(float radius)
	{
		InitComponents();
		ArrayList res = new ArrayList();
		ArrayList all = m_ShootAtConflictSide == GridObject.ConflictSide.Robots ? FloorGridManager.m_Singleton.GetEnemies() : FloorGridManager.m_Singleton.GetAlliedUnits();
		for (int i = 0; i < all.Count; ++i)
		{
			GridObject obj = (GridObject)all[i];
			if (!CanShootAt(obj) || !IsInRange(obj, radius)) continue;
			int pos = 0;
			while (pos < res.Count && m_GridObj.GetGridDistSq((GridObject)res[pos]) <= m_GridObj.GetGridDistSq(obj)) ++pos;
			res.Insert(pos, obj);
		}
		return res;
	}

	void Update()
	{
		m_TimeSinceShot += Time.deltaTime;
		if (m_Dead || m_Electrecuted || !m_HasTarget)
		{
			return;
		}

		if (!m_Target || !m_TargetGridObj || !m_TargetGridObj.IsInGrid() || m_TargetGridObj.IsDead())
		{
			ShootAt(null);
			if (m_Logic) m_Logic.OnShootTargetDestroyed();
			return;
		}

		if (!IsTargetInRange())
		{
			if (m_Logic) m_Logic.OnShootTargetOutOfRange();
			return;
		}

		if (m_MovableObj && m_MovableObj.IsMoving())
		{
			return;
		}

		if (m_TimeSinceShot >= m_ShootInterval && !(m_Anim && m_Anim.IsPlayingShootAnim()))
		{
			m_TimeSinceShot = 0;
			if (m_Anim) m_Anim.PlayShootAnimWithCallback();
			else OnShootAnimCallback();
		}
	}

	public void OnShootAnimCallback()
	{
		if (m_Dead || !m_Target || !m_TargetGridObj)
		{
			return;
		}

		GridObject hit = m_TargetGridObj;
		ArrayList hitObjects = new ArrayList();
		for (int b = 0; b <= m_NumBulletBounces && hit; ++b)
		{
			hitObjects.Add(hit);
			HitTarget(hit);
			GridObject next = null;
			ArrayList around = FloorGridManager.m_Singleton.GetGridObjectsInRange(hit.transform.position, m_Range, m_ShootAtConflictSide, GridObjectFinder.GridObjectSearchResult.FlagLivingObjects);
			for (int i = 0; i < around.Count; ++i)
			{
				if (!hitObjects.Contains(around[i]) && CanShootAt((GridObject)around[i])) next = (GridObject)around[i];
			}
			hit = next;
		}

		if (m_Logic) m_Logic.OnShoot();
	}

	void HitTarget(GridObject target)
	{
		LivingObject living = target.GetLivingObj();
		TDLogic targetLogic = (TDLogic)target.GetComponent(typeof(TDLogic));
		float damage = GetDamage().GetCurrVal();
		if (damage < 0 && targetLogic && targetLogic.IsElectrecuted())
		{
			targetLogic.HealElectrecution();
		}
		living.Damage(damage, m_GridObj, LivingObject.EDamageType.normal, target.transform.position, Vector3.zero);
		if (m_ElectrecuteTime > 0 && targetLogic && living.Life > 0)
		{
			targetLogic.OnElectrecuted(m_ElectrecuteTime);
		}
	}

	public void AttackCrystal(LivingObject crystal)
	{
		ShootAt(null);
		if (!crystal)
		{
			return;
		}
		m_GridObj.MarkDead();
		CrystalTD crystalTD = (CrystalTD)crystal.GetComponent(typeof(CrystalTD));
		LivingObject myLiving = m_GridObj.GetLivingObj();
		crystalTD.OnDamageCrystal(myLiving.Life, m_GridObj);
	}

	public void Die()
	{
		m_Dead = true;
		ShootAt(null);
	}

	public void Resurrect()
	{
		m_Dead = false;
	}

	public void Electrecute()
	{
		m_Electrecuted = true;
		ShootAt(null);
	}

	public void ElectrecuteRecover()
	{
		m_Electrecuted = false;
	}

	public void OnUpgrade(Transform copy)
	{
		ShootingObject copyShoot = (ShootingObject)copy.GetComponent(typeof(ShootingObject));
		copyShoot.ShootAt(m_HasTarget ? m_Target : null);
		copyShoot.m_Dead = m_Dead;
		copyShoot.m_Electrecuted = m_Electrecuted;
	}
}
