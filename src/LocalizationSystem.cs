using UnityEngine;
using System.Collections;

public class LocalizationSystem : MonoBehaviour
{
	public static LocalizationSystem m_Singleton = null;

	public string m_StringsFileName = "strings";

	Hashtable m_Strings = new Hashtable();

	void Awake()
	{
		if (m_Singleton != null && m_Singleton != this)
		{
			Destroy(gameObject);
			return;
		}

		m_Singleton = this;
		DontDestroyOnLoad(this);

		TextAsset file = (TextAsset)Resources.Load(m_StringsFileName);
		if (file == null)
		{
			Debug.LogError("No strings file " + m_StringsFileName);
			return;
		}

		foreach (string line in file.text.Split('\n'))
		{
			int sep = line.IndexOf('=');
			if (sep > 0)
			{
				m_Strings[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	public string GetLocalizedString(string id)
	{
		return (string)m_Strings[id];
	}

	// English writes the digits as they are
	public string GetLocalizedNumber(string number)
	{
		return number;
	}
}
