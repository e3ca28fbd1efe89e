/*
 * Shows frames per second in its GUIText, averaged over one-second windows while a gameplay level
 * has no menu open.
 */
using System;
using UnityEngine;

[Serializable]
public class fpsguitext : MonoBehaviour
{
	float updateInterval = 1f;
	float accum;
	int frames;
	float timeleft;

	public void Start()
	{
		if (!this.guiText && Application.loadedLevel<global.LEVELSTART+1)
		{
			print("FramesPerSecond needs a GUIText component!");
			this.enabled = false;
			return;
		}
		timeleft = updateInterval;
		this.guiText.text = string.Empty;
	}

	public void Update()
	{
		if (Application.loadedLevel > global.LEVELSTART && settingsGUI.menuLevel==0)
		{
			timeleft -= Time.deltaTime;
			// With timeScale 1 and 0.02-second frames, each frame adds 50, so the shown average is
			// 50.00.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
			if (timeleft <= 0.0)
			{
				float fps = accum/frames;
				this.guiText.text = ""+fps.ToString("f2");
				timeleft = updateInterval;
				accum = 0;
				frames = 0;
			}
		}
		else
		{
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
