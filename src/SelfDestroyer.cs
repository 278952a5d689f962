using UnityEngine;

public class SelfDestroyer : MonoBehaviour
{
	public float m_TimeToLive = 1.0f;

	void Update()
	{
		m_TimeToLive -= Time.deltaTime;
		if (m_TimeToLive < 0)
		{
			Destroy(gameObject);
		}
	}
}
