using UnityEngine;

public class TDLightening : MonoBehaviour
{
	public Vector3 m_EndPosition;
	public float m_Speed = 40.0f;

	bool m_Arrived = true;

	public void Initialize()
	{
		m_Arrived = false;
	}

	void Update()
	{
		if (m_Arrived)
		{
			return;
		}

		Vector3 p = transform.position;
		float dx = m_EndPosition.x - p.x;
		float dy = m_EndPosition.y - p.y;
		float dz = m_EndPosition.z - p.z;
		float dist = (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
		float step = m_Speed * Time.deltaTime;
		if (step >= dist)
		{
			transform.position = m_EndPosition;
			m_Arrived = true;
			return;
		}
		transform.position = new Vector3(p.x + dx * step / dist, p.y + dy * step / dist, p.z + dz * step / dist);
	}

	public bool HasArrived()
	{
		return m_Arrived;
	}
}
