using UnityEngine;

public class DamageParam
{
	public float m_BaseVal = 0.0f;
	public float m_Multiplier = 1.0f;

	public float GetCurrVal()
	{
		return m_BaseVal * m_Multiplier;
	}
}
