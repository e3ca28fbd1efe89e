/*
 * Runs the pause and settings menu and turns accelerometer tilt into a steering axis. Awake loads
 * each stored setting from PlayerPrefs, writing a default back when a key is missing, so Update
 * has g-sensor values before its first frame. Update opens and closes the menu on Escape, freezes
 * Time.timeScale while the menu is open in single-player gameplay, and smooths the tilt into the
 * static outAxis. OnGUI redraws the page picked by the static menuLevel (0 closed, 1 main
 * settings, 2 g-sensor, 3 video) on every GUI pass and writes many changes to PlayerPrefs as soon
 * as they are clicked. Scene loads and app pauses also set menuLevel, and lastMenuLevel remembers
 * which page to reopen.
 */
using UnityEngine;

/// <summary>
/// settings gui.
/// </summary>
public class settingsGUI : MonoBehaviour
{
	
	/// <summary>
	/// Holds the player name as it was when this component was created. This field is never
	/// reassigned, so OnGUI saves the name on every GUI pass while the text field holds anything
	/// different.
	/// </summary>
	private string checkForNameChange = global::global.LOCALNAME;
	
	/// The menu level.
	public static int menuLevel;			// menu openness
	/// <summary>
	/// Page restored when the menu reopens. It starts at 1 and takes the current page whenever
	/// Escape or the main page's back arrow closes the menu, so Escape on the video page later
	/// reopens the video page. A stored 0 is mapped to 1 before use.
	/// </summary>
	private int lastMenuLevel = 1;			// level to return to
	
	// skins and resources
	public Font myFont;
	public Font mediumFont;
	public Font largeFont;
	public Texture arrowLeft;
	public Texture arrowRight;
	public Texture optionOn;
	public Texture optionOff;
	public Texture optionGo;
	public Texture optionLocked;
	public Texture optionApply;
	public Texture backdrop;
	public Texture back;
	public Texture exitArena;
	public Texture pauseOption;
	
	public AudioClip clickSound;
	
	/// <summary>
	/// Top-left corner of the centred 800 by 480 layout, recomputed at the start of each OnGUI. The
	/// subtraction and halving are integer math done before the float store, so a 1025 by 768
	/// screen gives 112 and 144, and screens smaller than the layout give negative offsets.
	/// </summary>
	private float GuiOffsetX;
	private float GuiOffsetY;
	
	/// <summary>
	/// GetCurrentResolution sets this to the entry matching the screen, and the video page arrows
	/// move it between 0 and the last index.
	/// </summary>
	public int currentRez = 0;					// [resolution] aray index of current size on startup
	/// <summary>
	/// Filled from Screen.resolutions in Start only when PLATFORM is below 2. The video page is
	/// reachable only from the branch drawn for those platforms, and it indexes this array with
	/// currentRez, so the array must hold at least one entry there.
	/// </summary>
	public Resolution[] resolutions;	// [resolution] array of available resolutions to choose from
	
	// g-sensor
	public Texture tex;					// draggy widget
	public Texture tex2;				// displayed widget
	public Texture texCalibrate;		// calibration button
	public Texture texDeadZone;			// deadzone slider
	public Texture texSmoothing;		// smoothing slider
	public Texture texSensRange;		// X & Y axis range
	
	/// <summary>
	/// Unsmoothed tilt for the current frame, written only by Update.
	/// </summary>
	private Vector2 pos = new Vector2();
	/// <summary>
	/// Smoothed tilt kept between frames so each Update eases it toward the new sample. Outside the
	/// dead zone it is held within plus or minus sensRange on each axis.
	/// </summary>
	private Vector2 tiltAxis = new Vector2();	// tilt axis we use
	/// The out axis.
	public static Vector2 outAxis = new Vector2();			// actual value
	public static bool panel = false;			// presenting the panel or not - activate for touch method joypad
	/// <summary>
	/// Fraction of the remaining gap that tiltAxis closes per Update, so a larger value follows the
	/// device faster. At 0.3 it closes 30% each frame.
	/// </summary>
	private float smoothing;		// from 0.1f to 0.5f
	/// <summary>
	/// Kept at zero or below. Its absolute value is the half-width of the band around zero that
	/// counts as level. Zero turns the dead zone off, because every sample then passes the test in
	/// Update.
	/// </summary>
	private float deadZone;		// from 0 to -0.04f
	/// <summary>
	/// Half-range of tiltAxis on each axis. outAxis is scaled by it so full deflection reads as 1.
	/// </summary>
	private float sensRange;		// from 0.1f to 0.3f
	/// <summary>
	/// Offset added to the normalized z reading so the calibrated holding angle reads as zero on
	/// the y axis. Calibration and range changes cap it at 1 - sensRange.
	/// </summary>
	private float tiltPoint;	// from 0.65f to 1 - sensRange
	
	/// <summary>
	/// Each block reads one key, or writes its default back when the key is missing, so after the
	/// first run every key here exists. The g-sensor values stay in this component's fields. Rotate
	/// speed, control type and camera speed go into the shared global settings that OnGUI later
	/// edits.
	/// </summary>
	void Awake()
	{
		// check if the playerpref exists, otherwise create it and assign it a value
		// if no player pref exists, set values up
		if (PlayerPrefs.HasKey("gsensor.tiltPoint"))
		{
			tiltPoint = PlayerPrefs.GetFloat("gsensor.tiltPoint");
		}
		else
		{
			PlayerPrefs.SetFloat("gsensor.tiltPoint", 0.65f);
			tiltPoint = 0.65f;
		}
		
		if (PlayerPrefs.HasKey("gsensor.smoothing"))
		{
			smoothing = PlayerPrefs.GetFloat("gsensor.smoothing");
		}
		else
		{
			PlayerPrefs.SetFloat("gsensor.smoothing", 0.3f);
			smoothing = 0.3f;
		}
		
		if (PlayerPrefs.HasKey("gsensor.deadZone"))
		{
			deadZone = PlayerPrefs.GetFloat("gsensor.deadZone");
		}
		else
		{
			PlayerPrefs.SetFloat("gsensor.deadZone", -0.03f);
			deadZone = -0.03f;
		}
		
		if (PlayerPrefs.HasKey("gsensor.sensRange"))
		{
			sensRange = PlayerPrefs.GetFloat("gsensor.sensRange");
		}
		else
		{
			PlayerPrefs.SetFloat("gsensor.sensRange", 0.2f);
			sensRange = 0.2f;
		}
		
		// The default of 3 lies inside the 1 to 9 cycle used by the turn-sensitivity arrows.
		if (PlayerPrefs.HasKey("ROTATESPEED"))
		{
			global::global.ROTATESPEED = PlayerPrefs.GetFloat("ROTATESPEED");
		}
		else
		{
			PlayerPrefs.SetFloat("ROTATESPEED", 3);
			global::global.ROTATESPEED = 3;
		}
		
		if (PlayerPrefs.HasKey("CONTROLTYPE"))
		{
			global::global.CONTROLTYPE = PlayerPrefs.GetInt("CONTROLTYPE");
		}
		else
		{
			PlayerPrefs.SetInt("CONTROLTYPE", 0);
			global::global.CONTROLTYPE = 0;
		}
		
		// The default of 7 lies inside the 3 to 11 cycle used by the camera speed arrows, where it
		// shows as 5.
		if (PlayerPrefs.HasKey("CAMERASPEED"))
		{
			global::global.CAMERASPEED = PlayerPrefs.GetFloat("CAMERASPEED");
		}
		else
		{
			PlayerPrefs.SetFloat("CAMERASPEED", 7);
			global::global.CAMERASPEED = 7;
		}
	}
	
	/// <summary>
	/// Hides and locks the cursor in gameplay levels, those above LEVELSTART. On PLATFORM below 2
	/// it also loads the resolution list and selects the entry that matches the current screen
	/// size.
	/// </summary>
	void Start()
	{
		if (Application.loadedLevel > global::global.LEVELSTART)
		{
			Screen.showCursor = false;
			Screen.lockCursor = true;
		}
		
		if (global::global.PLATFORM < 2)
		{
			resolutions = Screen.resolutions;
			GetCurrentResolution();
		}
	}
	
	void Update()
	{
		// pause game on escape press (or back button) / unpause on re-press
		if (global::global.PLATFORM < 2 && Input.GetKeyDown(KeyCode.Escape) && menuLevel == 0 && !training.TRAININGINPROGRESS && Application.loadedLevel > 1 && !global::global.PRECACHING && !global::global.DEDICATED)
		{
			// lastMenuLevel can be 0 here. When Escape is pressed with the menu closed but the
			// opening conditions fail, such as during training, the press falls into the closing
			// branch below and stores 0. Mapping it to 1 keeps the menu from reopening as closed.
			if (lastMenuLevel == 0) lastMenuLevel = 1;
			menuLevel = lastMenuLevel;
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
		else if (Input.GetKeyDown(KeyCode.Escape) && global::global.GAMEOVERMAN != true && Application.loadedLevel > 1)
		{
			// Runs for any Escape press in levels above 1 that the opening branch did not take,
			// whether the menu is open or not, unless the game is over. The current page is
			// remembered before the menu closes.
			lastMenuLevel = menuLevel;
			menuLevel = 0;
			if (Application.loadedLevel > global::global.LEVELSTART)
			{
				Screen.showCursor = false;
				Screen.lockCursor = true;
			}
		}
		
		// At game over in gameplay levels the menu is forced shut every frame, so neither Escape
		// nor the pause button can keep it open.
		if (global::global.GAMEOVERMAN && Application.loadedLevel > global::global.LEVELSTART)
			menuLevel = 0;
		
		// Time.timeScale is written every frame. It is 0 only while a menu page is open in a
		// single-player gameplay level, and 1 in every other case. Update keeps running at scale
		// 0, so the tilt values below stay live for the g-sensor page.
		if (menuLevel > 0 && global::global.SINGLEPLAYER && Application.loadedLevel > global::global.LEVELSTART)
			Time.timeScale = 0;
		else
			Time.timeScale = 1;
		
		// g-sensor
		pos.x = (-Input.acceleration.normalized.y);
		pos.y = Input.acceleration.normalized.z + tiltPoint;

		// A sample is outside the dead zone when either axis leaves the open band between deadZone
		// and its absolute value. With deadZone -0.03, pos (0.02, -0.05) passes because y is at or
		// below -0.03. With deadZone 0 every sample passes.
		if ((pos.x >= Mathf.Abs(deadZone) || pos.x <= deadZone) || (pos.y >= Mathf.Abs(deadZone) || pos.y <= deadZone))
		{
			// Moves tiltAxis a smoothing fraction toward the sample, then clamps each axis to plus
			// or minus sensRange. Example: tiltAxis.x 0, pos.x 0.5 and smoothing 0.3 give 0.15,
			// which is within a 0.2 range.
			tiltAxis = Vector2.Lerp(tiltAxis, pos, smoothing);
			tiltAxis = new Vector2(Mathf.Clamp(tiltAxis.x, -sensRange, sensRange), Mathf.Clamp(tiltAxis.y, -sensRange, sensRange));
		}
		else
		{
			// Inside the dead zone the axis eases back toward zero at the same rate instead of
			// snapping to it. With smoothing 0.3, a value of 0.2 becomes 0.14 on the next frame.
			tiltAxis = Vector2.Lerp(tiltAxis, Vector2.zero, smoothing);
		}
		
		// outAxis works out to tiltAxis / sensRange, so the clamp above keeps each axis in -1..1.
		// With sensRange 0.2 and tiltAxis.x 0.1: rangeTenths = 2, 0.1 / 2 * 10 = 0.5.
		float rangeTenths = sensRange * 10;
		outAxis = tiltAxis / rangeTenths * 10;
	}
	
	/// <summary>
	/// Unity calls this several times per frame for layout and input events, so every page is
	/// rebuilt from scratch on each call, and a button returns true only in the pass that handles
	/// the click. Each control draws a texture first and then lays an invisible button over the
	/// same rectangle to make it clickable.
	/// </summary>
	void OnGUI()
	{
		GuiOffsetX = (Screen.width - 800) / 2;
		GuiOffsetY = (Screen.height - 480) / 2;

		// with these menu opens we just draw a 'place holder' button to toggle the menu
		switch (menuLevel)
		{
			// Closed state. On PLATFORM above 1 Update never opens the menu, so a 64-pixel pause
			// button in the screen corner reopens the last page. It appears only in levels above 1
			// while no loading, precaching or game over is under way.
			case 0:
				if (Application.loadedLevel > 1 && !Application.isLoadingLevel && global::global.PLATFORM > 1 && !global::global.PRECACHING && !global::global.GAMEOVERMAN)
				{
					GUI.DrawTexture(new Rect(0,0, 64,64), pauseOption);
					if (GUI.Button(new Rect(0,0, 64,64), string.Empty, GUIStyle.none) && menuLevel == 0 && !global::global.DEDICATED)
					{
						audio.PlayOneShot(clickSound);
						if (lastMenuLevel == 0) lastMenuLevel = 1;
						menuLevel = lastMenuLevel;
						Screen.showCursor = true;
						Screen.lockCursor = false;
					}	
				}
				break;
			
			
			case 1:
				// Main settings page. Rows step down 50 pixels from y 50 to y 400, with the label
				// on the left and the arrows or toggle starting at x 410.
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX - 40,GuiOffsetY - 40, 880, 560), backdrop);
				GUI.color = Color.green;
				GUI.Label(new Rect(GuiOffsetX + 310, GuiOffsetY + 5, 200, 50), "settings");
				GUI.color = Color.white;
				
				// local player name (applies to start menu as well)
				GUI.skin.font = mediumFont;
				GUI.Label(new Rect(GuiOffsetX + 100, GuiOffsetY + 50, 290, 50), "player name");
				// The text field caps the name at 8 characters and writes the edit straight into
				// the shared name. It is saved whenever it differs from checkForNameChange.
				global::global.LOCALNAME = GUI.TextField(new Rect(GuiOffsetX + 417, GuiOffsetY + 48, 290, 35), global::global.LOCALNAME, 8);
				if (global::global.LOCALNAME != checkForNameChange)
					PlayerPrefs.SetString("LOCALNAME", global::global.LOCALNAME);
				
				if (global::global.PLATFORM > 1)
				{
					// The arrows below wrap CONTROLTYPE between 0 and 1, so only the first two
					// names can be chosen here. The label still shows whatever index was loaded
					// from PlayerPrefs.
					string[] presets = { "g-sensor", "joypads", "joypad/swipe" };
					
					// control style
					GUI.Label(new Rect(GuiOffsetX + 56, GuiOffsetY + 100, 400, 50), "control style");
					GUI.skin.font = myFont;
					GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 105, 400, 50), string.Empty + presets[global::global.CONTROLTYPE] );
					
					GUI.skin.font = mediumFont;
					GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), arrowLeft);
					if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						// Left from 0 goes to -1 and wraps to 1. The right arrow below takes 1 to
						// 2 and wraps to 0. Each change is saved at once.
						global::global.CONTROLTYPE -= 1;
						if (global::global.CONTROLTYPE == -1)
							global::global.CONTROLTYPE = 1;
						PlayerPrefs.SetInt("CONTROLTYPE", global::global.CONTROLTYPE);
					}
					GUI.DrawTexture(new Rect(GuiOffsetX + 574, GuiOffsetY + 91, 48, 48), arrowRight);
					if (GUI.Button(new Rect(GuiOffsetX + 574, GuiOffsetY + 91, 64, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						global::global.CONTROLTYPE += 1;
						if (global::global.CONTROLTYPE == 2)
							global::global.CONTROLTYPE = 0;
						PlayerPrefs.SetInt("CONTROLTYPE", global::global.CONTROLTYPE);
					}
					
					// calibrate button for g-sensor
					if (global::global.CONTROLTYPE == 0)
					{
						// Only the g-sensor style, type 0, gets a calibrate button, which opens
						// page 2.
						GUI.DrawTexture(new Rect(GuiOffsetX + 650, GuiOffsetY + 91, 112, 48), texCalibrate);
						if (GUI.Button(new Rect(GuiOffsetX + 650, GuiOffsetY + 91, 112, 48), string.Empty, GUIStyle.none))
						{
							audio.PlayOneShot(clickSound);
							menuLevel = 2;
						}
					}
				}
				else	// adjust the mouselook speed
				{
					// turn sensitivity
					GUI.Label(new Rect(GuiOffsetX + 25, GuiOffsetY + 100, 400, 50), "turn sensitivity");
					// On PLATFORM 1 or below this row adjusts turn sensitivity instead of control
					// style.
					GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 100, 100, 50), string.Empty + global::global.ROTATESPEED);
					GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), arrowLeft);
					if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						// Cycles 1 to 9: 1 minus 1 hits 0 and wraps to 9, and 9 plus 1 hits 10 and
						// wraps to 1. The exact float compares work because each step is a whole
						// number and the default is whole.
						global::global.ROTATESPEED -= 1;
						if (global::global.ROTATESPEED == 0)
							global::global.ROTATESPEED = 9;
						PlayerPrefs.SetFloat("ROTATESPEED", global::global.ROTATESPEED);
					}
					GUI.DrawTexture(new Rect(GuiOffsetX + 490, GuiOffsetY + 91, 48, 48), arrowRight);
					if (GUI.Button(new Rect(GuiOffsetX + 490, GuiOffsetY + 91, 96, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						global::global.ROTATESPEED += 1;
						if (global::global.ROTATESPEED == 10)
							global::global.ROTATESPEED = 1;
						PlayerPrefs.SetFloat("ROTATESPEED", global::global.ROTATESPEED);
					}
				}
				
				// camera (cannot divide by ints) - just adjust selector on click
				GUI.skin.font = mediumFont;
				GUI.Label(new Rect(GuiOffsetX + 210, GuiOffsetY + 150, 200, 50), "camera");
				// CAMERA moves in steps of 5 between 5 and 20 and shows as 1 to 4. Left from 5
				// drops below 5 and wraps to 20; right from 20 goes past 20 and wraps to 5. Awake
				// does not load this key.
				GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 150, 50, 50), string.Empty + (global::global.CAMERA/5));
				GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 141, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 141, 48, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.CAMERA -= 5;
					if (global::global.CAMERA < 5)
						global::global.CAMERA = 20;	
					PlayerPrefs.SetFloat("CAMERA", global::global.CAMERA);
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 490, GuiOffsetY + 141, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 490, GuiOffsetY + 141, 96, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.CAMERA += 5;
					if (global::global.CAMERA > 20)
						global::global.CAMERA = 5;
					PlayerPrefs.SetFloat("CAMERA", global::global.CAMERA);
				}
				

				// camera speed
				GUI.Label(new Rect(GuiOffsetX + 75, GuiOffsetY + 200, 400, 50), "camera speed");
				// The value is displayed two below the stored one, so the stored range 3 to 11
				// shows as 1 to 9. Left from 3 reaches 2 and wraps to 11; right from 11 reaches 12
				// and wraps to 3.
				GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 200, 100, 50), string.Empty + (global::global.CAMERASPEED - 2));
				GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 191, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 191, 48, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.CAMERASPEED -= 1;
					if (global::global.CAMERASPEED == 2)
						global::global.CAMERASPEED = 11;
					PlayerPrefs.SetFloat("CAMERASPEED", global::global.CAMERASPEED);
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 490, GuiOffsetY + 191, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 490, GuiOffsetY + 191, 96, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.CAMERASPEED += 1;
					if (global::global.CAMERASPEED == 12)
						global::global.CAMERASPEED = 3;
					PlayerPrefs.SetFloat("CAMERASPEED", global::global.CAMERASPEED);
				}
				
				// FPS mode
				if (PlayerPrefs.GetInt("CompLevel") == 3)
				{ 
					// This toggle is unlocked only when the stored CompLevel is 3. Its state is
					// kept in the shared settings, and this class writes no PlayerPrefs key for
					// it.
					GUI.Label(new Rect(GuiOffsetX + 188, GuiOffsetY + 250, 300, 50), "fps mode");
					
					if (global::global.FPS == true)
						GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 241, 96, 48), optionOn);
					else if (global::global.FPS == false)
						GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 241, 96, 48), optionOff);
					if (GUI.Button(new Rect(GuiOffsetX + 412, GuiOffsetY + 241, 96, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						global::global.FPS = !global::global.FPS;
					}
				}
				else
				{
					GUI.Label(new Rect(GuiOffsetX + 188, GuiOffsetY + 250, 300, 50), "fps mode");
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 241, 96, 48), optionLocked);
					// RepeatButton is true on every GUI pass while it is held, so the red hint
					// shows only while the locked toggle is pressed. The colour and font are
					// restored afterwards for the rows below.
					if(GUI.RepeatButton
					  (new Rect(GuiOffsetX + 412, GuiOffsetY + 241, 96, 48), string.Empty, GUIStyle.none))
					{
						GUI.color = Color.red;
						GUI.skin.font = myFont;
						GUI.Label(new Rect(GuiOffsetX + 515, GuiOffsetY + 255, 300, 50), "complete all sectors");
						GUI.color = Color.white;
						GUI.skin.font = mediumFont;
					}
				}
				
				// heads-up-display
				GUI.Label(new Rect(GuiOffsetX + 125, GuiOffsetY + 300, 400, 50), "display hud");
				
				// The HUD state is only flipped in the shared settings; this class writes no key
				// for it.
				if (global::global.HUD == true)
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 291, 96, 48), optionOn);
				else if (global::global.HUD == false)
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 291, 96, 48), optionOff);
				if (GUI.Button(new Rect(GuiOffsetX + 412, GuiOffsetY + 291, 96, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.HUD = !global::global.HUD;
				}
				
				// transparent planes
				if (global::global.PLATFORM > 1)
				{
					// Platforms above 1 get the transparency toggle, stored as 1 or 0. Other
					// platforms get a button to the video page in the same row.
					GUI.Label(new Rect(GuiOffsetX + 20, GuiOffsetY + 350, 400, 50), "transparent fx");
					if (global::global.TRANSPARENTPLANES == true)
						GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 341, 96, 48), optionOn);
					else if (global::global.TRANSPARENTPLANES == false)
						GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 341, 96, 48), optionOff);
					if (GUI.Button(new Rect(GuiOffsetX + 412, GuiOffsetY + 341, 96, 48), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						global::global.TRANSPARENTPLANES = !global::global.TRANSPARENTPLANES;
						
						if (global::global.TRANSPARENTPLANES == false)
							PlayerPrefs.SetInt("TRANSPARENTPLANES", 0);
						else if (global::global.TRANSPARENTPLANES == true)
							PlayerPrefs.SetInt("TRANSPARENTPLANES", 1);
					}
				}
				else	// video settings
				{
					GUI.Label(new Rect(GuiOffsetX + 60, GuiOffsetY + 350, 400, 50), "video settings");
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 341, 96, 48), optionGo);
					if (GUI.Button(new Rect(GuiOffsetX + 412, GuiOffsetY + 341, 96, 48), string.Empty, GUIStyle.none))
					{
						// Refreshes currentRez from the live screen size before page 3 draws, so
						// the label starts at the resolution in use. The list itself is not
						// reloaded.
						GetCurrentResolution();
						audio.PlayOneShot(clickSound);
						menuLevel = 3;
					}
				}
				
				// sound
				GUI.Label(new Rect(GuiOffsetX + 260, GuiOffsetY + 400, 400, 50), "music");
				if (global::global.MUSIC == true)
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 391, 96, 48), optionOn);
				else if (global::global.MUSIC == false)
					GUI.DrawTexture(new Rect(GuiOffsetX + 412, GuiOffsetY + 391, 96, 48), optionOff);
				if (GUI.Button(new Rect(GuiOffsetX + 412, GuiOffsetY + 391, 112, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.MUSIC = !global::global.MUSIC;
					// Music is stored as 1 or 0.
					if (global::global.MUSIC == true) PlayerPrefs.SetInt("MUSIC", 1);
					else if (global::global.MUSIC == false) PlayerPrefs.SetInt("MUSIC", 0);
				}
				
				// sound
				GUI.Label(new Rect(GuiOffsetX + 541, GuiOffsetY + 400, 400, 50), "mute");
				if (global::global.AUDIOMUTE == true)
					GUI.DrawTexture(new Rect(GuiOffsetX + 650, GuiOffsetY + 391, 96, 48), optionOn);
				else if (global::global.AUDIOMUTE == false)
					GUI.DrawTexture(new Rect(GuiOffsetX + 650, GuiOffsetY + 391, 96, 48), optionOff);
				if (GUI.Button(new Rect(GuiOffsetX + 650, GuiOffsetY + 391, 112, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.AUDIOMUTE = !global::global.AUDIOMUTE;
					// Mute works through AudioListener.volume, which scales all audio at once.
					// This class stores no key for it.
					if (global::global.AUDIOMUTE == true) AudioListener.volume = 0;
					else if (global::global.AUDIOMUTE == false) AudioListener.volume = 1;
				}
				
				// back button - only show in-game
				if (Application.loadedLevel > 1)
				{
					GUI.color = Color.yellow;
					GUI.color = Color.white;
					GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), arrowLeft);
					if (GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), string.Empty, GUIStyle.none))
					{
						audio.PlayOneShot(clickSound);
						// This back arrow appears only in levels above 1. Closing stores the
						// current page, 1, in lastMenuLevel and relocks the cursor in gameplay
						// levels, the same as the Escape path in Update.
						lastMenuLevel = menuLevel;
						menuLevel = 0;
						
						if (Application.loadedLevel > global::global.LEVELSTART)
						{
							Screen.showCursor = false;
							Screen.lockCursor = true;
						}
					}
				}
			break;
			
			// g-sensor settings
			case 2:
				// G-sensor page, reached from the calibrate button on page 1. The values edited
				// here live in this component's fields and take effect in the next Update.
				GUI.DrawTexture(new Rect(GuiOffsetX - 40,GuiOffsetY - 40, 880, 560), backdrop);
				GUI.skin.font = mediumFont;
				GUI.color = Color.green;
				GUI.Label(new Rect(GuiOffsetX + 310, GuiOffsetY + 5, 200, 50), "g-sensor");
				// The pad drawn next is 320 pixels wide. The 32-pixel marker sits at the pad
				// centre (offset 160) plus outAxis times 70, minus 16 to centre it, so outAxis.x
				// 0.5 puts it 35 pixels right of centre.
				GUI.color = Color.white;
				
				// displayed widget
				GUI.DrawTexture(new Rect(GuiOffsetX + 450, GuiOffsetY + 60, 320, 320), tex2);
				// draggy widget
				GUI.DrawTexture(new Rect(GuiOffsetX + 450 + (160) + outAxis.x * 70 - 16, GuiOffsetY + 60 + (160) + outAxis.y * 70 - 16, 32, 32), tex);
				
				// calibrate
				GUI.DrawTexture(new Rect(GuiOffsetX + 100, GuiOffsetY + 300, 256, 96), texCalibrate);
				// While the button is held, every GUI pass takes the current raw z reading,
				// negated and not normalized, as the new rest offset and saves it. A reading of
				// -0.7 gives 0.7. With sensRange 0.2 the cap is 0.8, so a reading of -0.9 is
				// stored as 0.8.
				if (GUI.RepeatButton(new Rect(GuiOffsetX + 100, GuiOffsetY + 300, 256, 96), string.Empty, GUIStyle.none))
				{
					GUI.color = Color.grey;
					tiltPoint = Input.acceleration.z * -1;	// save this setting for next load
					
					if (tiltPoint > 1 - sensRange)
						tiltPoint = 1 - sensRange;
					
					PlayerPrefs.SetFloat("gsensor.tiltPoint", tiltPoint);
				}
				
				// deadzone
				GUI.Label(new Rect(GuiOffsetX + 30, GuiOffsetY + 100, 230, 50), "deadzone");
				// The label shows the dead zone in hundredths plus one, so 0 shows 1 and -0.04
				// shows 5.
				int deadZoneHundredths = Mathf.Abs((int)(deadZone * 100));
				GUI.Label(new Rect(GuiOffsetX + 340, GuiOffsetY + 100, 96, 64), string.Empty + (deadZoneHundredths + 1));
				GUI.DrawTexture(new Rect(GuiOffsetX + 380, GuiOffsetY + 91, 48, 48), arrowRight);
				// Right widens the dead zone by 0.01 and wraps past -0.04 back to 0. The left
				// arrow below narrows it by 0.01 and wraps past 0 to -0.04. Each change is saved
				// at once.
				if (GUI.Button(new Rect(GuiOffsetX + 380, GuiOffsetY + 91, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					deadZone -= 0.01f;
					
					if (deadZone < -0.04f)
						deadZone = 0;
					
					PlayerPrefs.SetFloat("gsensor.deadZone", deadZone);
				}
				
				GUI.DrawTexture(new Rect(GuiOffsetX + 270, GuiOffsetY + 91, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 270, GuiOffsetY + 91, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					deadZone += 0.01f;
					
					if (deadZone > 0)
						deadZone = -0.04f;
					
					PlayerPrefs.SetFloat("gsensor.deadZone", deadZone);
				}
				
				// smoothing
				GUI.Label(new Rect(GuiOffsetX + 30, GuiOffsetY + 150, 230, 50), "smoothing");
				int smoothingShown = 0;
				// smooth is the factor in tenths, and smoothingShown reverses it for display: 0.5 shows 1 and
				// 0.1 shows 5, so a higher shown number means more smoothing. A value outside 1..5
				// shows 0.
				int smooth = (int)(smoothing * 10);
				if (smooth == 5) smoothingShown = 1;
				
				else if (smooth == 4) smoothingShown = 2;

				else if (smooth == 3) smoothingShown = 3;
				
				else if (smooth == 2) smoothingShown = 4;

				else if (smooth == 1) smoothingShown = 5;
				
				GUI.Label(new Rect(GuiOffsetX + 340, GuiOffsetY + 150, 96, 64), string.Empty + smoothingShown);
				GUI.DrawTexture(new Rect(GuiOffsetX + 380, GuiOffsetY + 141, 48, 48), arrowRight);
				// Right lowers the factor and raises the shown number; from 0.1 it drops below 0.1
				// and wraps to 0.5. The left arrow raises the factor and wraps from 0.5 to 0.1.
				if (GUI.Button(new Rect(GuiOffsetX + 380, GuiOffsetY + 141, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					smoothing -= 0.1f;
					
					if (smoothing < 0.1f)
						smoothing = 0.5f;
					
					PlayerPrefs.SetFloat("gsensor.smoothing", smoothing);
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 270, GuiOffsetY + 141, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 270, GuiOffsetY + 141, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					smoothing += 0.1f;
					
					if (smoothing > 0.5f)
						smoothing = 0.1f;
					
					PlayerPrefs.SetFloat("gsensor.smoothing", smoothing);
				}
				
				// axis range
				GUI.Label(new Rect(GuiOffsetX + 30, GuiOffsetY + 200, 230, 50), "range");
				// The range is shown in tenths, 1 to 3.
				GUI.Label(new Rect(GuiOffsetX + 340, GuiOffsetY + 200, 96, 64), string.Empty + Mathf.Abs((int)(sensRange * 10)));
				GUI.DrawTexture(new Rect(GuiOffsetX + 380, GuiOffsetY + 191, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 380, GuiOffsetY + 191, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					// Right widens the range and wraps 0.3 to 0.1. The left arrow below narrows it
					// and wraps 0.1 to 0.3. Either way tiltPoint is re-capped at 1 - sensRange, so
					// a tiltPoint of 0.8 drops to 0.7 when the range becomes 0.3.
					sensRange += 0.1f;
					
					if (sensRange > 0.3f)
						sensRange = 0.1f;
					
					if (tiltPoint > 1 - sensRange)
						tiltPoint = 1 - sensRange;
					
					PlayerPrefs.SetFloat("gsensor.sensRange", sensRange);
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 270, GuiOffsetY + 191, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 270, GuiOffsetY + 191, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					sensRange -= 0.1f;
					
					if (sensRange < 0.1f)
						sensRange = 0.3f;
					
					if (tiltPoint > 1 - sensRange)
						tiltPoint = 1 - sensRange;
					
					PlayerPrefs.SetFloat("gsensor.sensRange", sensRange);
				}
				
				// back button
					GUI.color = Color.yellow;
					GUI.color = Color.white;
					GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), arrowLeft);
					if (GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), string.Empty, GUIStyle.none))
					{
						// Returns to page 1 without closing the menu.
						menuLevel = 1;
						audio.PlayOneShot(clickSound);
					}
					
			// Restores the small font after this page switched to the medium one.
			GUI.skin.font = myFont;
			break;
			
			// video settings (resolution, quality, fov)
			case 3:
				// Video page, reachable only on PLATFORM 1 or below, where Start filled
				// resolutions.
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX - 40,GuiOffsetY - 40, 880, 560), backdrop);
				GUI.color = Color.green;
				GUI.Label(new Rect(GuiOffsetX + 310, GuiOffsetY + 10, 200, 50), "settings");
				GUI.color = Color.white;
				
				// quality level
				GUI.Label(new Rect(GuiOffsetX + 16, GuiOffsetY + 100, 400, 50), "quality settings");
				GUI.skin.font = myFont;
				GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 105, 400, 50), string.Empty + QualitySettings.names[QualitySettings.GetQualityLevel()]);
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 91, 48, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					// Saves the level Unity reports after the step, not a computed one.
					QualitySettings.DecreaseLevel();
					
					PlayerPrefs.SetInt("WarscapeQuality", QualitySettings.GetQualityLevel());
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 584, GuiOffsetY + 91, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 584, GuiOffsetY + 91, 64, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					QualitySettings.IncreaseLevel();
					
					PlayerPrefs.SetInt("WarscapeQuality", QualitySettings.GetQualityLevel());
				}
				
				// resolution setting
				GUI.Label(new Rect(GuiOffsetX + 136, GuiOffsetY + 150, 400, 50), "resolution");
				GUI.skin.font = myFont;
				GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 155, 400, 50), string.Empty + resolutions[currentRez].width + " x " + resolutions[currentRez].height);
				GUI.skin.font = mediumFont;
				GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 141, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 141, 48, 48), string.Empty, GUIStyle.none))
				{
					// The arrows move the selection without wrapping and play the click only when
					// it moves. Nothing changes on screen until Apply is pressed.
					if (currentRez > 0) { audio.PlayOneShot(clickSound); currentRez--; }
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 584, GuiOffsetY + 141, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 584, GuiOffsetY + 141, 64, 48), string.Empty, GUIStyle.none))
				{
					if (currentRez < resolutions.Length - 1) { audio.PlayOneShot(clickSound); currentRez++; }
				}
				
				GUI.DrawTexture(new Rect(GuiOffsetX + 650, GuiOffsetY + 141, 112, 48), optionApply);
				if (GUI.Button(new Rect(GuiOffsetX + 650, GuiOffsetY + 141, 112, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
				    // Apply switches to the chosen size in full-screen mode and saves the height
				    // and width as separate keys.
				    Screen.SetResolution(resolutions[currentRez].width, resolutions[currentRez].height, true);
					
					PlayerPrefs.SetInt("WarscapeResolutionHeight", resolutions[currentRez].height);
					PlayerPrefs.SetInt("WarscapeResolutionWidth", resolutions[currentRez].width);
				}
				
				// field of view setting
				GUI.Label(new Rect(GuiOffsetX + 95, GuiOffsetY + 200, 300, 50), "field of view");
				GUI.Label(new Rect(GuiOffsetX + 462, GuiOffsetY + 200, 100, 50), string.Empty + global::global.FOV);
				GUI.DrawTexture(new Rect(GuiOffsetX + 410, GuiOffsetY + 191, 48, 48), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 410, GuiOffsetY + 191, 48, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					// FOV cycles 60 to 80: 60 minus 1 gives 59 and wraps to 80, and 80 plus 1
					// gives 81 and wraps to 60.
					global::global.FOV -= 1;
					if (global::global.FOV == 59)
						global::global.FOV = 80;
					
					PlayerPrefs.SetInt("FOV", global::global.FOV);
				}
				GUI.DrawTexture(new Rect(GuiOffsetX + 516, GuiOffsetY + 191, 48, 48), arrowRight);
				if (GUI.Button(new Rect(GuiOffsetX + 516, GuiOffsetY + 191, 96, 48), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					global::global.FOV += 1;
					if (global::global.FOV == 81)
						global::global.FOV = 60;
					
					PlayerPrefs.SetInt("FOV", global::global.FOV);
				}
				
				// back
				GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), arrowLeft);
				if (GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), string.Empty, GUIStyle.none))
				{
					audio.PlayOneShot(clickSound);
					// Back returns to page 1.
					menuLevel = 1;
				}
			break;
		}
		
		// exit fight via opened menu
		if (Application.loadedLevel > global::global.LEVELSTART && menuLevel == 1 )
		{
			GUI.DrawTexture(new Rect(GuiOffsetX + 30, GuiOffsetY + 388, 192, 64), exitArena);
			if (GUI.Button(new Rect(GuiOffsetX + 30, GuiOffsetY + 388, 192, 64), string.Empty, GUIStyle.none))
			{
				// Closes the menu first, so the next Update restores timeScale 1. Single-player
				// returns to LASTLEVEL. A host ends the round through the shared game-over flags,
				// which also keep the menu shut through Update. A client disconnects, allowing 200
				// milliseconds to notify the server, then loads the intro scene. In any other case
				// only the menu closes.
				menuLevel = 0;
				audio.PlayOneShot(clickSound);
				if (global::global.SINGLEPLAYER)
				{
					Application.LoadLevel(global::global.LASTLEVEL);
				}
				else if (Network.isServer)
				{
					global::global.LOCALFLAG = true;
					global::global.WINNER = 4;
					global::global.GAMEOVERMAN = true;
					global::global.SHIELD = true;
				}
				else if (Network.isClient)
				{
					Network.Disconnect(200);
					
					global::global.DEDICATED = false;			// reset this if the player was a server
					global::global.LOCALFLAG = true;			// throw flag to restore Connect menu on load
					Application.LoadLevel("Warscape_IntroScreen");
				}
					
			}
			
		}
		
		// back out of menu, when no active connection
		if (Application.loadedLevelName == "Warscape_IntroScreen" && menuLevel == 1)
		{
			GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), arrowLeft);
			// On the intro scene, the main page's top-left arrow hands control back to the Connect
			// menu by setting that menu's page to 1.
			if (GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 64, 64), string.Empty, GUIStyle.none))
			{
				menuLevel = 0;
				audio.PlayOneShot(clickSound);
				Connect.menuLevel = 1;
			}
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		// menuLevel is static and survives scene loads, so each load starts with the menu closed.
		// lastMenuLevel is kept.
		menuLevel = 0;
	}
	
	void OnApplicationPause()
	{
		// Might cause issues with pause while sinlge player trainings etc, so I excluded loading screens and deactivated it for multiplayer where you can always pause manually.
		if (Application.loadedLevel > global::global.LEVELSTART && global::global.SINGLEPLAYER && !Application.isLoadingLevel)
			menuLevel = 1;
	}

	/// <summary>
	/// Scans the whole list, so the last entry that matches the current screen size wins. With no
	/// match, currentRez keeps its previous value, which is 0 at startup. resolutions must not be
	/// null when this is called.
	/// </summary>
	public void GetCurrentResolution()
	{
		int i = 0;
		for (i = 0; i < resolutions.Length; i++)
		{
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
				currentRez = i;
		}
	}
}
