using UnityEngine;

public class HerePointer : MonoBehaviour
{
	public float m_HeightAboveTarget = 1.0f;
	public float m_AdditionalHeightChange = 0.0f;

	Transform m_Target;

	public void PointAt(Transform target, bool is_ui_object)
	{
		m_Target = target;
		FollowTarget();
	}

	void Update()
	{
		if (m_Target != null)
		{
			FollowTarget();
		}
	}

	void FollowTarget()
	{
		transform.position = m_Target.position + new Vector3(0.0f, m_HeightAboveTarget + m_AdditionalHeightChange, 0.0f);
	}
}
