using UnityEngine;

public class TimeManagerTD : MonoBehaviour
{
	static TimeManagerTD m_Singleton = null;

	float m_LastRealTime;
	float m_RealTimeDelta;

	public static TimeManagerTD GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("TimeManagerTD");
			m_Singleton = (TimeManagerTD)obj.AddComponent(typeof(TimeManagerTD));
		}

		return m_Singleton;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		m_LastRealTime = Time.realtimeSinceStartup;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	void Update()
	{
		m_RealTimeDelta = Time.realtimeSinceStartup - m_LastRealTime;
		m_LastRealTime = Time.realtimeSinceStartup;
	}

	public void OnLevelStart()
	{
		ResumeGame();
	}

	public void PauseGame()
	{
		Time.timeScale = 0.0f;
	}

	public void ResumeGame()
	{
		Time.timeScale = 1.0f;
	}

	// the frame's time that runs on while the game is paused
	public float GetRealTimeDelta()
	{
		return m_RealTimeDelta;
	}
}
