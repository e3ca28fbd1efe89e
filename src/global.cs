using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class global : MonoBehaviour
{
	[NonSerialized]
	public static string VERSION = "1.1";

	// Current choice as to whether the user wants to play single player, or multiplayer
	[NonSerialized]
	public static bool SINGLEPLAYER = true;

	// If the user sets a username, it is put here.
	[NonSerialized]
	public static string LOCALNAME = "player";

	[NonSerialized]
	public static string LOCALSTATUS = "Connected";

	[NonSerialized]
	public static int KEY;

	[NonSerialized]
	public static int WEAPON;

	/// <summary>
	/// When this is 1, losing the target or dying snaps the camera back to its fixed overview.
	/// </summary>
	[NonSerialized]
	public static int DEATHMATCH;

	[NonSerialized]
	public static int PLATFORM;

	[NonSerialized]
	public static int DEAD;

	[NonSerialized]
	public static bool KILLED;

	[NonSerialized]
	public static bool MULTIBLURB;

	// When player has a shield.
	[NonSerialized]
	public static bool SHIELD;

	[NonSerialized]
	public static bool LOCALFLAG = true;

	[NonSerialized]
	public static UnityScript.Lang.Array PLAYERSLOTS = new UnityScript.Lang.Array();

	//Exclusively for Server use.
	[NonSerialized]
	public static bool DEDICATED;

	[NonSerialized]
	public static string WHOAMI;

	[NonSerialized]
	public static int PLAYERID;

	[NonSerialized]
	public static bool LOCALPLAYERKEY;

	[NonSerialized]
	public static int LOCALSCORE;

	[NonSerialized]
	public static int LOCALPING;

	[NonSerialized]
	public static int PLAYERCOUNT;

	[NonSerialized]
	public static UnityScript.Lang.Array LEVELS = new UnityScript.Lang.Array();

	[NonSerialized]
	public static bool LOADDEFAULTLEVELDATA = true;

	[NonSerialized]
	public static string NETWORKERROR;

	[NonSerialized]
	public static string CONNECTTOIP;

	//if player has saved game in levelselect
	[NonSerialized]
	public static bool HASSAVEDGAME;

	// Current round time, counting up.
	[NonSerialized]
	public static float ROUNDTIMER;

	// Time the game has gone into over time mode for identifying a winner.
	[NonSerialized]
	public static float FINISHINGTIME;

	// Toggled when we're actually in a game.
	[NonSerialized]
	public static bool GAMEINPROGRESS;

	[NonSerialized]
	public static UnityScript.Lang.Array AINODES = new UnityScript.Lang.Array();

	[NonSerialized]
	public static int WINNER = 6;

	// how long the round is.
	[NonSerialized]
	public static float ROUNDLENGTH = 120.0f;

	// Used for DM mode, counts down from KillCount
	[NonSerialized]
	public static float SERVERCOUNTDOWN = 120;

	[NonSerialized]
	public static int NUMBEROFENEMIES;

	[NonSerialized]
	public static bool GAMEOVERMAN = true;

	[NonSerialized]
	public static int KILLCOUNT;

	[NonSerialized]
	public static UnityEngine.Vector3 BONUSSPAWNPOS;

	[NonSerialized]
	public static int CURRENTLEVEL = 5;

	/// <summary>
	/// Scene indices above this are playable levels, and the FPS readout and precache check against
	/// it.
	/// </summary>
	[NonSerialized]
	public static int LEVELSTART = 4;

	[NonSerialized]
	public static int LASTLEVEL = 1;

	[NonSerialized]
	public static int AMMO;

	[NonSerialized]
	public static int KILLCOUNTBONUS = 1;

	[NonSerialized]
	public static int MESSAGE;

	/// <summary>
	/// Until this is true, the chase camera hovers at height 115 with zero distance.
	/// </summary>
	[NonSerialized]
	public static bool PLAYERSPAWNED;

	[NonSerialized]
	public static bool PRECACHING;

	[NonSerialized]
	public static int FOV = 65;

	[NonSerialized]
	public static bool AUDIOMUTE;

	[NonSerialized]
	public static bool MUSIC = true;

	[NonSerialized]
	public static bool FPS;

	[NonSerialized]
	public static int CONTROLTYPE;

	[NonSerialized]
	public static bool GAMEHASLOADED;

	[NonSerialized]
	public static float ROTATESPEED;

	/// <summary>
	/// This is the yaw damping rate for the chase camera. At the default of 0 the camera never
	/// turns.
	/// </summary>
	[NonSerialized]
	public static float CAMERASPEED;

	/// <summary>
	/// This is the chase distance, and the camera height is this divided by 1.5.
	/// </summary>
	[NonSerialized]
	public static float CAMERA = 10;

	[NonSerialized]
	public static bool HUD = true;

	[NonSerialized]
	public static bool TRANSPARENTPLANES;

	[NonSerialized]
	public static bool VIGNETTE;

	/// <summary>
	/// With this off, a dedicated server disables its camera.
	/// </summary>
	[NonSerialized]
	public static bool DEDICATED_SERVER_RENDER_ON = true;

	[NonSerialized]
	public static bool CANSTRAFE = true;

	[NonSerialized]
	public static bool CANMOVEFWD = true;

	[NonSerialized]
	public static bool CANSTEER = true;

	[NonSerialized]
	public static bool CANFIRE = true;

	[NonSerialized]
	public static int TANKTYPE;

	[NonSerialized]
	public static UnityScript.Lang.Array TANKS = new UnityScript.Lang.Array(5);

	// What player color is being used for the tank.
	[NonSerialized]
	public static UnityEngine.Color COLOR = new UnityEngine.Color(0.564f, 0.678f, 0.91f, 1f);

	// Music toggle
	[NonSerialized]
	public static bool PLAYMUSIC = true;

	/// <summary>
	/// The coins cap this at 9999, and it is never reset here, so it carries across levels.
	/// </summary>
	[NonSerialized]
	public static int WARCOINS;

	/// <summary>
	/// Each coin adds one in Start, and this is reset to zero on every load.
	/// </summary>
	[NonSerialized]
	public static int COINCOUNT;

	[NonSerialized]
	public static int COINLEVELCOLLECTED;

	/// <summary>
	/// Only per-round state is reset here. Settings, SINGLEPLAYER and WARCOINS keep their values
	/// across loads because statics outlive the scene.
	/// </summary>
	public void Awake()
	{
		KEY = 4;
		DEAD = 0;
		WEAPON = 0;
		SHIELD = false;
		GAMEOVERMAN = false;
		WINNER = 6;
		KILLED = false;
		KILLCOUNT = 0;
		// This holds Time.time at load rather than zero.
		ROUNDTIMER = Time.time;
		PLAYERSPAWNED = false;
		COINCOUNT = 0;
		COINLEVELCOLLECTED = 0;
		CANSTEER = true;
		CANFIRE = true;
		CANMOVEFWD = true;
		CANSTRAFE = true;
	}
}
