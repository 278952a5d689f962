using UnityEngine;
using System.Collections;

public class LivingObject : MonoBehaviour
{
	public enum EDamageType
	{
		normal,
		explosion,
		electric
	}

	public float m_StartLife = 100.0f;
	public float m_LifeRegenerationPerSec = 0.0f;
	public int m_UpgradeLevel = 0;
	public Healthbar m_Healthbar = null;

	float m_Life = 0.0f;
	bool m_Started = false;
	bool m_DeathReported = false;
	bool m_Electrecuted = false;
	ArrayList m_LifeListners = new ArrayList();

	public float Life
	{
		get { return m_Started ? m_Life : GetMaxLife(); }
	}

	public void Start()
	{
		if (m_Started)
		{
			return;
		}
		m_Started = true;
		m_Life = GetMaxLife();
		GetHealthbar();
	}

	void Update()
	{
		if (m_LifeRegenerationPerSec > 0 && m_Started && !m_DeathReported && !m_Electrecuted && m_Life < GetMaxLife())
		{
			m_Life += m_LifeRegenerationPerSec * Time.deltaTime;
			if (m_Life > GetMaxLife()) m_Life = GetMaxLife();
			UpdateHealthbar();
		}
	}

	public float GetMaxLife()
	{
		return m_StartLife;
	}

	public float GetLifeLeftPercent()
	{
		return Life / GetMaxLife();
	}

	public void SetStartLife(float life)
	{
		float fraction = GetLifeLeftPercent();
		m_StartLife = life;
		if (m_Started) m_Life = fraction * life;
		UpdateHealthbar();
	}

	public void AddLifeChangeListner(ILifeChangeListner listner)
	{
		if (!m_LifeListners.Contains(listner))
		{
			m_LifeListners.Add(listner);
		}
	}

	public void Damage(float damage, GridObject agressor, LivingObject.EDamageType type, Vector3 hit_point, Vector3 hit_dir)
	{
		Start();
		if (m_DeathReported)
		{
			return;
		}

		m_Life -= damage;
		if (m_Life > GetMaxLife()) m_Life = GetMaxLife();
		if (m_Life < 0) m_Life = 0;
		UpdateHealthbar();

		TDLogic logic = GetLogic();
		if (logic && damage > 0)
		{
			logic.OnDamageTaken(damage, agressor);
		}

		ArrayList listners = (ArrayList)m_LifeListners.Clone();
		for (int i = 0; i < listners.Count; ++i)
		{
			((ILifeChangeListner)listners[i]).OnDamageTaken(damage, agressor, type, hit_point, hit_dir);
		}

		if (m_Life <= 0 && !m_DeathReported)
		{
			m_DeathReported = true;
			for (int i = 0; i < listners.Count; ++i)
			{
				((ILifeChangeListner)listners[i]).OnDie();
			}
		}
	}

	public TDLogic GetLogic()
	{
		return (TDLogic)GetComponent(typeof(TDLogic));
	}

	public GridObject GetGridObj()
	{
		return (GridObject)GetComponent(typeof(GridObject));
	}

	public Healthbar GetHealthbar()
	{
		if (!m_Healthbar)
		{
			GameObject bar = new GameObject("Healthbar");
			bar.transform.parent = transform;
			m_Healthbar = (Healthbar)bar.AddComponent(typeof(Healthbar));
		}
		return m_Healthbar;
	}

	void UpdateHealthbar()
	{
		if (m_Healthbar)
		{
			m_Healthbar.SetLifeFraction(GetLifeLeftPercent());
		}
	}

	public void Electrecute()
	{
		m_Electrecuted = true;
	}

	public void ElectrecuteRecover()
	{
		m_Electrecuted = false;
	}

	public void Resurrect()
	{
		m_Life = GetMaxLife();
		m_DeathReported = false;
		UpdateHealthbar();
	}

	public void OnUpgrade(Transform copy)
	{
		LivingObject copyLiving = (LivingObject)copy.GetComponent(typeof(LivingObject));
		copyLiving.m_Started = true;
		copyLiving.m_Life = GetLifeLeftPercent() * copyLiving.GetMaxLife();
		copyLiving.m_DeathReported = m_DeathReported;
		copyLiving.m_Electrecuted = m_Electrecuted;
		copyLiving.GetHealthbar();
	}
}
