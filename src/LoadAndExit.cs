/*
 * Runs once at startup: Awake picks a platform code and applies a stored or fixed screen
 * resolution. It then fills the shared tank and level tables with defaults, reads each saved
 * setting from PlayerPrefs into @global, writes a default back for any missing key, and appends
 * every result to outputLog. After that, Update either waits for a Fire1 press on an error screen
 * drawn by OnGUI, or starts Launchgame, which shows two splash textures and then loads the intro
 * scene. checkedAndLoaded, errorsFound and launchingGame decide which path runs, and the tables
 * must be filled before saved values are read over them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadAndExit : MonoBehaviour {

	/// <summary>
	/// Set only at the very end of Awake; Update and OnGUI do nothing until it is true.
	/// </summary>
	private bool	checkedAndLoaded = false;
	
	/// <summary>
	/// Collects one line per checked setting, either its value or an error note, and is drawn as
	/// the error screen text by OnGUI.
	/// </summary>
	private string outputLog = "";
	/// <summary>
	/// True when any saved key was missing and replaced by a default; it holds the game on the
	/// error screen until Fire1 is pressed, unless Awake clears it again for a large miss count.
	/// </summary>
	private bool errorsFound = false;
	
	public Font myFont;

	[System.NonSerialized]
	public static bool changedTheRez = false;
	
	public Texture splash1;
	public Texture splash2;
	public Texture splash1faded;
	
	
	public Texture loadScreen;
	
	public Font fontLarge;
	
	/// <summary>
	/// Guards Update so that Launchgame is started only once.
	/// </summary>
	bool launchingGame = false;

	public virtual void Awake() {
		// Platforms not listed here leave @global.PLATFORM at whatever value it already held;
		// further down, codes below 2 are treated as desktop and codes above 1 as mobile.
		switch(Application.platform) {
			case RuntimePlatform.Android : @global.PLATFORM=2; break;
			case RuntimePlatform.OSXPlayer : @global.PLATFORM=1; break;
			case RuntimePlatform.WindowsPlayer : @global.PLATFORM=0; break;
			case RuntimePlatform.WindowsEditor : @global.PLATFORM=0; break;
		}
		
		Debug.Log("Platform : "+@global.PLATFORM + " : "+ Application.platform);
		outputLog += "Platform : "+@global.PLATFORM + " : "+ Application.platform + "\n";

		if(!changedTheRez) {
			// Desktop path, which needs both stored dimensions. On a first run without them
			// nothing changes here, and the 800 and 600 defaults written later in Awake are only
			// used on a later Awake while changedTheRez is still false.
			if(PlayerPrefs.HasKey("WarscapeResolutionHeight") && PlayerPrefs.HasKey("WarscapeResolutionWidth") && @global.PLATFORM<2) {
 				// The stored quality level is applied before the resolution, with expensive
 				// changes allowed.
 				if(PlayerPrefs.HasKey("WarscapeQuality")) QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("WarscapeQuality"), true);

		 		int resY = PlayerPrefs.GetInt("WarscapeResolutionHeight");
		 		int resX = PlayerPrefs.GetInt("WarscapeResolutionWidth");
		 		
		 		// The resolution is changed when either width or height differs from the screen.
		 		if(resY != Screen.height || resX != Screen.width) {
					Debug.Log("Changing Rez to "+resX+"x"+resY);
					outputLog += "Changing Rez to "+resX+"x"+resY + "\n";
					Screen.SetResolution(resX, resY,true);
				}
				// Marked done even when the stored size already matched the screen, so the check
				// is not repeated.
				changedTheRez = true;
			} else if(@global.PLATFORM > 1) {
				Debug.Log("Changing Rez to 800x480");
				outputLog += "Changing Rez to 800x480\n";
				// Mobile ignores any stored size and uses a fixed full-screen 800x480.
				Screen.SetResolution(800, 480,true);
				changedTheRez = true;
			}
		}

		Debug.Log("Application.genuineCheckAvailable "+Application.genuineCheckAvailable);
		// The genuine check only runs on code 0, the Windows player and editor; a failed check
		// asks the application to quit.
		if(Application.genuineCheckAvailable && @global.PLATFORM == 0) {
			Debug.Log("Application.genuine "+Application.genuine);
			if(Application.genuine == false)
				Application.Quit();
		}

		// Default tank stats. Cost, Speed and FireRate are overwritten below by any saved
		// tankCost, tankSpeed or tankFireRate key, so these numbers only take effect when a key is
		// missing, and then they are also written back as the saved value.
		TankInfo t0 = new TankInfo();
		t0.Index = 0;
		t0.Name = "T3RN-1X";
		t0.Cost = 0;
		t0.Speed = 0;
		t0.FireRate = 0;
		t0.cm = "when fully upgraded, this is the fastest of the hovertanks";
		
		@global.TANKS[0] = t0;

		TankInfo t1 = new TankInfo();
		t1.Index = 1;
		t1.Name = "BR-4VO";
		t1.Cost = 300;
		t1.Speed = 1;
		t1.FireRate = 1;
		t1.cm = "this hovertank has the ability to pick up items even when it has the key!";
		
		@global.TANKS[1] = t1;

		TankInfo t2 = new TankInfo();
		t2.Index = 2;
		t2.Name = "Z3N-11";
		t2.Cost = 600;
		t2.Speed = 2;
		t2.FireRate = 2;
		t2.cm = "rapid fire as standard!";
		
		@global.TANKS[2] = t2;

		TankInfo t3 = new TankInfo();
		t3.Index = 3;
		t3.Name = "K1LO-11";
		t3.Cost = 900;
		t3.Speed = 3;
		t3.FireRate = 3;
		t3.cm = "Double Barreled Death!";
		
		@global.TANKS[3] = t3;

		TankInfo t4 = new TankInfo();
		t4.Index = 4;
		t4.Name = "Q4-77Z";
		t4.Cost = 1200;
		t4.Speed = 4;
		t4.FireRate = 3;
		t4.cm = "double barreled plasma cannon's fitted as standard";
		
		@global.TANKS[4] = t4;


		Debug.Log("Tank Defaults Loaded");
		outputLog += "Tank Defaults Loaded\n";
		
		// Level 1 starts with status 1 and levels 2 to 60 with status 0. Each call appends, so the
		// entries reach @global.LEVELS in index order and the status loop below reads keys status1
		// to status60.
		LevelDataFill(1, "Training", 1);
		LevelDataFill(2, "Warscape 1-1", 0);
		LevelDataFill(3, "Warscape 1-1", 0);
		LevelDataFill(4, "Warscape 1-1", 0);
		LevelDataFill(5, "Warscape 1-1", 0);
		LevelDataFill(6, "Warscape 1-1", 0);
		LevelDataFill(7, "Warscape 1-1", 0);
		LevelDataFill(8, "Warscape 1-1", 0);
		LevelDataFill(9, "Warscape 1-1", 0);
		LevelDataFill(10, "Warscape 1-1", 0);
		LevelDataFill(11, "Warscape 1-1", 0);
		LevelDataFill(12, "Warscape 1-1", 0);
		LevelDataFill(13, "Warscape 1-1", 0);
		LevelDataFill(14, "Warscape 1-1", 0);
		LevelDataFill(15, "Warscape 1-1", 0);
		LevelDataFill(16, "Warscape 1-1", 0);
		LevelDataFill(17, "Warscape 1-1", 0);
		LevelDataFill(18, "Warscape 1-1", 0);
		LevelDataFill(19, "Warscape 1-1", 0);
		LevelDataFill(20, "Warscape 1-1", 0);
		LevelDataFill(21, "Warscape 1-1", 0);
		LevelDataFill(22, "Warscape 1-1", 0);
		LevelDataFill(23, "Warscape 1-1", 0);
		LevelDataFill(24, "Warscape 1-1", 0);
		LevelDataFill(25, "Warscape 1-1", 0);
		LevelDataFill(26, "Warscape 1-1", 0);
		LevelDataFill(27, "Warscape 1-1", 0);
		LevelDataFill(28, "Warscape 1-1", 0);
		LevelDataFill(29, "Warscape 1-1", 0);
		LevelDataFill(30, "Warscape 1-1", 0);
		LevelDataFill(31, "Warscape 1-1", 0);
		LevelDataFill(32, "Warscape 1-1", 0);
		LevelDataFill(33, "Warscape 1-1", 0);
		LevelDataFill(34, "Warscape 1-1", 0);
		LevelDataFill(35, "Warscape 1-1", 0);
		LevelDataFill(36, "Warscape 1-1", 0);
		LevelDataFill(37, "Warscape 1-1", 0);
		LevelDataFill(38, "Warscape 1-1", 0);
		LevelDataFill(39, "Warscape 1-1", 0);
		LevelDataFill(40, "Warscape 1-1", 0);
		LevelDataFill(41, "Warscape 1-1", 0);
		LevelDataFill(42, "Warscape 1-1", 0);
		LevelDataFill(43, "Warscape 1-1", 0);
		LevelDataFill(44, "Warscape 1-1", 0);
		LevelDataFill(45, "Warscape 1-1", 0);
		LevelDataFill(46, "Warscape 1-1", 0);
		LevelDataFill(47, "Warscape 1-1", 0);
		LevelDataFill(48, "Warscape 1-1", 0);
		LevelDataFill(49, "Warscape 1-1", 0);
		LevelDataFill(50, "Warscape 1-1", 0);
		LevelDataFill(51, "Warscape 1-1", 0);
		LevelDataFill(52, "Warscape 1-1", 0);
		LevelDataFill(53, "Warscape 1-1", 0);
		LevelDataFill(54, "Warscape 1-1", 0);
		LevelDataFill(55, "Warscape 1-1", 0);
		LevelDataFill(56, "Warscape 1-1", 0);
		LevelDataFill(57, "Warscape 1-1", 0);
		LevelDataFill(58, "Warscape 1-1", 0);
		LevelDataFill(59, "Warscape 1-1", 0);
		LevelDataFill(60, "Warscape 1-1", 0);
		
		Debug.Log("Level Defaults Loaded");
		outputLog += "Level Defaults Loaded\n";
		

		// Load Saved Data
		
		int errorCount = 0;
		
		// Every block below follows one pattern. If the key exists, it is logged and usually
		// copied into @global; otherwise a default is written to PlayerPrefs, mirrored into
		// @global where this code uses one, errorsFound is set and errorCount goes up by one.
		// CompLevel, the gsensor values and several others are only checked and defaulted here,
		// never copied.
		if(PlayerPrefs.HasKey("CAMERA")) {
			Debug.Log("CAMERA SAVE OK");
			outputLog += "CAMERA OK : "+PlayerPrefs.GetFloat("CAMERA")+"\n";
			@global.CAMERA = PlayerPrefs.GetFloat("CAMERA");
		} else {
			Debug.Log("*error* in CAMERA save, default set!");
			outputLog += "*error* in CAMERA save, default set!\n";
			PlayerPrefs.SetFloat("CAMERA", 10);
			@global.CAMERA = 10;
			errorsFound = true;
			errorCount++;
		}
 
		if(PlayerPrefs.HasKey("CAMERASPEED")) {
			Debug.Log("CAMERASPEED SAVE OK");
			outputLog += "CAMERASPEED OK : "+PlayerPrefs.GetFloat("CAMERASPEED")+"\n";
			@global.CAMERASPEED = PlayerPrefs.GetFloat("CAMERASPEED");
		} else {
			Debug.Log("*error* in CAMERASPEED save, default set!");
			outputLog += "*error* in CAMERASPEED save, default set!\n";
			PlayerPrefs.SetFloat("CAMERASPEED", 7f);
			@global.CAMERASPEED = 7f;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("CompLevel")) {
			Debug.Log("CompLevel SAVE OK");
			outputLog += "CompLevel OK : "+PlayerPrefs.GetInt("CompLevel")+"\n";
		} else {
			Debug.Log("*error* in CompLevel save, default set!");
			outputLog += "*error* in CompLevel save, default set!\n";
			PlayerPrefs.SetInt("CompLevel",0);
			errorsFound = true;
			errorCount++;
		}
	
		if(PlayerPrefs.HasKey("CONNECTTOIP")) {
			Debug.Log("CONNECTTOIP SAVE OK");
			outputLog += "CONNECTTOIP OK : "+PlayerPrefs.GetString("CONNECTTOIP")+"\n";
			@global.CONNECTTOIP = PlayerPrefs.GetString("CONNECTTOIP");
		} else {
			Debug.Log("*error* in CONNECTTOIP save, default set!");
			outputLog += "*error* in CONNECTTOIP save, default set!\n";
			PlayerPrefs.SetString("CONNECTTOIP", "enter address");
			@global.CONNECTTOIP = "enter address";
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("CONTROLTYPE")) {
			Debug.Log("CONTROLTYPE SAVE OK");
			outputLog += "CONTROLTYPE OK : "+PlayerPrefs.GetInt("CONTROLTYPE")+"\n";
			@global.CONTROLTYPE = PlayerPrefs.GetInt("CONTROLTYPE");
		} else {
			Debug.Log("*error* in CONTROLTYPE save, default set!");
			outputLog += "*error* in CONTROLTYPE save, default set!\n";
			PlayerPrefs.SetInt("CONTROLTYPE", 0);
			@global.CONTROLTYPE = 0;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("FOV")) {
			Debug.Log("FOV SAVE OK");
			outputLog += "FOV OK : "+PlayerPrefs.GetInt("FOV")+"\n";
			@global.FOV = PlayerPrefs.GetInt("FOV");
		} else {
			Debug.Log("*error* in FOV save, default set!");
			outputLog += "*error* in FOV save, default set!\n";
			PlayerPrefs.SetInt("FOV", 65);
			@global.FOV = 65;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("gsensor.deadZone")) {
			Debug.Log("gsensor.deadZone SAVE OK");
			outputLog += "gsensor.deadZone OK : "+PlayerPrefs.GetFloat("gsensor.deadZone")+"\n";
		} else {
			Debug.Log("*error* in gsensor.deadZone save, default set!");
			outputLog += "*error* in gsensor.deadZone save, default set!\n";
			PlayerPrefs.SetFloat("gsensor.deadZone", -0.03f);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("gsensor.sensRange")) {
			Debug.Log("gsensor.sensRange SAVE OK");
			outputLog += "gsensor.sensRange OK : "+PlayerPrefs.GetFloat("gsensor.sensRange")+"\n";
		} else {
			Debug.Log("*error* in gsensor.sensRange save, default set!");
			outputLog += "*error* in gsensor.sensRange save, default set!\n";
			PlayerPrefs.SetFloat("gsensor.sensRange", 0.2f);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("gsensor.smoothing")) {
			Debug.Log("gsensor.smoothing SAVE OK");
			outputLog += "gsensor.smoothing OK : "+PlayerPrefs.GetFloat("gsensor.smoothing")+"\n";
		} else {
			Debug.Log("*error* in gsensor.smoothing save, default set!");
			outputLog += "*error* in gsensor.smoothing save, default set!\n";
			PlayerPrefs.SetFloat("gsensor.smoothing", 0.3f);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("gsensor.tiltPoint")) {
			Debug.Log("gsensor.tiltPoint SAVE OK");
			outputLog += "gsensor.tiltPoint OK : "+PlayerPrefs.GetFloat("gsensor.tiltPoint")+"\n";
		} else {
			Debug.Log("*error* in gsensor.tiltPoint save, default set!");
			outputLog += "*error* in gsensor.tiltPoint save, default set!\n";
			PlayerPrefs.SetFloat("gsensor.tiltPoint", 0.65f);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("LOCALNAME")) {
			Debug.Log("LOCALNAME SAVE OK");
			outputLog += "LOCALNAME OK : "+PlayerPrefs.GetString("LOCALNAME")+"\n";
			@global.LOCALNAME = PlayerPrefs.GetString("LOCALNAME");
		} else {
			Debug.Log("*error* in LOCALNAME save, default set!");
			outputLog += "*error* in LOCALNAME save, default set!\n";
			PlayerPrefs.SetString("LOCALNAME", "Player");
			@global.LOCALNAME = "Player";
			errorsFound = true;
			errorCount++;
		}
		
		int music;
		if(PlayerPrefs.HasKey("MUSIC")) {
			Debug.Log("MUSIC SAVE OK");
			outputLog += "MUSIC OK : "+PlayerPrefs.GetInt("MUSIC")+"\n";
			music = PlayerPrefs.GetInt("MUSIC");
			// Only 0 and 1 are mapped; any other stored number leaves @global.MUSIC unchanged and
			// is not counted as an error.
			if(music == 0)
				@global.MUSIC = false;
			else if(music == 1)
				@global.MUSIC = true;
		} else {
			Debug.Log("*error* in MUSIC save, default set!");
			outputLog += "*error* in MUSIC save, default set!\n";
			PlayerPrefs.SetInt("MUSIC", 1);
			@global.MUSIC = true;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("passWordSave")) {
			Debug.Log("passWordSave SAVE OK");
			outputLog += "passWordSave OK : "+PlayerPrefs.GetString("passWordSave")+"\n";
		} else {
			Debug.Log("*error* in passWordSave save, default set!");
			outputLog += "*error* in passWordSave save, default set!\n";
			// An empty string still counts as a present key on the next run, so this default is
			// written only once.
			PlayerPrefs.SetString("passWordSave", "");
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("ROTATESPEED")) {
			Debug.Log("ROTATESPEED SAVE OK");
			outputLog += "ROTATESPEED OK : "+PlayerPrefs.GetFloat("ROTATESPEED")+"\n";
			@global.ROTATESPEED = PlayerPrefs.GetFloat("ROTATESPEED");
		} else {
			Debug.Log("*error* in ROTATESPEED save, default set!");
			outputLog += "*error* in ROTATESPEED save, default set!\n";
			PlayerPrefs.SetFloat("ROTATESPEED", 3f);
			@global.ROTATESPEED = 3f;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("savedgameflag")) {
			Debug.Log("savedgameflag SAVE OK");
			outputLog += "savedgameflag OK : "+PlayerPrefs.GetString("savedgameflag")+"\n";
		} else {
			Debug.Log("*error* in savedgameflag save, default set!");
			outputLog += "*error* in savedgameflag save, default set!\n";
			PlayerPrefs.SetString("savedgameflag", "true");
			errorsFound = true;
			errorCount++;
		}
		
		outputLog += "Level status : ";
		string currentPref;
		// Keys are built from each level's index, so index 7 reads status7; a missing key stores
		// the status set by LevelDataFill, which is 1 for level 1 and 0 for the rest.
		foreach(LevelInfo level in @global.LEVELS){
			currentPref = "status"+level.index;

			if(PlayerPrefs.HasKey(currentPref)) {
				outputLog += ""+PlayerPrefs.GetInt(currentPref)+" ";
				level.status = PlayerPrefs.GetInt(currentPref);
			} else {
				Debug.Log("*error* in status"+currentPref+" save, default set!");
				outputLog += "X ";
				PlayerPrefs.SetInt(currentPref, level.status);
				errorsFound = true;
				errorCount++;
			}
		}
		outputLog += "\n";

		// The tank loops rely on every @global.TANKS slot being filled above. A null entry would
		// throw when tank.Index is read.
		outputLog += "tankCost : ";
		foreach(TankInfo tank in @global.TANKS){
			// For example, tank 3 reads tankCost3 and, if that key is missing, saves the 900 set
			// in the table above.
			currentPref = "tankCost"+tank.Index;

			if(PlayerPrefs.HasKey(currentPref)) {
				Debug.Log(""+currentPref+" SAVE OK");
				outputLog += ""+PlayerPrefs.GetInt(currentPref)+" ";
				tank.Cost = PlayerPrefs.GetInt(currentPref);
			} else {
				Debug.Log("*error* in "+currentPref+" save, default set!");
				outputLog += "X ";
				PlayerPrefs.SetInt(currentPref, tank.Cost);
				errorsFound = true;
				errorCount++;
			}
		}
		outputLog += "\n";
		
		outputLog += "tankFireRate : ";
		// tankFireRate and tankSpeed use the float accessors of PlayerPrefs, while tankCost uses
		// the int ones.
		foreach(TankInfo tank in @global.TANKS){
			currentPref = "tankFireRate"+tank.Index;

			if(PlayerPrefs.HasKey(currentPref)) {
				Debug.Log(""+currentPref+" SAVE OK");
				outputLog += ""+PlayerPrefs.GetFloat(currentPref)+" ";
				tank.FireRate = PlayerPrefs.GetFloat(currentPref);
			} else {
				Debug.Log("*error* in "+currentPref+" save, default set!");
				outputLog += "X ";
				PlayerPrefs.SetFloat(currentPref, tank.FireRate);
				errorsFound = true;
				errorCount++;
			}
		}
		outputLog += "\n";
		
		outputLog += "tankSpeed : ";
		foreach(TankInfo tank in @global.TANKS){
			currentPref = "tankSpeed"+tank.Index;

			if(PlayerPrefs.HasKey(currentPref)) {
				Debug.Log(""+currentPref+" SAVE OK");
				outputLog += ""+PlayerPrefs.GetFloat(currentPref)+" ";
				tank.Speed = PlayerPrefs.GetFloat(currentPref);
			} else {
				Debug.Log("*error* in "+currentPref+" save, default set!");
				outputLog += "X ";
				PlayerPrefs.SetFloat(currentPref, tank.Speed);
				errorsFound = true;
				errorCount++;
			}
		}
		outputLog += "\n";
		
		if(PlayerPrefs.HasKey("TANKTYPE")) {
			Debug.Log("TANKTYPE SAVE OK");
			outputLog += "TANKTYPE OK : "+PlayerPrefs.GetInt("TANKTYPE")+"\n";
			@global.TANKTYPE = PlayerPrefs.GetInt("TANKTYPE");
		} else {
			Debug.Log("*error* in TANKTYPE save, default set!");
			outputLog += "*error* in TANKTYPE save, default set!\n";
			PlayerPrefs.SetInt("TANKTYPE", 0);
			@global.TANKTYPE = 0;
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("VERSION")) {
			Debug.Log("VERSION SAVE OK");
			outputLog += "VERSION OK : "+PlayerPrefs.GetString("VERSION")+"\n";
		} else {
			Debug.Log("*error* in VERSION save, default set!");
			outputLog += "*error* in VERSION save, default set!\n";
			// A missing VERSION is filled with @global.VERSION; a present one is only logged and
			// is never compared with it.
			PlayerPrefs.SetString("VERSION", @global.VERSION);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("WARCOINS")) {
			Debug.Log("WARCOINS SAVE OK");
			outputLog += "WARCOINS OK : "+PlayerPrefs.GetInt("WARCOINS")+"\n";
			@global.WARCOINS = PlayerPrefs.GetInt("WARCOINS");
		} else {
			Debug.Log("*error* in WARCOINS save, default set!");
			outputLog += "*error* in WARCOINS save, default set!\n";
			PlayerPrefs.SetInt("WARCOINS", 0);
			@global.WARCOINS = 0;
			errorsFound = true;
			errorCount++;
		}
		

		if(PlayerPrefs.HasKey("WarscapeQuality")) {
			Debug.Log("WarscapeQuality SAVE OK");
			outputLog += "WarscapeQuality OK : "+PlayerPrefs.GetInt("WarscapeQuality")+"\n";
		} else {
			Debug.Log("*error* in WarscapeQuality save, default set!");
			outputLog += "*error* in WarscapeQuality save, default set!\n";
			// Default quality 2 is saved here but not applied now; the quality branch near the top
			// only applies it on a later Awake that also finds both resolution keys.
			PlayerPrefs.SetInt("WarscapeQuality", 2);
			errorsFound = true;
			errorCount++;
		}



		if(PlayerPrefs.HasKey("WarscapeResolutionHeight")) {
			Debug.Log("WarscapeResolutionHeight SAVE OK");
			outputLog += "WarscapeResolutionHeight OK : "+PlayerPrefs.GetInt("WarscapeResolutionHeight")+"\n";
		} else {
			Debug.Log("*error* in WarscapeResolutionHeight save, default set!");
			outputLog += "*error* in WarscapeResolutionHeight save, default set!\n";
			PlayerPrefs.SetInt("WarscapeResolutionHeight", 600);
			errorsFound = true;
			errorCount++;
		}
		
		if(PlayerPrefs.HasKey("WarscapeResolutionWidth")) {
			Debug.Log("WarscapeResolutionWidth SAVE OK");
			outputLog += "WarscapeResolutionWidth OK : "+PlayerPrefs.GetInt("WarscapeResolutionWidth")+"\n";
		} else {
			Debug.Log("*error* in WarscapeResolutionWidth save, default set!");
			outputLog += "*error* in WarscapeResolutionWidth save, default set!\n";
			PlayerPrefs.SetInt("WarscapeResolutionWidth", 800);
			errorsFound = true;
			errorCount++;
		}
		
		
		if(PlayerPrefs.HasKey("TRANSPARENTPLANES")) {
			Debug.Log("TRANSPARENTPLANES SAVE OK");
			outputLog += "TRANSPARENTPLANES OK : "+PlayerPrefs.GetInt("TRANSPARENTPLANES")+"\n";
			int transparentPlanes;
			transparentPlanes = PlayerPrefs.GetInt("TRANSPARENTPLANES");
			// As with MUSIC, only 0 and 1 are mapped and any other stored number leaves the global
			// unchanged.
			if(transparentPlanes == 0)
				@global.TRANSPARENTPLANES = false;
			else if(transparentPlanes == 1)
				@global.TRANSPARENTPLANES = true;
		} else {
			Debug.Log("*error* in TRANSPARENTPLANES save, default set!");
			outputLog += "*error* in TRANSPARENTPLANES save, default set!\n";
			PlayerPrefs.SetInt("TRANSPARENTPLANES", 0);
			@global.TRANSPARENTPLANES = false;
			errorsFound = true;
			errorCount++;
		}
		
		if(errorsFound)
			outputLog += "errors found and corrected in save game\n";
		
		// With more than 20 misses, errorsFound is cleared and the game launches as normal. With
		// no saved keys, the 60 level statuses alone push the count past 20, so that case skips
		// the error screen, while a few lost keys (say 3) still show it. The corrected-save line
		// is added to outputLog either way.
		if(errorCount>20)errorsFound = false;

		checkedAndLoaded = true;
	}

	/// <summary>
	/// Once Awake is done there are two exclusive paths: with errorsFound the log stays on screen
	/// until Fire1 is pressed, and without it Launchgame starts once.
	/// </summary>
	public virtual void Update() {
		// Click to Exit Error screen
		if(!Application.isLoadingLevel && errorsFound && checkedAndLoaded)
			if(Input.GetButtonDown("Fire1"))
				UnityEngine.Application.LoadLevel("Warscape_IntroScreen");

		// launchingGame is set before the coroutine starts, so later frames don't start a second
		// one during its waits.
		if(!Application.isLoadingLevel && checkedAndLoaded && !errorsFound && !launchingGame) {
			launchingGame = true;
			StartCoroutine(Launchgame());
		}
	}
	
	/// <summary>
	/// Timeline: 1 s with no splash, splash1 for 3 s, 1 s blank, splash2 for 1 s, then the intro
	/// scene loads, about 6 s in all. It writes to the guiTexture of this GameObject, so one must
	/// be attached.
	/// </summary>
	public virtual IEnumerator Launchgame() {
		yield return new WaitForSeconds(1f);

		guiTexture.texture = splash1;
		yield return new WaitForSeconds(3f);
		guiTexture.texture = null;
		yield return new WaitForSeconds(1f);
		guiTexture.texture = splash2;
		yield return new WaitForSeconds(1f);
		UnityEngine.Application.LoadLevel("Warscape_IntroScreen");
	}

	public virtual void OnGUI() {
		if(checkedAndLoaded) {
			// While a level load is in progress, after Launchgame or a Fire1 press, splash2 is
			// kept on screen.
			if(Application.isLoadingLevel) {
				guiTexture.texture = splash2;
			} else if(errorsFound) {
				// Error screen: the faded splash with the whole outputLog drawn over it in myFont
				// on every GUI event.
				guiTexture.texture = splash1faded;
				GUI.skin.font = myFont;
				GUILayout.Label (outputLog);
			}
		}
	}

	public virtual void LevelDataFill(int index, string levelName, int status) {
		LevelInfo level = new LevelInfo();
		level.lname = levelName;
		level.index = index;
		level.status = status;
		@global.LEVELS.Add(level);
	}

}
