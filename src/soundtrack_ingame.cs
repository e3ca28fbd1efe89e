/*
 * Plays four clips as overlapping one-shots, started only when a shared trigger window opens.
 * sound1 always plays, sound2 plays while global.KEY is not 4, sound3 plays after any kill, and
 * sound4 plays with under 30 s of the round left. Each clip keeps a playing flag and a start time,
 * so it cannot restart before its length has passed. global.GAMEOVERMAN starts one fade that
 * silences the source.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class soundtrack_ingame : MonoBehaviour
{
	public AudioClip sound1;

	private bool sound1playing;

	private float sound1Timer;

	public AudioClip sound2;

	private bool sound2playing;

	private float sound2Timer;

	public AudioClip sound3;

	private bool sound3playing;

	private float sound3Timer;

	public AudioClip sound4;

	private bool sound4playing;

	private float sound4Timer;

	public bool triggerWindow;

	private bool audioFaded;

	public float triggerDelay;

	private float triggerDelayTimer;

	public soundtrack_ingame()
	{
		triggerDelay = 28.444f;
	}

	public virtual void Awake()
	{
		// The first window opens about 28.444 s after Awake.
		triggerDelayTimer = Time.time;
		audio.volume = 0.25f;
		audioFaded = false;
	}

	public virtual void LateUpdate()
	{
		// Open on the first frame 28.444 s after the timer, however late that frame comes; opening
		// resets the timer, so it lasts one frame per period.
		if (triggerDelay + triggerDelayTimer >= Time.time)
		{
			triggerWindow = false;
		}
		else
		{
			triggerWindow = true;
			triggerDelayTimer = Time.time;
		}
		if (triggerWindow && !sound1playing)
		{
			audio.PlayOneShot(sound1);
			sound1playing = true;
			sound1Timer = Time.time;
		}
		else if (!(sound1Timer + sound1.length >= Time.time))
		{
			sound1playing = false;
		}
		if (global.KEY != 4 && triggerWindow && !sound2playing)
		{
			audio.PlayOneShot(sound2);
			sound2playing = true;
			sound2Timer = Time.time;
		}
		else if (!(sound2Timer + sound2.length >= Time.time))
		{
			sound2playing = false;
		}
		if (global.KILLCOUNT > 0 && triggerWindow && !sound3playing)
		{
			audio.PlayOneShot(sound3);
			sound3playing = true;
			sound3Timer = Time.time;
		}
		else if (!(sound3Timer + sound3.length >= Time.time))
		{
			sound3playing = false;
		}
		// Remaining time is ROUNDLENGTH + ROUNDTIMER - now, made an int before the check, e.g. 120
		// + 10 - 101.5 = 28.5 gives 28, which is under 30.
		if (UnityBuiltins.parseInt(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time) < 30 && triggerWindow && !sound4playing)
		{
			audio.PlayOneShot(sound4);
			sound4playing = true;
			sound4Timer = Time.time;
		}
		else if (!(sound4Timer + sound4.length >= Time.time))
		{
			sound4playing = false;
		}
		if (global.GAMEOVERMAN && !audioFaded)
		{
			StartCoroutine_Auto(FadeAudio());
		}
	}

	public virtual IEnumerator FadeAudio()
	{
		audioFaded = true;
		float volume = 0.25f;
		// 0.01 per 0.1 s wait, so from 0.25 it takes about 25 steps, roughly 2.5 s.
		while (volume > 0)
		{
			print(RuntimeServices.op_Addition(string.Empty, audio.volume));
			audio.volume = volume;
			yield return new WaitForSeconds(0.1f);
			volume -= 0.01f;
		}
		audio.Stop();
	}

	public virtual void Main()
	{
	}
}
