/*
 * Ends each round and shows its result. Update holds two timers at the current time until
 * global.GAMEOVERMAN turns on. The timers then run winnerCircleLength seconds of camera focus on
 * the winner. After that the multiplayer server restarts every peer. LateUpdate lets the server
 * declare a draw when all four tanks are gone, and lets a dedicated server end the round when time
 * runs out. In single player, OnGUI reveals a results panel item by item, measured from
 * textDelayTimer. Continuing runs cancelDelays, which sends RestartGame. RestartGame saves level
 * progress and coins and loads the next scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameOverMan : MonoBehaviour
{
	/// <summary>
	/// Seconds between game over and the restart (multiplayer) or the results panel (single
	/// player).
	/// </summary>
	private float winnerCircleLength = 3.0f;
	private float winnerCircleTimer;
	
	//Text
	private float textDelay01 = 0.1f;
	/// <summary>
	/// Each audioplayed flag lets the stomp sound play once, when its panel item first appears,
	/// although OnGUI redraws the item on every call.
	/// </summary>
	private bool audioplayed01 = false;
	private float textDelay02 = 0.8f;
	private bool audioplayed02 = false;
	private float textDelay03 = 1.5f;
	private bool audioplayed03 = false;
	private float textDelay04 = 2.2f;
	private bool audioplayed04 = false;
	private float textDelay05 = 2.9f;
	private bool audioplayed05 = false;
	private float textDelay06 = 3.6f;
	private bool audioplayed06 = false;
	private float textDelay07 = 4.3f;
	private bool audioplayed07 = false;
	private float textDelay08 = 5.0f;
	private bool audioplayed08 = false;
	private float textDelay09 = 6.2f;
	private bool audioplayed09 = false;
	private float textDelay10 = 10.0f;
	
	public Texture tick;
	public Texture cross;
	public Texture warcoin;
	
	/// <summary>
	/// Set to the game-over moment plus winnerCircleLength, so the textDelay values count from when
	/// the panel opens. For example, a game over at 20 s opens the panel at 23 s, shows the title
	/// at 23.1 s and shows "Escaped" at 23.8 s.
	/// </summary>
	private float textDelayTimer;
	/// <summary>
	/// Makes the time bonus get added to WARCOINS only once, although its label keeps redrawing.
	/// </summary>
	private bool timeBonusAwarded = false;
	/// <summary>
	/// Makes the single-player progress and sector rewards in RestartGame run at most once for this
	/// instance.
	/// </summary>
	private bool awarded = false;
	
	public Texture cupBronze;
	public Texture cupSilver;
	public Texture cupGold;
	
	public Font fontMedium;
	public Font fontSmall;
	public Font fontLarge;
	
	public AudioClip textStomp;
	
	/// <summary>
	/// Medal reward chosen in OnGUI. RestartGame adds it to WARCOINS and then clears it, and a
	/// failed mission sets it back to 0.
	/// </summary>
	private int warcoinsAwarded;
	/// <summary>
	/// Makes a click or the timeout start cancelDelays only once.
	/// </summary>
	private bool continuing = false;

	public void Awake () {
		if (Application.loadedLevel < (global.LEVELSTART + 1)) {
			this.enabled = false;
		}
		awarded = false;
	}

	public void Update (){
		if (global.GAMEOVERMAN) {
			
			global.PLAYMUSIC = true;
			
			if((global.WINNER < 4)) {
				if (!global.DEDICATED) {
					// Points the main camera at the winning tank, found by its tank0 to tank3 tag.
					// Dedicated servers skip this step.
					Camera.main.SendMessage("SetTarget", GameObject.FindWithTag("tank" + global.WINNER).transform);
				}
			}
			
			// Only a multiplayer server sends the restart, once the winner circle has run. Single
			// player restarts through cancelDelays instead.
			if ((winnerCircleTimer + winnerCircleLength < Time.time) &&
				(Network.peerType == NetworkPeerType.Server) &&
				!global.SINGLEPLAYER) {
				networkView.RPC("RestartGame", RPCMode.All);
			}
		} else if (!global.GAMEOVERMAN) {
			// While play goes on, both timers follow the clock, so they hold the moment the game
			// ended.
			winnerCircleTimer = Time.time;
			textDelayTimer = Time.time + winnerCircleLength;
		}
	}
	
	public void LateUpdate () {
		// If every tank is gone after players have spawned in deathmatch, the round is called a
		// draw once.
		if (!global.GAMEOVERMAN && (global.DEATHMATCH == 1) && 
			(Network.peerType == NetworkPeerType.Server) &&
			(global.PLAYERSPAWNED == true) &&
			(GameObject.FindWithTag("tank0") == null) && 
			(GameObject.FindWithTag("tank1") == null) && 
			(GameObject.FindWithTag("tank2") == null) && 
			(GameObject.FindWithTag("tank3") == null)) {
			
			global.WINNER = 4;
			global.GAMEOVERMAN = true;
			// Other peers get the draw through YouveBeenKilled, which sets the same two values.
			networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");

		}
		
		if (global.DEDICATED && !global.GAMEOVERMAN) {
			// A dedicated server declares a draw once the round time has passed. For example, a
			// timer of 100 and a length of 180 give a draw after 280 s.
			if(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time < 0) {
				global.WINNER = 4;
				global.GAMEOVERMAN = true;
			}
		}
	}
	
	[RPC]
	public void YouveBeenKilled (string fromTank){
		// The argument is ignored, and any call produces a draw.
		global.WINNER = 4;
		global.GAMEOVERMAN = true;
	}
	
	[RPC]
	public void RestartGame (){
		global.GAMEINPROGRESS = false;
		global.LOCALPLAYERKEY = false;
		global.GAMEOVERMAN = false;
		if(global.SINGLEPLAYER) {
			//Checks what status the level completed should be updated with
			if(global.WINNER == 0 && !awarded) {
				// LEVELS starts at the scene after LEVELSTART. For example, with LEVELSTART 2,
				// scene 3 maps to index 0.
				LevelInfo thisLevel = (LevelInfo)global.LEVELS[(global.CURRENTLEVEL - global.LEVELSTART - 1)];
				// The status becomes 4 when all enemies are killed and all coins collected, and 3
				// when only one of these holds. Otherwise it moves from 1 to 2 on a plain win.
				// None of these branches lowers a status.
				if((global.NUMBEROFENEMIES - global.KILLCOUNT < 1) && 
						(global.COINCOUNT - global.COINLEVELCOLLECTED == 0)){
					thisLevel.status = 4;
					PlayerPrefs.SetInt("status"+ thisLevel.index, 4);
				}else if(((global.NUMBEROFENEMIES - global.KILLCOUNT < 1) && thisLevel.status != 4) || 
						((global.COINCOUNT - global.COINLEVELCOLLECTED == 0) && thisLevel.status != 4)){
					thisLevel.status = 3;
					PlayerPrefs.SetInt("status"+ thisLevel.index, 3);
				}else if(thisLevel.status == 1){
					thisLevel.status = 2;
					PlayerPrefs.SetInt("status"+ thisLevel.index, 2);
				}
				//In case we are not on the last level update next one
				if(global.CURRENTLEVEL + 1 != Application.levelCount){
					LevelInfo nextLevel = (LevelInfo)global.LEVELS[(global.CURRENTLEVEL - global.LEVELSTART)];
					//If it is not done before, mark it as available
					if(nextLevel.status == 0) {
						nextLevel.status = 1;
						PlayerPrefs.SetInt("status"+ nextLevel.index, 1);
					}
				}
				
				//Check if this is the last level of the sector and awards with warcoins
				if((singlePlayer.SECTORCOMPLETE == 0) && (global.CURRENTLEVEL - global.LEVELSTART == 20) && 
				   (PlayerPrefs.GetInt("CompLevel") < 1)){
					singlePlayer.SECTORCOMPLETE = 1;
					global.WARCOINS += 250;
					if(global.WARCOINS > 9999){
						global.WARCOINS = 9999;
					}
					PlayerPrefs.SetInt("CompLevel", 1);
				}
				
				if((singlePlayer.SECTORCOMPLETE == 0) && (global.CURRENTLEVEL - global.LEVELSTART == 40) && 
				   (PlayerPrefs.GetInt("CompLevel") < 2)){
					singlePlayer.SECTORCOMPLETE = 2;
					global.WARCOINS += 500;
					if(global.WARCOINS > 9999){
						global.WARCOINS = 9999;
					}
					PlayerPrefs.SetInt("CompLevel", 2);
				}
				
				if((singlePlayer.SECTORCOMPLETE == 0) && (global.CURRENTLEVEL - global.LEVELSTART == 60) && 
				   (PlayerPrefs.GetInt("CompLevel") < 3)){
					singlePlayer.SECTORCOMPLETE = 3;
					global.WARCOINS += 1000;
					if(global.WARCOINS > 9999){
						global.WARCOINS = 9999;
					}
					PlayerPrefs.SetInt("CompLevel", 3);
				}
				
				PlayerPrefs.Save();
				Debug.Log ("PlayerPrefs.Save () @ GameOverMan.js");
				
				awarded = true;
			}
			
			// 6 is the reset value, and neither OnGUI branch draws anything for it.
			global.WINNER = 6;
			global.KILLCOUNT = 0;
			global.NUMBEROFENEMIES = 0;
			global.FINISHINGTIME = 0;
			global.ROUNDTIMER = Time.time;
			
			// The medal reward is added here, while the time bonus was already added in OnGUI. For
			// example, 9990 + 20 is capped to 9999 before saving.
			global.WARCOINS += warcoinsAwarded;
			warcoinsAwarded = 0;
			if(global.WARCOINS > 9999){
				global.WARCOINS = 9999;
			}
			PlayerPrefs.SetInt("WARCOINS", global.WARCOINS);
			Application.LoadLevel ("Warscape_SinglePlayer");
		}else{	
			// Only a team win (0 to 3) advances the level, so a draw replays it. Going past the
			// last scene wraps to LEVELSTART + 1.
			if((global.WINNER < 4)) {
				global.CURRENTLEVEL++;
			}
			
			if(global.CURRENTLEVEL == Application.levelCount){
				global.CURRENTLEVEL = (global.LEVELSTART + 1);
			}
			
			global.WINNER = 6;
			
			// Clients return to the lounge not ready, while the server starts as ready.
			if(Network.peerType == NetworkPeerType.Client) {
				global.LOCALSTATUS = "not ready";
				global.LOCALFLAG = true;
			}else
			{
				global.LOCALSTATUS = "Ready";
				global.LOCALFLAG = true;
			}
			
			// Clears each player's buffered RPCs, such as the closeExit calls, so they don't
			// replay after the scene load.
			foreach(PlayerInfo slot in global.PLAYERSLOTS) {
				Network.RemoveRPCs(slot.player);
			}
			
			// Stops receiving network group 1, the group the exits were spawned in, while the
			// lounge loads.
			for(var i = 0; i < Network.connections.Length; i++)
				Network.SetReceivingEnabled(Network.connections[i],1,false);
			
			Application.LoadLevel ("Warscape_Lounge");
		}
	}
		
	public void OnGUI (){
		// Multiplayer draws a banner for WINNER 0 to 5 whenever no level is loading.
		if (!global.SINGLEPLAYER && !Application.isLoadingLevel) {
			GUI.skin.font = fontLarge;
			switch (global.WINNER) {
				case 0:
					GUI.Label (new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 50), "Blue winS!");
					break;
				case 1:
					GUI.Label (new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 50), " Red winS!");
					break;
				case 2:
					GUI.Label (new Rect(Screen.width / 2 - 235, Screen.height / 2 - 75, 470, 50), "Green winS!");
					break;
				case 3:
					GUI.Label (new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 50), "Gold winS!");
					break;
				case 4:
					GUI.Label (new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 50), "    DraW!  ");
					break;
				case 5:
					GUI.Label (new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 50), "YOU FAILED!");
					break;
			}
		}
		
		//Singleplayer mission result
		else if ((global.GAMEOVERMAN) && (global.SINGLEPLAYER) && (winnerCircleTimer + winnerCircleLength < Time.time)) {
			// The single-player panel appears only after the winner circle has run.
			GUI.Box(new Rect(Screen.width/2 - 350, Screen.height/2 - 200, 700, 400), " " );
			//Title
			if ((textDelayTimer + textDelay01 < Time.time) && 
				(global.WINNER == 0)) {
				GUI.skin.font = fontLarge;
				GUI.Label(new Rect(Screen.width/2 - 320, Screen.height/2 - 180, 650, 50), "congratulations!");
				if (!audioplayed01) {
					audio.PlayOneShot(textStomp);
					audioplayed01 = true;
				}
					
			} else if ((textDelayTimer + textDelay01 < Time.time)) {
				GUI.skin.font = fontLarge;
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width/2 - 300, Screen.height/2 - 180, 650, 50), "You have Failed!");
				GUI.color = Color.white;
				if (!audioplayed01) {
					audio.PlayOneShot(textStomp);
					audioplayed01 = true;
				}
			}
			
			//Escape the area
			if (textDelayTimer + textDelay02 < Time.time) {
				GUI.skin.font = fontMedium;
				GUI.Label(new Rect(Screen.width/2 - 240, Screen.height/2 - 100, 600, 30 ), "Escaped the arenA:");
				if (!audioplayed02) {
					audio.PlayOneShot(textStomp);
					audioplayed02 = true;
				}
				// The tick depends only on winning, while the enemy and coin rows check their
				// counts.
				if ((textDelayTimer + textDelay03 < Time.time) && 
						(global.WINNER == 0)) {
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 126, 80, 80), tick);
					if (!audioplayed03) {
						audio.PlayOneShot(textStomp);
						audioplayed03 = true;
					}
				} else if ((textDelayTimer + textDelay03 < Time.time)) {
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 126, 80, 80), cross);
					if (!audioplayed03) {
						audio.PlayOneShot(textStomp);
						audioplayed03 = true;
					}
				}
			}
			
			//Kill the area
			if (textDelayTimer + textDelay04 < Time.time) {
				GUI.skin.font = fontMedium;
				GUI.Label(new Rect(Screen.width/2 - 240, Screen.height/2 - 50, 600, 30 ), "Killed all enemieS:");
				if (!audioplayed04) {
					audio.PlayOneShot(textStomp);
					audioplayed04 = true;
				}
				if ((textDelayTimer + textDelay05 < Time.time) && 
						(global.NUMBEROFENEMIES - global.KILLCOUNT < 1)) {
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 76, 80, 80), tick);
					if (!audioplayed05) {
						audio.PlayOneShot(textStomp);
						audioplayed05 = true;
					}
				} else if ((textDelayTimer + textDelay05 < Time.time)) {
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 76, 80, 80), cross);
					if (!audioplayed05) {
						audio.PlayOneShot(textStomp);
						audioplayed05 = true;
					}
				}
			}
			
			//Collect coins
			if (textDelayTimer + textDelay06 < Time.time) {
				GUI.skin.font = fontMedium;
				GUI.Label(new Rect(Screen.width/2 - 240, Screen.height/2 - 0, 600, 30 ), "Collect all coinS:");
				if (!audioplayed06) {
					audio.PlayOneShot(textStomp);
					audioplayed06 = true;
				}
				if ((textDelayTimer + textDelay07 < Time.time) &&
						(global.COINCOUNT - global.COINLEVELCOLLECTED == 0) && 
						(global.WINNER == 0)) {
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 26, 80, 80), tick);
					if (!audioplayed07) {
						audio.PlayOneShot(textStomp);
						audioplayed07 = true;
					}
				} else if ((textDelayTimer + textDelay07 < Time.time)){
					GUI.DrawTexture(new Rect(Screen.width/2 + 200, Screen.height/2 - 26, 80, 80), cross);
					if (!audioplayed07) {
						audio.PlayOneShot(textStomp);
						audioplayed07 = true;
					}
				}
			}
				
			//Time bonus
			if ((textDelayTimer + textDelay08 < Time.time) && 
				(global.WINNER == 0)) {
				// The bonus is a tenth of the unused round time, in whole numbers. For example, a
				// length of 180 and a finishing time of 95.7 give 84 and then +8.
				int timeBonus = (int)(global.ROUNDLENGTH - global.FINISHINGTIME);
				GUI.skin.font = fontMedium;
				GUI.color = Color.green;
				GUI.Label(new Rect(Screen.width/2 - 180, Screen.height/2 + 50, 600, 30 ), "time bonus:");
				GUI.color = Color.white;
				GUI.DrawTexture(new Rect(Screen.width/2 + 70, Screen.height/2 + 48, 32, 32), warcoin);
				GUI.skin.font = fontSmall;
				GUI.Label(new Rect(Screen.width/2 + 100, Screen.height/2 + 50, 600, 30 ), ("+" + (timeBonus / 10)));
				if (!timeBonusAwarded) {
					timeBonusAwarded = true;
					global.WARCOINS += timeBonus / 10;
				}
				if (!audioplayed08) {
					audio.PlayOneShot(textStomp);
					audioplayed08 = true;
				}
			}
				
			//Medal
			if ((textDelayTimer + textDelay09 < Time.time) && 
				(global.WINNER == 0)) {
				//GOLD
				if((global.NUMBEROFENEMIES - global.KILLCOUNT < 1) && 
						(global.COINCOUNT - global.COINLEVELCOLLECTED == 0)){
					GUI.DrawTexture(new Rect(Screen.width/2 - 75, Screen.height/2 + 85, 150, 90), cupGold);
					GUI.skin.font = fontMedium;
					GUI.Label(new Rect(Screen.width/2 - 49, Screen.height/2 + 160, 200, 60 ), "GolD");
					GUI.DrawTexture(new Rect(Screen.width/2 + 50, Screen.height/2 + 100, 32, 32), warcoin);
					GUI.skin.font = fontSmall;
					warcoinsAwarded = 20;
					GUI.Label(new Rect(Screen.width/2 + 85, Screen.height/2 + 100, 200, 60 ), ("+" + warcoinsAwarded));
				//SILVER
				} else if (((global.NUMBEROFENEMIES - global.KILLCOUNT < 1) || 
						(global.COINCOUNT - global.COINLEVELCOLLECTED == 0))){
					GUI.DrawTexture(new Rect(Screen.width/2 - 75, Screen.height/2 + 85, 150, 90), cupSilver);
					GUI.skin.font = fontMedium;
					GUI.Label(new Rect(Screen.width/2 - 67, Screen.height/2 + 160, 200, 60 ), "SilveR");
					GUI.DrawTexture(new Rect(Screen.width/2 + 50, Screen.height/2 + 100, 32, 32), warcoin);
					GUI.skin.font = fontSmall;
					warcoinsAwarded = 10;
					GUI.Label(new Rect(Screen.width/2 + 85, Screen.height/2 + 100, 200, 60 ), ("+" + warcoinsAwarded));
				//BRONZE
				}else {
					GUI.DrawTexture(new Rect(Screen.width/2 - 75, Screen.height/2 + 85, 150, 90), cupBronze);
					GUI.skin.font = fontMedium;
					GUI.Label(new Rect(Screen.width/2 - 77, Screen.height/2 + 160, 200, 60 ), "BronzE");
					GUI.DrawTexture(new Rect(Screen.width/2 + 50, Screen.height/2 + 100, 32, 32), warcoin);
					GUI.skin.font = fontSmall;
					warcoinsAwarded = 5;
					GUI.Label(new Rect(Screen.width/2 + 85, Screen.height/2 + 100, 200, 60 ), ("+" + warcoinsAwarded));
				}
				
				if (!audioplayed09) {
					audio.PlayOneShot(textStomp);
					audioplayed09 = true;
				}
			}	
			
			// A failure (WINNER 5) shows the retry message and cancels any reward.
			if ((textDelayTimer + textDelay08 < Time.time) && 
				(global.WINNER == 5)) {
				GUI.skin.font = fontLarge;
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width/2 - 195, Screen.height/2 + 70, 600, 60 ), "TRY AGAIN!");
				GUI.color = Color.white;
				GUI.skin.font = fontMedium;
				warcoinsAwarded = 0;
			}
				
			//Continue
			if (!continuing && (Input.GetButtonDown("Fire1") || (textDelayTimer + textDelay10 < Time.time))){
				continuing = true;
				StartCoroutine(cancelDelays());
			}
		}
	}
	
	/// <summary>
	/// Zeroing the delays shows every panel item at once, and setting the flags silences their
	/// sounds. The method then waits one second before restarting all peers.
	/// </summary>
	public IEnumerator cancelDelays (){
		textDelay01 = 0;
		audioplayed01 = true;
		
		textDelay02 = 0;
		audioplayed02 = true;
				
		textDelay03 = 0;
		audioplayed03 = true;
				
		textDelay04 = 0;
		audioplayed04 = true;
				
		textDelay05 = 0;
		audioplayed05 = true;
				
		textDelay06 = 0;
		audioplayed06 = true;
				
		textDelay07 = 0;
		audioplayed07 = true;
				
		textDelay08 = 0;
		audioplayed08 = true;
				
		textDelay09 = 0;
		audioplayed09 = true;
				
		yield return new WaitForSeconds(1);
						
		networkView.RPC("RestartGame", RPCMode.All);
	}
	
	public void Main (){
	}
}
