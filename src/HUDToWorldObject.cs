using UnityEngine;

public class HUDToWorldObject : MonoBehaviour
{
	public Transform m_DisplayForObject;
	public float m_HeightAbove = 1.0f;

	void Update()
	{
		if (m_DisplayForObject)
		{
			Vector3 p = m_DisplayForObject.position;
			transform.position = new Vector3(p.x, p.y + m_HeightAbove, p.z);
		}
	}
}
