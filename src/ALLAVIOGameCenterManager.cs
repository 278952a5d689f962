using UnityEngine;

public class ALLAVIOGameCenterManager : MonoBehaviour
{
	static ALLAVIOGameCenterManager m_Singleton = null;

	bool m_AuthenticationTried = false;

	public static ALLAVIOGameCenterManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("ALLAVIOGameCenterManager");
			m_Singleton = (ALLAVIOGameCenterManager)obj.AddComponent(typeof(ALLAVIOGameCenterManager));
		}

		return m_Singleton;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	public void OnMainMenuLoaded()
	{
		if (m_AuthenticationTried)
		{
			return;
		}

		m_AuthenticationTried = true;
		Social.localUser.Authenticate(OnAuthenticated);
	}

	void OnAuthenticated(bool success)
	{
		Debug.Log("Game Center sign-in: " + (success ? "signed in" : "failed"));
	}
}
