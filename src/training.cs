/*
 * Runs the single-player tutorial on level LEVELSTART + 1 as a step machine held in the static
 * LEVEL and advanced from OnGUI. Most steps lock controls, free the cursor and show a full-screen
 * message texture over an invisible full-screen button. A click accepted after a two-second guard
 * grants the next set of controls and moves to the next step. Some steps first wait for a timer,
 * DRONES, global.KEY or TURRETDESTROYED before showing their message. Step 20 marks training
 * finished, and while LEVEL is below 9, Update keeps resetting global.ROUNDTIMER.
 */
using System;
using UnityEngine;

[Serializable]
public class training : MonoBehaviour
{
	/// <summary>
	/// Indexed by LEVEL on each message screen, so it needs entries 0 through 8.
	/// </summary>
	public Texture[] texTrainingMessages;
	/// <summary>
	/// Current tutorial step: 0–7 form the full sequence, 8 is the single briefing screen and 20
	/// means done.
	/// </summary>
	[NonSerialized]
	public static int LEVEL;
	/// <summary>
	/// Compared against 3 in step 4; this class only resets it to 0.
	/// </summary>
	[NonSerialized]
	public static int DRONES;
	/// <summary>
	/// Step 7 waits for this to become true; this class only resets it.
	/// </summary>
	[NonSerialized]
	public static bool TURRETDESTROYED;
	/// <summary>
	/// Set true in Awake and cleared once step 20 is reached.
	/// </summary>
	[NonSerialized]
	public static bool TRAININGINPROGRESS;
	/// <summary>
	/// Seconds a message screen ignores clicks, counted from accidentalClickTimer.
	/// </summary>
	float accidentalClick = 2;
	float accidentalClickTimer;
	/// <summary>
	/// Seconds of practice before steps 2, 3 and 5 show their message.
	/// </summary>
	float practiceDuration = 5;
	float practiceDurationTimer;
	public Transform dronePrefab;
	public Transform turretPrefab;
	public virtual void  Awake (){
		// The full tutorial runs only with control type 0 on platforms above 1, and it limits the
		// level to one enemy.
		if(Application.loadedLevel == global.LEVELSTART + 1 && global.SINGLEPLAYER==true && global.CONTROLTYPE==0 && global.PLATFORM>1)
		{
			LEVEL = 0;
			accidentalClickTimer = Time.time;
			TURRETDESTROYED = false;
			DRONES = 0;
			TRAININGINPROGRESS = true;
			global.NUMBEROFENEMIES=1;
		}
		else if(Application.loadedLevel == global.LEVELSTART + 1 && global.SINGLEPLAYER==true)
		{
			// Other single-player setups on this level get only the briefing screen at step 8.
			LEVEL = 8;
			accidentalClickTimer = Time.time;
			TURRETDESTROYED = false;
			DRONES = 0;
			TRAININGINPROGRESS = true;
		}
		else enabled = false;
	}
	public virtual void  Update (){
		// Keeps setting global.ROUNDTIMER to the current time until LEVEL reaches 9 or more, which
		// in practice happens only at step 20.
		if (LEVEL < 9)
		global.ROUNDTIMER = Time.time;
	}
	public virtual void  OnGUI (){
		// Steps neither draw nor advance until the player has spawned and no settings menu is
		// open.
		if(global.PLAYERSPAWNED && settingsGUI.menuLevel==0)
		{
			switch(LEVEL)
			{
			// Intro screen: every control is off, the cursor is freed and the HUD is hidden.
			case 0:
				global.CANSTRAFE=false;
				global.CANMOVEFWD=false;
				global.CANSTEER=false;
				global.CANFIRE=false;
				Screen.showCursor=true;
				Screen.lockCursor=false;
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
				global.HUD=false;

				// The click guard counts from Awake, so clicks in the first two seconds are
				// ignored; advancing restarts the guard for step 1.
				if (	GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					&& accidentalClickTimer + accidentalClick< Time.time)
				{
					accidentalClickTimer = Time.time;
					LEVEL = 1;
				}
				break;
			case 1:
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
				global.HUD=false;

				if (	GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 						
					&& accidentalClickTimer + accidentalClick< Time.time )
				{
					// Steering alone is granted, and the practice timer starts.
					Screen.showCursor=false;
					Screen.lockCursor=true;
					practiceDurationTimer = Time.time;
					LEVEL = 2;
					global.CANSTEER=true;
				}
				break;
				
			case 2:
				// Example: practice starts at t = 10, so the message appears after t = 15 and
				// accepts clicks after t = 17, because the else branch keeps moving the guard's
				// start while practice runs.
				if(practiceDurationTimer+ practiceDuration < Time.time)
				{
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;

					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						practiceDurationTimer = Time.time;
						LEVEL = 3;
						Screen.showCursor=false;
						Screen.lockCursor=true;
						global.CANSTEER=true;
						global.CANFIRE=true;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			case 3:
				if(practiceDurationTimer+ practiceDuration < Time.time)
				{
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;

					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						Screen.showCursor=false;
						Screen.lockCursor=true;
						practiceDurationTimer = Time.time;
						LEVEL = 4;
						// Four drones spawn at the child transforms drone0spawn to drone3spawn,
						// which must exist under this object.
						Instantiate(dronePrefab, transform.Find("drone0spawn").transform.position, transform.Find("drone0spawn").transform.rotation);
						Instantiate(dronePrefab, transform.Find("drone1spawn").transform.position, transform.Find("drone1spawn").transform.rotation);
						Instantiate(dronePrefab, transform.Find("drone2spawn").transform.position, transform.Find("drone2spawn").transform.rotation);
						Instantiate(dronePrefab, transform.Find("drone3spawn").transform.position, transform.Find("drone3spawn").transform.rotation);
						global.CANSTEER=true;
						global.CANFIRE=true;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			case 4:
				// Waits until DRONES exceeds 3, that is, reaches 4 for the four drones spawned;
				// until then the click guard keeps restarting.
				if(DRONES > 3)
				{
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;
				
					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						Screen.showCursor=false;
						Screen.lockCursor=true;
						practiceDurationTimer = Time.time;						
						LEVEL = 5;
						global.CANSTEER=true;
						global.CANFIRE=true;
						global.CANMOVEFWD=true;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			case 5:
				if(practiceDurationTimer+ practiceDuration < Time.time)
				{
					global.HUD=false;
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;

					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						practiceDurationTimer = Time.time;
						Screen.showCursor=false;
						Screen.lockCursor=true;
						global.CANSTEER=true;
						global.CANFIRE=true;
						global.CANMOVEFWD=true;
						global.HUD=true;
						// Raised to 30 seconds when moving on to step 6.
						practiceDuration = 30;
						LEVEL = 6;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			case 6:
				// The message appears only while global.KEY is not 4; at 4 the guard keeps
				// restarting and the step holds.
				if(global.KEY !=4)
				{
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;
				
					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						practiceDurationTimer = Time.time;
						LEVEL = 7;
						Screen.showCursor=false;
						Screen.lockCursor=true;
						global.CANSTEER=true;
						global.CANFIRE=true;
						global.CANMOVEFWD=true;
						global.CANSTRAFE=true;
						global.HUD=true;
						// Full controls, including strafe and the HUD, come back, and a turret
						// spawns at the droneTurretspawn child.
						Instantiate(turretPrefab, transform.Find("droneTurretspawn").transform.position, transform.Find("droneTurretspawn").transform.rotation);
						LEVEL = 7;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			case 7:
				// Waits for TURRETDESTROYED, then shows a final message; the click jumps to step
				// 20 with all controls on.
				if(TURRETDESTROYED)
				{
					global.CANSTRAFE=false;
					global.CANMOVEFWD=false;
					global.CANSTEER=false;
					global.CANFIRE=false;
					Screen.showCursor=true;
					Screen.lockCursor=false;
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
					global.HUD=false;
				
					if ( GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					    && accidentalClickTimer + accidentalClick< Time.time)
					{
						practiceDurationTimer = Time.time;
						LEVEL = 20;
						Screen.showCursor=false;
						Screen.lockCursor=true;
						global.CANSTEER=true;
						global.CANFIRE=true;
						global.CANMOVEFWD=true;
						global.CANSTRAFE=true;
						global.HUD=true;
					}
				}
				else accidentalClickTimer = Time.time;
				
				break;
			// Briefing-only path: one screen, then straight to step 20 with every control enabled.
			case 8:
				global.CANSTRAFE=false;
				global.CANMOVEFWD=false;
				global.CANSTEER=false;
				global.CANFIRE=false;
				Screen.showCursor=true;
				Screen.lockCursor=false;
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texTrainingMessages[LEVEL]);
				global.HUD=false;

				if (	GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty, GUIStyle.none ) 
					&& accidentalClickTimer + accidentalClick< Time.time)
				{
					accidentalClickTimer = Time.time;
					LEVEL = 20;
					Screen.showCursor=false;
					Screen.lockCursor=true;
					global.CANSTEER=true;
					global.CANFIRE=true;
					global.CANMOVEFWD=true;
					global.CANSTRAFE=true;
					global.HUD=true;
					
				}
				break;
			// Terminal step; it clears the flag on every GUI call while LEVEL stays 20.
			case 20:
				TRAININGINPROGRESS = false;
				break;
			}
		}
		
	}
	public virtual void  Main (){}
}
