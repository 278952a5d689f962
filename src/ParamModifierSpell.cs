using UnityEngine;

[System.Serializable]
public class ParamModifierSpell
{
	public int m_TypeModifierId = 0;
	public float m_Duration = 5.0f;
	public float m_DamageMultiplier = 1.0f;
	public float m_SpeedMultiplier = 1.0f;
	public Transform m_VisualizationPrefab = null;

	TDLogic m_Logic = null;
	float m_TimeLeft = 0.0f;
	Transform m_Visualization = null;

	// a fresh spell with these values, to give to one unit
	public ParamModifierSpell Copy()
	{
		ParamModifierSpell copy = (ParamModifierSpell)MemberwiseClone();
		copy.m_Logic = null;
		copy.m_Visualization = null;
		return copy;
	}

	void Apply(TDLogic logic, bool on)
	{
		ShootingObject shoot = (ShootingObject)logic.GetComponent(typeof(ShootingObject));
		if (shoot)
		{
			if (on) shoot.GetDamage().m_Multiplier *= m_DamageMultiplier;
			else shoot.GetDamage().m_Multiplier /= m_DamageMultiplier;
		}
		MovableObject movable = (MovableObject)logic.GetComponent(typeof(MovableObject));
		if (movable)
		{
			if (on) movable.m_SpeedMultiplier *= m_SpeedMultiplier;
			else movable.m_SpeedMultiplier /= m_SpeedMultiplier;
		}
	}

	public void StartWorking(TDLogic logic)
	{
		m_Logic = logic;
		m_TimeLeft = m_Duration;
		Apply(logic, true);
	}

	// true when it has run out
	public bool UpdateModifier(float delta_time)
	{
		m_TimeLeft -= delta_time;
		return m_TimeLeft <= 0;
	}

	public void StopWorking()
	{
		if (m_Logic)
		{
			Apply(m_Logic, false);
		}
		OnObjectDestroyed();
	}

	public void OnUpgrade(TDLogic new_logic)
	{
		OnObjectDestroyed();
		m_Logic = new_logic;
		Apply(new_logic, true);
	}

	public bool HasVisualization()
	{
		return m_Visualization != null;
	}

	public void TurnOnVisualization()
	{
		if (m_Visualization == null && m_VisualizationPrefab && m_Logic)
		{
			m_Visualization = (Transform)Object.Instantiate(m_VisualizationPrefab, m_Logic.transform.position, Quaternion.identity);
			m_Visualization.parent = m_Logic.transform;
		}
	}

	public void OnObjectDestroyed()
	{
		if (m_Visualization != null)
		{
			Object.Destroy(m_Visualization.gameObject);
			m_Visualization = null;
		}
	}
}
