/*
 * Keeps one music player alive across scene loads. Awake copies the saved MUSIC preference into
 * global.MUSIC. LateUpdate starts the looping clip while music is enabled and requested, and
 * starts a fade once it is no longer requested. audioFaded lets only one fade start until playback
 * restarts.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class soundtrack : MonoBehaviour
{
	private float musicVol;

	public AudioClip sound1;

	private bool sound1playing;

	private float sound1Timer;

	private bool audioFaded;

	public soundtrack()
	{
		musicVol = 0.75f;
	}

	public virtual void Awake()
	{
		audio.volume = musicVol;
		audioFaded = false;
		// Without this, loading a scene would destroy the player and cut the music.
		UnityEngine.Object.DontDestroyOnLoad(this);
		if (PlayerPrefs.HasKey("MUSIC"))
		{
			int music = PlayerPrefs.GetInt("MUSIC");
			// Stored values other than 0 or 1 leave global.MUSIC as it was.
			if (music == 0)
			{
				global.MUSIC = false;
			}
			else if (music == 1)
			{
				global.MUSIC = true;
			}
		}
	}

	public virtual void LateUpdate()
	{
		if (global.MUSIC)
		{
			if (!audio.isPlaying && global.PLAYMUSIC)
			{
				audio.volume = musicVol;
				audioFaded = false;
				audio.loop = true;
				audio.clip = sound1;
				// A WINNER below 4 starts 30.8 s into the clip; any other value starts it from the
				// beginning.
				if (global.WINNER < 4)
				{
					audio.time = 30.8f;
				}
				else
				{
					audio.time = 0;
				}
				audio.Play();
				sound1playing = true;
				sound1Timer = Time.time;
			}
			else if (!audioFaded && !global.PLAYMUSIC)
			{
				StartCoroutine_Auto(FadeAudio());
			}
		}
		else
		{
			audio.Stop();
		}
	}

	public virtual IEnumerator FadeAudio()
	{
		audioFaded = true;
		float volume = musicVol;
		// Steps down 0.01 per wait of at least 0.01 s, so from 0.75 it takes about 75 steps.
		while (volume > 0)
		{
			audio.volume = volume;
			yield return new WaitForSeconds(0.01f);
			volume -= 0.01f;
		}
		audio.Stop();
		sound1playing = false;
	}

	public virtual void Main()
	{
	}
}
