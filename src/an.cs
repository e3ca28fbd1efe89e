using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Single-player level board: a grid of level buttons on a map three screens wide, scrolled between
/// three sectors, with back and store buttons.
/// </summary>
[Serializable]
public class an : MonoBehaviour {
   	  private int screenX;
      private int screenY;
      private int unitsX;
      private int unitsY;
      private float posX;
      private float posY;
      private UnityScript.Lang.Array slotBank;
      [NonSerialized]
      public static int slotPos = 0;
      private float destinationBank;
      public Texture selectBox;
      public Texture padLock;
      public Texture go;
      public Texture cupBronze;
      public Texture cupSilver;
      public Texture cupGold;
      public Texture menuTexArrowLeft;
      public Texture menuTexArrowRight;
      public Texture menuTexBack;
      public Texture menuTexTankStore;
      public Texture menuTexTankStoreGreen;
      private float textFlash;
      private float textFlashTimer;
      private int flashColour;
      public Font myFont;
      public Font mediumFont;
      public Font largeFont;
      public AudioClip clickSound;

      [NonSerialized]
      public static int SECTORCOMPLETE;
      public Texture[] texSectorComplete;
      private float accidentalClick;
      private float accidentalClickTimer;

      public an() {
         // The map spans three screen widths; 15 columns by 4 rows of buttons cover it, five
         // columns per sector.
         screenX = (Screen.width - 10) * 3;
         screenY = Screen.height - 100;
         unitsX = screenX / 15;
         unitsY = screenY / 4;
         posY = 20f;
         // Entries 1 to 3 hold the x offset of each sector; index 0 is unused and slotPos stays
         // within 1 to 3.
         slotBank = new UnityScript.Lang.Array(3);
         textFlash = 0.4f;
         accidentalClick = 0.75f;
      }

      public virtual void Awake() {
         textFlashTimer = Time.time;
         slotBank[1] = 10f;
         // Each later sector shifts the map left by one screen width.
         slotBank[2] = posX - screenX / 3;
         slotBank[3] = posX - screenX / 3 * 2;
         // The board only runs in single player on scene 1.
         if (!global.SINGLEPLAYER || Application.loadedLevel != 1) {
            enabled = false;
         }
         // slotPos is static, so returning from a level reopens on the same sector without
         // scrolling.
         if (slotPos != 0) {
            // reset posX to match slotBank above
            posX = RuntimeServices.UnboxSingle(slotBank[slotPos]);
            destinationBank = RuntimeServices.UnboxSingle(slotBank[slotPos]); // this will prevent tanks from sliding on after beating a level
         } else {
            slotPos = 1;
            posX = RuntimeServices.UnboxSingle(slotBank[slotPos]);
            destinationBank = RuntimeServices.UnboxSingle(slotBank[slotPos]); // this will prevent tanks from sliding on after beating a level
         }
         // Clicks are ignored for accidentalClick seconds after the board opens, so a click from
         // the previous scene cannot start a level.
         accidentalClickTimer = Time.time;
         // enable cursor for singleplayer menu
         Screen.showCursor = true;
         Screen.lockCursor = false;
      }
      
      public virtual void Start() {
         // Recomputed here because the screen size read in the constructor may not be final yet.
         screenX = (Screen.width - 10) * 3;
         screenY = Screen.height - 100;
         unitsX = screenX / 15;
         unitsY = screenY / 4;
      }

	// this horizontally scrolls through the tank icons using an invisible moving bank
	public virtual void Update() {
		if ((RuntimeServices.EqualityOperator(destinationBank, null) != true && posX != destinationBank)) {
			if (posX < destinationBank) {
				// Scrolls at 750 pixels per second and clamps so the map never overshoots the
				// sector.
				posX += 750 * Time.deltaTime;

				if (posX > destinationBank) {
					posX = destinationBank;
				}
			} else {
				posX -= 750 * Time.deltaTime;

				if (posX < destinationBank) {
					posX = destinationBank;
				}
			}
		} // END tankposbank IF
	} // END UPDATE

	// this is the most complicated and spaghettified [hah] area in the game right now
	// looks to make the level map which is pretty staggeringly too many if/else calcs
	public virtual void OnGUI() {
		// Scene indices after LEVELSTART are levels, and global.LEVELS is read at levelNumber -
		// LEVELSTART - 1, so scene LEVELSTART+1 maps to entry 0.
		int levelNumber = global.LEVELSTART + 1;
		// constant moving tiers, it makes it wider so we can accomodate as many levels as we want
		if (!Application.isLoadingLevel) {
			if (SECTORCOMPLETE == 0) {
				// label for clarity
				GUI.skin.font = myFont;
				GUILayout.Label("sector " + slotPos);

				// declare boundary on the map so that delimiters can be added
				float xBound, yBound;
				// make grid of buttons
				for (xBound = posX; xBound < (screenX);xBound += unitsX) {
					for (yBound = posY; yBound < (screenY);yBound += unitsY) {

						// levelNumber grows for every cell, visible or not, so each cell keeps the
						// same level whatever the scroll position.
						if (levelNumber < Application.levelCount) { // this prevents a "level not valid" error

							// Cells scrolled off screen are neither drawn nor clickable.
							if (!(xBound <= (0 - unitsX)) && !(xBound >= Screen.width - 15)) { // this means that the tip areas are visible, and buttons should only appear in the middle of the map
								// this is a makeshift 'for' loop that keeps track of where the availible levels are on each of the map sectors
								// each map only displays a section of the overall map array
								LevelInfo myLevel = (LevelInfo)RuntimeServices.Coerce(global.LEVELS[(levelNumber - global.LEVELSTART) - 1], typeof(LevelInfo));

								// all clickable stuff here
								if (GUI.Button(new Rect(xBound, yBound, unitsX, unitsY), String.Empty, GUIStyle.none) && myLevel.status != 0 && !(accidentalClickTimer + accidentalClick >= Time.time)) {
									audio.PlayOneShot(clickSound);
									global.AINODES.Clear();
									global.WHOAMI = "tank0";
									global.PLAYERID = 0;
									global.DEATHMATCH = 0; // make sure the player is not a deathmatch player when loading a level or the return to the editor won't work
									global.KILLCOUNT = 0;
									global.NUMBEROFENEMIES = 0; // reset enemy count so that it will not have the incorrect count until actually in-game
									// Kept so leaving the level returns to this board.
									global.LASTLEVEL = Application.loadedLevel; // this is so that when you exit the level board the exit button will take you to the right sector
									Application.LoadLevel(levelNumber);
									global.CURRENTLEVEL = levelNumber;
								}

								// all graphical stuff here
								switch (myLevel.status) {
									case 0:
										// now locked
										GUI.DrawTexture(new Rect(xBound, yBound, unitsX, unitsY), padLock);
										break;
									case 1:
										// available
										GUI.DrawTexture(new Rect(xBound, yBound, unitsX, unitsY), go);
										break;
									case 2:
										// completed once with no star
										GUI.DrawTexture(new Rect(xBound, yBound, unitsX, unitsY), cupBronze);
										break;
									case 3:
										// completed in silver
										GUI.DrawTexture(new Rect(xBound, yBound, unitsX, unitsY), cupSilver);
										break;
									case 4:
										// completed in gold
										GUI.DrawTexture(new Rect(xBound, yBound, unitsX, unitsY), cupGold);
										break;
								} // END LEVELSWITCH

								GUI.skin.font = myFont;
							} // END SHOULD BE VISIBLE
							levelNumber++;
						} // END levelCount boundary
					} // END ROW
				} // END COL

				// will draw arrows ontop of map, clicking outside the visible map area, still works!
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(5, Screen.height - 80, 192, 64), menuTexArrowLeft);
				// Left arrow stops at sector 1.
				if (GUI.Button(new Rect(5, Screen.height - 80, 192, 64), String.Empty, GUIStyle.none) && !(accidentalClickTimer + accidentalClick >= Time.time)) {
					audio.PlayOneShot(clickSound);

					slotPos -= 1;
					if (slotPos == 0) {
						slotPos = 1;
					}
					destinationBank = RuntimeServices.UnboxSingle(slotBank[slotPos]);
				} // END slotLeftArrowVisible IF

				GUI.DrawTexture(new Rect(Screen.width - 197, Screen.height - 80, 192, 64), menuTexArrowRight);
				if (GUI.Button(new Rect(Screen.width - 197, Screen.height - 80, 192, 64), String.Empty, GUIStyle.none) && !(accidentalClickTimer + accidentalClick >= Time.time)) {
					audio.PlayOneShot(clickSound);

					slotPos += 1;
					// Right arrow stops at sector 3.
					if (slotPos == 4) {
						slotPos = 3;
					}
					destinationBank = RuntimeServices.UnboxSingle(slotBank[slotPos]);
				} // END slotRightArrowVisible IF

				GUI.DrawTexture(new Rect(Screen.width / 2 - 197, Screen.height - 80, 192, 64), menuTexBack);
				if (GUI.Button(new Rect(Screen.width / 2 - 197, Screen.height - 80, 192, 64), String.Empty, GUIStyle.none) && !(accidentalClickTimer + accidentalClick >= Time.time)) {
					audio.PlayOneShot(clickSound);

					// disconnect from server
					Network.Disconnect(200);
					// return to game menu
					Application.LoadLevel(0);
				}

				// The store button blinks green only when the player has 30 coins or more.
				if (global.WARCOINS > 29 && !(textFlash + textFlashTimer >= Time.time)) {
					flashColour += 1;
					if (flashColour == 2) {
						flashColour = 0;
					}
					textFlashTimer = Time.time;
				}

				Texture texFlash = menuTexTankStore;
				if (flashColour == 0) {
					texFlash = menuTexTankStore;
				} else if (flashColour == 1) {
					texFlash = menuTexTankStoreGreen;
				}

				GUI.DrawTexture(new Rect(Screen.width / 2 + 5, Screen.height - 80, 192, 64), texFlash);
				if (GUI.Button(new Rect(Screen.width / 2 + 5, Screen.height - 80, 192, 64), String.Empty, GUIStyle.none) && !(accidentalClickTimer + accidentalClick >= Time.time)) {
					audio.PlayOneShot(clickSound);

					// store the loaded level to return to the Game Board after store is loaded
					global.LASTLEVEL = Application.loadedLevel;
					Application.LoadLevel(3); // <- the tank store scene
				}

				GUI.color = Color.white;

			} else {
				// load the spec image depending on which sector was just completed only on load
				Texture readyImage = texSectorComplete[SECTORCOMPLETE - 1];
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), readyImage);

				// The overlay waits two extra seconds before accepting a click.
				if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), String.Empty, GUIStyle.none) && !(accidentalClickTimer + accidentalClick + 2f >= Time.time)) {
					accidentalClickTimer = Time.time;
					// load the next sector
					if (SECTORCOMPLETE < 3) { // dont go beyond the last sector
						slotPos = SECTORCOMPLETE + 1;
						destinationBank = RuntimeServices.UnboxSingle(slotBank[slotPos]);
					}
					// now remove the overlay while at the board
					SECTORCOMPLETE = 0;
					accidentalClickTimer = Time.time;
				}
			}
		} // END LEVELLOADINGROUTINE
	} // END ONGUI
}
