using UnityEngine;

public class ScalableExplosion : MonoBehaviour
{
	public float m_Radius = 1.0f;

	public void Initialize(float radius)
	{
		m_Radius = radius;
		transform.localScale = new Vector3(radius, radius, radius);
	}
}
