using UnityEngine;

public class EffectAnim : MonoBehaviour
{
	public float m_Duration = 1.0f;

	Transform m_Location;

	public void Initialize(Transform location)
	{
		m_Location = location;
	}

	void Update()
	{
		if (m_Location)
		{
			transform.position = m_Location.position;
		}

		m_Duration -= Time.deltaTime;
		if (m_Duration < 0)
		{
			Destroy(gameObject);
		}
	}
}
