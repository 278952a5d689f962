using UnityEngine;

public class CameraMoverOnTouch : MonoBehaviour
{
	public static CameraMoverOnTouch m_Singleton = null;

	public float m_ScriptedMoveSpeed = 10.0f;

	bool m_ScriptedMove = false;
	Vector3 m_ScriptedTarget;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		m_Singleton = null;
	}

	// glides the camera over the point, also while the game is paused
	public void MoveToScriptedPoint(Vector3 point)
	{
		m_ScriptedTarget = new Vector3(point.x, transform.position.y, point.z);
		m_ScriptedMove = true;
	}

	void Update()
	{
		if (!m_ScriptedMove)
		{
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, m_ScriptedTarget, m_ScriptedMoveSpeed * TimeManagerTD.GetPointer().GetRealTimeDelta());
		if (transform.position == m_ScriptedTarget)
		{
			m_ScriptedMove = false;
		}
	}
}
