using UnityEngine;
using System.Collections;

public class GameSoundManager : MonoBehaviour
{
	public enum ESoundChanles
	{
		Music,
		Effect,
	}

	static GameSoundManager m_Singleton = null;

	ArrayList m_OneShotSources = new ArrayList();

	public static GameSoundManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject obj = new GameObject("GameSoundManager");
			m_Singleton = (GameSoundManager)obj.AddComponent(typeof(GameSoundManager));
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

	void Update()
	{
		for (int i = m_OneShotSources.Count - 1; i >= 0; --i)
		{
			AudioSource source = (AudioSource)m_OneShotSources[i];
			if (!source.isPlaying)
			{
				m_OneShotSources.RemoveAt(i);
				Destroy(source);
			}
		}
	}

	public bool IsSoundOn()
	{
		return PlayerPrefs.GetInt("SoundOn", 1) == 1;
	}

	public void SetSoundsOnOffAndSave(bool on)
	{
		PlayerPrefs.SetInt("SoundOn", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	AudioSource CreateSource(AudioClip clip, int priority, bool loop)
	{
		AudioSource source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		source.clip = clip;
		source.priority = priority;
		source.loop = loop;
		source.Play();
		return source;
	}

	public void PlaySound2DOnce(AudioClip clip, int priority, bool flag = true)
	{
		if (clip == null || !IsSoundOn())
		{
			return;
		}

		m_OneShotSources.Add(CreateSource(clip, priority, false));
	}

	public AudioSource PlaySound2DLooped(AudioClip clip, int priority)
	{
		if (clip == null || !IsSoundOn())
		{
			return null;
		}

		return CreateSource(clip, priority, true);
	}

	public void StopSound2DLooped(AudioSource source)
	{
		if (source == null)
		{
			return;
		}

		source.Stop();
		Destroy(source);
	}
}
