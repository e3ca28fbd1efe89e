using UnityEngine;
using System;

[System.Serializable]
public class singlePlayer : MonoBehaviour {

	//positions etc
	float screenX;
	float screenY;
	float unitsX;
	float unitsY;
	/// <summary>
	/// Current horizontal scroll of the level grid, in the same units as the loop in OnGUI; posY is
	/// the fixed top of the first row.
	/// </summary>
	float posX = 100;
	float posY = 56;
	float GuiOffsetX;
	float GuiOffsetY;
	
	/// <summary>
	/// Slots 1 to 3 each hold the posX that brings one sector into view, 720 apart, which is the
	/// width of six 120-wide columns (five of tiles plus one gap); slot 0 is left unused.
	/// </summary>
	private UnityScript.Lang.Array slotBank = new UnityScript.Lang.Array(3);
	
	[System.NonSerialized]
	public static int slotPos;
	
	/// <summary>
	/// Target posX that Update slides toward; set from slotBank whenever the sector changes.
	/// </summary>
	float destinationBank;

	public Texture padLock;
	public Texture padLockSector1;
	public Texture padLockSector2;
	public Texture padLockSector3;

	public Texture go;
	public Texture cupBronze;
	public Texture cupSilver;
	public Texture cupGold;
	public Texture menuTexArrowLeft;
	public Texture menuTexArrowRight;
	public Texture menuTexBack;
	public Texture menuTexTankStore;
	public Texture menuTexTankStoreGreen;
	public Texture warcoinTex;
	float textFlash = 0.4f;
	float textFlashTimer;
	int flashColour;

	//fonts
	public Font myFont;
	public Font mediumFont;
	public Font largeFont;
	public AudioClip clickSound;
	
	[System.NonSerialized]
	public static int SECTORCOMPLETE;
	public Texture[] texSectorComplete;

	/// <summary>
	/// Seconds after accidentalClickTimer during which every button here ignores clicks, so a click
	/// carried over from the previous scene does nothing.
	/// </summary>
	float accidentalClick = 0.75f;
	float accidentalClickTimer;

	public void Awake () {
		textFlashTimer = Time.time;
		
		slotBank[1] = posX;
		slotBank[2] = posX-720;
		slotBank[3] = posX-(720*2);
		
		// Outside single-player mode or the single-player scene, disabling the component stops
		// Update and OnGUI from running.
		if (!global.SINGLEPLAYER || Application.loadedLevelName != "Warscape_SinglePlayer") {
			enabled = false;
		}
		
		if (slotPos != 0) {
			//we've come back from a level complete so start at that slot. but save the slot because we're returning from next level complete
			posX = (float)slotBank[slotPos];
			destinationBank = (float)slotBank[slotPos];
		}
		else
		{
			slotPos = 1;
			posX = (float)slotBank[slotPos];
			destinationBank = (float)slotBank[slotPos];
		}
		
		// Starts the click-guard window at scene load.
		accidentalClickTimer = Time.time;

		Screen.showCursor = true;
		Screen.lockCursor = false;
	}
	
	public void Start () {
		//DONT CHANGE THESE UNTIL YOU HAVE AMENDED guiOffsets
		screenX = 1680;
		screenY = 300;
		unitsX = 120;
		unitsY = 72;
	}

	public void Update () {
		// Moves at 750 units per second and clamps at the target so it never overshoots; from slot
		// 1 (100) to slot 2 (-620) at 60 fps this is 12.5 per frame, or about 0.96 s.
		if (posX != destinationBank) {
			if (posX < destinationBank) {
				posX += 750*Time.deltaTime;
				if (posX > destinationBank) {
					posX = destinationBank;
				}
			}
			else {
				posX -= 750*Time.deltaTime;
				if (posX < destinationBank) {
					posX = destinationBank;
				}
			}
		}

	}
	
	public void OnGUI() {
		
		// Centres an 800x480 layout on the real screen; all menu rects add these offsets.
		GuiOffsetX = (Screen.width - 800) / 2;
		GuiOffsetY = (Screen.height - 480) / 2;
		
		//overall level count
		var level = global.LEVELSTART+1;
		var column = 0;
		if (!Application.isLoadingLevel && settingsGUI.menuLevel == 0) {
			
			
			if (SECTORCOMPLETE == 0) {
			
				GUI.skin.font = mediumFont;
				GUI.Label(new Rect(Screen.width/2-80,15,200,50), "sector "+slotPos);
				
				float x;
				float y;
				
				// Walks columns left to right, and top to bottom within each column, giving
				// consecutive level numbers. Columns 6 and 12 are skipped before their rows run,
				// so they use up no level numbers and leave a gap between sectors of 20 levels (5
				// columns x 4 rows).
				for (x = posX; x < screenX; x += unitsX) {
					column++;
					if (column == 6) {
						continue;
					}
					if (column == 12) {
						continue;
					}
					
					for (y = posY; y < screenY; y += unitsY) {
						
						if (level < Application.levelCount) {
						
							
							// Tiles outside the visible range are not drawn, but level still
							// advances for them, so numbering does not depend on scroll position.
							if (x > 0 - (GuiOffsetX + 121)) {
							
								if (x < Screen.width - 15) {
								
									// level starts at LEVELSTART+1, so the first tile reads
									// LEVELS[0].
									LevelInfo myLevel = (LevelInfo)global.LEVELS[level-global.LEVELSTART-1];
									// The button has no style and is invisible; the texture drawn
									// after it gives the tile its look.
									if (GUI.Button(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY),"",GUIStyle.none)) {
										
										//already beaten it or playable
										if (myLevel.status != 0) {
											// Only status 0 is locked; any other status starts the
											// level after the shared game state is reset.
											if (accidentalClickTimer + accidentalClick < Time.time) {
												audio.PlayOneShot(clickSound);
												global.AINODES.Clear();
												global.WHOAMI = "tank0";
												global.PLAYERID = 0;
												global.DEATHMATCH = 0;
												global.KILLCOUNT = 0;
												global.NUMBEROFENEMIES = 0;
												
												//play music inside level (once)
												global.PLAYMUSIC = false;
												global.LASTLEVEL = Application.loadedLevel;
												Application.LoadLevel(level);
												global.CURRENTLEVEL = level;
											}
										}
									
									}//button
									
									var levelStatus = myLevel.status;
									if (levelStatus == 0) {
										//padlock
										if (level-global.LEVELSTART < 21) {
											GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), padLockSector1);
										}
										else if (level-global.LEVELSTART < 41) {
											GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), padLockSector2);
										}
										else {//higher
											GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), padLockSector3);
										}
									}
									else if (levelStatus == 1) {
										//grey go circle
										GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), go);
									}
									else if (levelStatus == 2) {
										//bronze trophy
										GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), cupBronze);
									}
									else if (levelStatus == 3) {
										//silver trophy
										GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), cupSilver);
									}
									else if (levelStatus == 4) {
										//gold trophy
										GUI.DrawTexture(new Rect(GuiOffsetX+x,GuiOffsetY+y,unitsX,unitsY), cupGold);
									}
								
									GUI.skin.font = myFont;
									
								}
							}
							level++;
						
						}
					}
				}
				
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX+330,GuiOffsetY+355,40,40), warcoinTex);
				GUI.Label(new Rect(GuiOffsetX+380,GuiOffsetY+360,100,40), ""+global.WARCOINS);
				
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX+4,GuiOffsetY+407,192,64),menuTexArrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX+4,GuiOffsetY+407,192,64),"",GUIStyle.none)) {
					if (accidentalClickTimer + accidentalClick < Time.time) {
						audio.PlayOneShot(clickSound);
						//scroll bank left
						slotPos--;
						// Keeps slotPos within 1..3; with the slot-2 offset of -620, a right click
						// from slot 3 is clamped back to 3.
						if (slotPos == 0) {
							//minimum length
							slotPos = 1;
						}
						destinationBank = (float)slotBank[slotPos];
					}
				}
				
				GUI.DrawTexture(new Rect(GuiOffsetX+604,GuiOffsetY+407,192,64),menuTexArrowRight);
				if (GUI.Button(new Rect(GuiOffsetX+604,GuiOffsetY+407,192,64),"",GUIStyle.none)) {
					if (accidentalClickTimer + accidentalClick < Time.time) {
						audio.PlayOneShot(clickSound);
						//scroll bank right
						slotPos++;
						if (slotPos == 4) {
							//maximum length
							slotPos = 3;
						}
						destinationBank = (float)slotBank[slotPos];
					}
				}
				
				GUI.DrawTexture(new Rect(GuiOffsetX+204,GuiOffsetY+407,192,64),menuTexBack);
				if (GUI.Button(new Rect(GuiOffsetX+204,GuiOffsetY+407,192,64),"",GUIStyle.none)) {
					if (accidentalClickTimer + accidentalClick < Time.time) {
						audio.PlayOneShot(clickSound);
						Network.Disconnect(200);
						Application.LoadLevel("Warscape_IntroScreen");
					}
				}
				
				// With 30 or more coins, the store button swaps texture every 0.4 s; below that,
				// the swapping stops and flashColour keeps its last value.
				if (global.WARCOINS > 29) {
					if (textFlash + textFlashTimer < Time.time) {
						flashColour++;
						if (flashColour == 2) {
							flashColour = 0;
						}
						textFlashTimer = Time.time;
					}
				}
				Texture texFlash = menuTexTankStore;
				switch (flashColour) {
					case 0: texFlash = menuTexTankStore; break;
					case 1: texFlash = menuTexTankStoreGreen; break;
				}
				GUI.DrawTexture(new Rect(GuiOffsetX+404,GuiOffsetY+407,192,64), texFlash);
				if (GUI.Button(new Rect(GuiOffsetX+404,GuiOffsetY+407,192,64),"",GUIStyle.none)) {
					if (accidentalClickTimer + accidentalClick < Time.time) {
						audio.PlayOneShot(clickSound);
						global.LASTLEVEL = Application.loadedLevel;
						Application.LoadLevel("Warscape_Upgrades");
					}
				}
				
				GUI.color = Color.white;
			
			}
			
			else {
				//sector complete
				var readyImage = texSectorComplete[SECTORCOMPLETE-1];
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),readyImage);
				if (GUI.Button(new Rect(0,0,Screen.width,Screen.height),"",GUIStyle.none)) {
					// This screen needs 2.75 s after the last guard reset before a click counts.
					if (accidentalClickTimer + accidentalClick+2 < Time.time) {
						accidentalClickTimer = Time.time;//to prevent the initial level select click being missed
						// After sector 1 or 2, the grid reopens on the next sector; after sector
						// 3, slotPos stays unchanged.
						if (SECTORCOMPLETE < 3) {//not the end
							slotPos = SECTORCOMPLETE+1;
							destinationBank = (float)slotBank[slotPos];
						}
						SECTORCOMPLETE = 0;
						
						// Clearing SECTORCOMPLETE shows the grid on the next OnGUI pass, and
						// resetting the timer makes the grid buttons wait another 0.75 s.
						accidentalClickTimer = Time.time;
					}
				}
			}

		}
	}
}
