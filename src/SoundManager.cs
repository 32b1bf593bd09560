using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds by name, one AudioSource per sound on a child object named after it. Clips load from
/// Resources/Sounds.
/// </summary>
[AddComponentMenu("Utils/Management/SoundManager")]
public class SoundManager : MonoBehaviour
{
	private static SoundManager mInstance;
	Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	/// <summary>
	/// Finds _SoundManager by name, or creates it on a new object.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject SM = GameObject.Find("_SoundManager");
				if (SM == null)
				{
					SM = new GameObject("_SoundManager");
					SM.AddComponent<SoundManager>();
				}
				mInstance = SM.GetComponent<SoundManager>();
			}
			return mInstance;
		}
	}

	AudioSource Source(string name)
	{
		if (!sources.ContainsKey(name))
		{
			GameObject sound = new GameObject(name);
			sound.transform.parent = transform;
			sources[name] = sound.AddComponent<AudioSource>();
			sources[name].clip = ObjectManager.LoadResource("Sounds/", name) as AudioClip;
		}
		return sources[name];
	}

	public void Play(string name, bool loop)
	{
		PlayWithVolume(name, 1f, loop);
	}

	public void PlayWithVolume(string name, float volume, bool loop)
	{
		AudioSource source = Source(name);
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}

	/// <summary>
	/// Each call moves the volume one step, kept within 0 and 1.
	/// </summary>
	public void FadeIn(string name, float step)
	{
		Source(name).volume = Mathf.Clamp01(Source(name).volume + step);
	}

	public void FadeOut(string name, float step)
	{
		FadeIn(name, -step);
	}

	public void Stop(string name)
	{
		Source(name).Stop();
	}

	public void ClearAllSources()
	{
		foreach (AudioSource source in sources.Values)
		{
			source.Stop();
			Destroy(source.gameObject);
		}
		sources.Clear();
	}
}
