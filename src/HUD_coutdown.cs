using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class HUD_coutdown : MonoBehaviour { // this is the class that deals with the countdown texture

	private bool flash;
	private float flashSpeed;
	private float flashSpeedTimer;

	public AudioClip alarmSound;
	private bool alarmPlayed;

	public HUD_coutdown() {
		// Seconds between flash colour toggles in the final countdown window.
		flashSpeed = 0.25f;
	}

	public virtual void Awake() {
		// start flash timer
		flashSpeedTimer = Time.time;
	}
	public virtual void LateUpdate() {
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {
			guiText.enabled = true;

			float remainingTime;
			// Clients show the countdown sent by the server; the server and single player work it
			// out from the round start time.
			if (Network.peerType == NetworkPeerType.Client) {
				remainingTime = global.SERVERCOUNTDOWN;
			} else {
				remainingTime = global.ROUNDLENGTH + global.ROUNDTIMER - Time.time;
			}

			int seconds = (int)Math.Truncate(remainingTime);

			// tens is the tens digit of the seconds, e.g. 125 s gives 120-125 = -5, /10 = 0; 75 s
			// gives 60-75 = -15, /10 = -1, negated to 1.
			int tens = ((seconds / 60 * 60 - seconds) / 10);
			tens = tens - (tens * 2);
			// units is the units digit: for 75 s, 60-75+10 = -5, negated to 5, so the text reads
			// 1:15.
			int units = (seconds / 60 * 60 - seconds + (tens * 10));
			units = units - (units * 2);

			// Under 25 seconds the text stays red; from 25 to 29 it flashes and the alarm plays
			// once.
			if (seconds < 25) {
				guiText.material.color = Color.red;
			} else if (seconds < 30) {
				if (alarmPlayed == false) {
					// The flag is never cleared here, so the alarm plays only once for this
					// component's lifetime.
					alarmPlayed = !alarmPlayed;
					audio.PlayOneShot(alarmSound);
				}
				if (flash) {
					guiText.material.color = Color.red;
				} else if (!flash) {
					guiText.material.color = Color.white;
				}

				if (!(flashSpeed + flashSpeedTimer >= Time.time)) {
					flash = !flash;
					flashSpeedTimer = Time.time;
				}
			} else {
				guiText.material.color = Color.white;
			}
			// At zero or negative time the digits would be wrong, so a fixed 0:00 is shown.
			if (seconds > 0) {
				guiText.text = Convert.ToString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(String.Empty, seconds / 60), ":"), tens), String.Empty), units));
			} else {
				guiText.text = "0:00";
			}
		} else {
			guiText.enabled = false;
		}
	}
}
