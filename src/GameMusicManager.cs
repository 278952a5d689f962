using UnityEngine;

public class GameMusicManager : MonoBehaviour
{
	static GameMusicManager m_Singleton = null;

	AudioSource m_MusicSource;

	public static GameMusicManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("GameMusicManager");
			m_Singleton = (GameMusicManager)obj.AddComponent(typeof(GameMusicManager));
		}

		return m_Singleton;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);

		m_MusicSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		m_MusicSource.clip = (AudioClip)Resources.Load("menu_music");
		m_MusicSource.loop = true;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
		}
	}

	public bool IsMusicOn()
	{
		return PlayerPrefs.GetInt("MusicOn", 1) == 1;
	}

	public void StartMenuMusic()
	{
		if (IsMusicOn() && !m_MusicSource.isPlaying)
		{
			m_MusicSource.Play();
		}
	}

	public void SetMusicOnOffAndSave(bool on)
	{
		PlayerPrefs.SetInt("MusicOn", on ? 1 : 0);
		PlayerPrefs.Save();

		if (on)
		{
			StartMenuMusic();
		}
		else
		{
			m_MusicSource.Stop();
		}
	}
}
