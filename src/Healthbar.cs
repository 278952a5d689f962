using UnityEngine;

public class Healthbar : MonoBehaviour
{
	float m_LifeFraction = 1.0f;

	public void SetLifeFraction(float fraction)
	{
		m_LifeFraction = fraction;
		if (renderer)
		{
			renderer.enabled = fraction < 1.0f;
		}
	}

	public float GetLifeFraction()
	{
		return m_LifeFraction;
	}
}
