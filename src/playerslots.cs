/*
 * Runs the networked lobby for up to four players on a Unity legacy-networking server and its
 * clients, and draws that lobby with immediate-mode GUI. The server owns the slot list in
 * global.PLAYERSLOTS. It changes that list through the addPlayer, PlayerUpdates and playerLeft
 * RPCs, then rebroadcasts all of it with SendEntirePlayerListToClients, and clients rebuild their
 * copy from that broadcast. Ready states, the launch countdown, level and game-type choices, and
 * the round timer travel over this component's networkView. It lives across scene loads, so this
 * shared global state carries from the lounge into the upgrades screen and back.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class playerslots : MonoBehaviour
{
	/// <summary>
	/// Build version the server reported in its last slot broadcast. It stays null until the first
	/// ClientPlayerSlotsAdd arrives, and OnGUI only compares versions once it is set.
	/// </summary>
	public static string serverVersionInfo;

	public Texture[] texTankType;

	/// <summary>
	/// Launch state shared by every instance: 0 means idle, 1 means the countdown is running after
	/// LaunchGameSync(1), and 2 is set once the server fires LaunchGame at the end of the
	/// countdown.
	/// </summary>
	public static int launchingGame;

	/// <summary>
	/// Time.time at which the current countdown began; LaunchGameSync and OnLevelWasLoaded reset
	/// it.
	/// </summary>
	public static float preLaunchTimer;

	/// <summary>
	/// Countdown length in seconds, added to preLaunchTimer to find when the server launches.
	/// </summary>
	public static float preLaunchCountdown = 4f;

	/// <summary>
	/// Minimum gap in seconds between accepted presses of the client Ready button. The constructor
	/// sets it to 1.
	/// </summary>
	private float readyAntiSpam;

	private float readyAntiSpamTimer;

	public Font myFont;

	public Font mediumFont;

	public Font largeFont;

	public float GuiOffsetX;

	public float GuiOffsetY;

	/// <summary>
	/// 0 shows the lobby with its slots and buttons; 1 shows the host settings page. Only the
	/// server's Options button sets it to 1.
	/// </summary>
	public int menuLevel;

	public Texture[] SpeedUpgradeTex;

	public Texture[] FireUpgradeTex;

	public Texture[] platformTex;

	public Texture backPlateTex;

	public Texture buttonLaunch;

	public Texture buttonReady;

	public Texture buttonDisconnect;

	public Texture buttonTanks;

	public Texture waitingforplayerTex;

	public Texture buttonBack;

	public Texture buttonOptions;

	public Texture arrowLeft;

	public Texture arrowRight;

	public Texture backdrop;

	public Texture optionOn;

	public Texture optionOff;

	public AudioClip clickSound;

	/// <summary>
	/// Throttle for the round-countdown sync in OnSerializeNetworkView: the server writes at most
	/// once per this many seconds (1, set in the constructor), counted from timeSyncDelayTimer.
	/// </summary>
	private float timeSyncDelay;

	private float timeSyncDelayTimer;

	/// <summary>
	/// Definition of the locally chosen tank, read from global.TANKS[global.TANKTYPE]. It is looked
	/// up again before each send so that Speed and FireRate match the current TANKTYPE.
	/// </summary>
	private TankInfo tankInstance;

	public playerslots()
	{
		this.readyAntiSpam = 1f;
		this.timeSyncDelay = 1f;
		// The tank lookup runs at construction, so global.TANKS must already hold an entry at
		// index global.TANKTYPE when this component is created.
		this.tankInstance = (TankInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.TANKS[global.TANKTYPE], typeof(TankInfo));
	}

	public virtual void Awake()
	{
		// Starts the throttle window, so the first countdown write can happen one second after
		// Awake at the earliest.
		this.timeSyncDelayTimer = Time.time;
		global.GAMEINPROGRESS = false;
		// LOCALFLAG arms the one-shot announce step in Update: it makes the host fill slot 0, or
		// the client send its PlayerUpdates once.
		global.LOCALFLAG = true;
		// -1 tells Unity never to dim the screen while in the lobby; OnLevelWasLoaded sets it back
		// to 30 when this object is torn down.
		Screen.sleepTimeout = -1;
		// The object is kept across scene loads so that its networkView, its RPC handlers and the
		// lobby timers stay alive through the upgrades screen and the match.
		UnityEngine.Object.DontDestroyOnLoad(this);
		if (global.SINGLEPLAYER)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.readyAntiSpamTimer = Time.time;
		// The four empty slots are created only when the shared list is empty, so coming back to
		// the lounge does not add duplicates.
		if (global.PLAYERSLOTS.length == 0)
		{
			this.FillUpSlots();
		}
		playerslots.launchingGame = 0;
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}

	public virtual void Update()
	{
		// While a level is loading, nothing is sent; lobby traffic is handled only in the lounge
		// scene.
		if (!Application.isLoadingLevel)
		{
			if (Application.loadedLevelName == "Warscape_Lounge")
			{
				// A listen server, not a dedicated one, takes slot 0 for itself. LOCALFLAG limits
				// this to once until something sets the flag again, such as the Back button on the
				// settings page.
				if (Network.peerType == NetworkPeerType.Server && !global.DEDICATED && global.LOCALFLAG)
				{
					// Fixed index 0: FillUpSlots guarantees that the list already has four entries
					// on the server.
					PlayerInfo hostInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.PLAYERSLOTS[0], typeof(PlayerInfo));
					hostInfo.ipAdd = Network.player.externalIP;
					hostInfo.status = "Ready";
					hostInfo.username = global.LOCALNAME;
					hostInfo.score = global.LOCALSCORE;
					hostInfo.slotFree = false;
					hostInfo.typeOfTank = global.TANKTYPE;
					this.tankInstance = (TankInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.TANKS[global.TANKTYPE], typeof(TankInfo));
					hostInfo.tanksSpeed = this.tankInstance.Speed;
					hostInfo.tanksFireSpeed = this.tankInstance.FireRate;
					hostInfo.clientType = global.PLATFORM;
					// The host always plays as "tank0" with PLAYERID 0, matching the index of slot
					// 0.
					global.WHOAMI = "tank0";
					global.PLAYERID = 0;
					// Game-in-progress state and the full slot list are pushed to all clients
					// right after the host fills its own slot.
					this.networkView.RPC("GameInProgress", RPCMode.Others, global.GAMEINPROGRESS);
					this.SendEntirePlayerListToClients();
					global.LOCALFLAG = false;
				}
				// A client reports its name, ping, status, score and tank stats to the server once
				// per arming of LOCALFLAG. The server stores them in PlayerUpdates and echoes the
				// whole list back.
				if (Network.peerType == NetworkPeerType.Client && global.LOCALFLAG)
				{
					// Network.connections[0] is the client's single connection, which is the
					// server.
					global.LOCALPING = Network.GetLastPing(Network.connections[0]);
					this.tankInstance = (TankInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.TANKS[global.TANKTYPE], typeof(TankInfo));
					this.networkView.RPC("PlayerUpdates", RPCMode.Server, Network.player, global.LOCALNAME, global.LOCALPING, global.LOCALSTATUS, global.LOCALSCORE, global.TANKTYPE, this.tankInstance.Speed, this.tankInstance.FireRate);
					global.LOCALFLAG = false;
				}
				// Auto-launch exists only on a dedicated server and only with more than one
				// counted player.
				if (Network.peerType == NetworkPeerType.Server && global.PLAYERCOUNT > 1 && global.DEDICATED)
				{
					int readyCount = 0;
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(global.PLAYERSLOTS);
					while (enumerator.MoveNext())
					{
						PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(PlayerInfo));
						// Slots are matched by the exact string "Ready". Clients send "Ready" or
						// "not ready", and free slots hold "Disconnected", so only ready players
						// are counted.
						if (playerInfo.status == "Ready")
						{
							readyCount++;
						}
					}
					// The countdown starts when the ready count equals PLAYERCOUNT - 1. For
					// example, with PLAYERCOUNT 3 it starts once two slots are Ready. Because
					// launchingGame must be 0, it is not restarted while already running.
					if (readyCount == global.PLAYERCOUNT - 1 && playerslots.launchingGame == 0)
					{
						this.networkView.RPC("LaunchGameSync", RPCMode.All, 1);
					}
					else if (readyCount != global.PLAYERCOUNT - 1 && playerslots.launchingGame > 0)
					{
						this.networkView.RPC("LaunchGameSync", RPCMode.All, 0);
					}
				}
			}
		}
	}

	public virtual void LateUpdate()
	{
		// On a dedicated server outside the lounge, when only one player remains counted, this
		// sets the end-of-game globals on every LateUpdate and re-arms LOCALFLAG for the return to
		// the lobby.
		if (global.PLAYERCOUNT == 1 && global.DEDICATED && Network.peerType == NetworkPeerType.Server && Application.loadedLevelName != "Warscape_Lounge")
		{
			global.LOCALFLAG = true;
			global.WINNER = 4;
			global.GAMEOVERMAN = true;
			global.SHIELD = true;
		}
	}

	public virtual void OnGUI()
	{
		// The layout is a fixed 800x480 canvas centred on screen. The subtraction is divided as an
		// int before becoming a float: on a 1024x768 screen the offset is (112, 144), and on a
		// 1025-wide screen it is still 112.
		this.GuiOffsetX = (Screen.width - 800) / 2;
		this.GuiOffsetY = (Screen.height - 480) / 2;
		GUI.skin.font = this.myFont;
		// Lobby GUI draws only while connected, in the lounge scene, and not during a load. The
		// cursor is forced visible on every frame because the match scenes may hide or lock it.
		if (Network.peerType != NetworkPeerType.Disconnected && Application.loadedLevelName == "Warscape_Lounge" && !Application.isLoadingLevel)
		{
			Screen.showCursor = true;
			Screen.lockCursor = false;
			if (this.menuLevel == 0)
			{
				if (global.PLAYERSLOTS != null)
				{
					// Only clients check the version. A mismatch reported by the server ends the
					// session: the client disconnects, stores the message in NETWORKERROR, loads
					// the intro scene and destroys this object, then returns right away so nothing
					// else is drawn this frame.
					if (playerslots.serverVersionInfo != null && global.VERSION != playerslots.serverVersionInfo && Network.peerType == NetworkPeerType.Client)
					{
						global.NETWORKERROR = Boo.Lang.Runtime.RuntimeServices.op_Addition("Server version mismatch. Server is ", playerslots.serverVersionInfo);
						Network.Disconnect(200);
						global.DEDICATED = false;
						global.LOCALFLAG = true;
						Application.LoadLevel("Warscape_IntroScreen");
						UnityEngine.Object.Destroy(base.gameObject);
						return;
					}
					// The four slots are drawn in a 2x2 grid of 400x200 plates: slot 0 top-left, 1
					// top-right, 2 bottom-left, 3 bottom-right. Each slot has its own text colour.
					// A slot whose status is "Disconnected" shows the waiting texture instead.
					PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.PLAYERSLOTS[0], typeof(PlayerInfo));
					if (playerInfo.status != "Disconnected")
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 0f, 400f, 200f), this.backPlateTex);
						// Slot k draws texTankType entry typeOfTank + 5k. For example, slot 2 with
						// tank type 3 uses index 13. Out-of-range indices draw nothing, through
						// DrawIndexedTexture.
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 49f, this.GuiOffsetY + 0f, 300f, 200f), this.texTankType, playerInfo.typeOfTank);
						// Speed and fire rate are cast to int, dropping the fraction, and used as
						// indices into the upgrade-bar texture arrays. A speed of 2.9 shows bar
						// texture 2.
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 72f, this.GuiOffsetY + 164f, 256f, 16f), this.SpeedUpgradeTex, (int)playerInfo.tanksSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 72f, this.GuiOffsetY + 180f, 256f, 16f), this.FireUpgradeTex, (int)playerInfo.tanksFireSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 15f, this.GuiOffsetY + 100f, 64f, 64f), this.platformTex, playerInfo.clientType);
						GUI.color = Color.blue;
						GUI.skin.font = this.mediumFont;
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 0f, 300f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo.username));
						GUI.Label(new Rect(this.GuiOffsetX + 350f, this.GuiOffsetY + 0f, 100f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo.score));
						GUI.skin.font = this.myFont;
						GUI.color = Color.white;
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 30f, 200f, 30f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo.status));
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 50f, 200f, 30f), Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo.ping), " ms"));
					}
					else
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 0f, 400f, 200f), this.waitingforplayerTex);
					}
					PlayerInfo playerInfo2 = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.PLAYERSLOTS[1], typeof(PlayerInfo));
					if (playerInfo2.status != "Disconnected")
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 399f, this.GuiOffsetY + 0f, 400f, 200f), this.backPlateTex);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 449f, this.GuiOffsetY + 0f, 300f, 200f), this.texTankType, playerInfo2.typeOfTank + 5);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 472f, this.GuiOffsetY + 164f, 256f, 16f), this.SpeedUpgradeTex, (int)playerInfo2.tanksSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 472f, this.GuiOffsetY + 180f, 256f, 16f), this.FireUpgradeTex, (int)playerInfo2.tanksFireSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 415f, this.GuiOffsetY + 100f, 64f, 64f), this.platformTex, playerInfo2.clientType);
						GUI.color = Color.red;
						GUI.skin.font = this.mediumFont;
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 0f, 300f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo2.username));
						GUI.Label(new Rect(this.GuiOffsetX + 750f, this.GuiOffsetY + 0f, 100f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo2.score));
						GUI.skin.font = this.myFont;
						GUI.color = Color.white;
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 30f, 300f, this.GuiOffsetY + 30f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo2.status));
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 50f, 300f, this.GuiOffsetY + 30f), Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo2.ping), " MS"));
					}
					else
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 399f, this.GuiOffsetY + 0f, 400f, 200f), this.waitingforplayerTex);
					}
					PlayerInfo playerInfo3 = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.PLAYERSLOTS[2], typeof(PlayerInfo));
					if (playerInfo3.status != "Disconnected")
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 199f, 400f, 200f), this.backPlateTex);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 49f, this.GuiOffsetY + 199f, 300f, 200f), this.texTankType, playerInfo3.typeOfTank + 10);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 72f, this.GuiOffsetY + 364f, 256f, 16f), this.SpeedUpgradeTex, (int)playerInfo3.tanksSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 72f, this.GuiOffsetY + 380f, 256f, 16f), this.FireUpgradeTex, (int)playerInfo3.tanksFireSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 15f, this.GuiOffsetY + 300f, 64f, 64f), this.platformTex, playerInfo3.clientType);
						GUI.color = Color.green;
						GUI.skin.font = this.mediumFont;
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 200f, 300f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo3.username));
						GUI.Label(new Rect(this.GuiOffsetX + 350f, this.GuiOffsetY + 200f, 100f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo3.score));
						GUI.skin.font = this.myFont;
						GUI.color = Color.white;
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 230f, 300f, 20f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo3.status));
						GUI.Label(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 250f, 300f, 20f), Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo3.ping), " MS"));
					}
					else
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 0f, this.GuiOffsetY + 199f, 400f, 200f), this.waitingforplayerTex);
					}
					PlayerInfo playerInfo4 = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.PLAYERSLOTS[3], typeof(PlayerInfo));
					if (playerInfo4.status != "Disconnected")
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 399f, this.GuiOffsetY + 199f, 400f, 200f), this.backPlateTex);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 449f, this.GuiOffsetY + 199f, 300f, 200f), this.texTankType, playerInfo4.typeOfTank + 15);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 472f, this.GuiOffsetY + 364f, 256f, 16f), this.SpeedUpgradeTex, (int)playerInfo4.tanksSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 472f, this.GuiOffsetY + 380f, 256f, 16f), this.FireUpgradeTex, (int)playerInfo4.tanksFireSpeed);
						this.DrawIndexedTexture(new Rect(this.GuiOffsetX + 415f, this.GuiOffsetY + 300f, 64f, 64f), this.platformTex, playerInfo4.clientType);
						GUI.color = Color.yellow;
						GUI.skin.font = this.mediumFont;
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 200f, 240f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo4.username));
						GUI.Label(new Rect(this.GuiOffsetX + 750f, this.GuiOffsetY + 200f, 100f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo4.score));
						GUI.skin.font = this.myFont;
						GUI.color = Color.white;
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 230f, 300f, 20f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo4.status));
						GUI.Label(new Rect(this.GuiOffsetX + 400f, this.GuiOffsetY + 250f, 300f, 20f), Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, playerInfo4.ping), " MS"));
					}
					else
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 399f, this.GuiOffsetY + 199f, 400f, 200f), this.waitingforplayerTex);
					}
					// The "game in progress" notice is drawn over the slot grid while the server
					// reports a running match, so late joiners wait here.
					if (global.GAMEINPROGRESS)
					{
						GUI.Box(new Rect(this.GuiOffsetX + 65f, this.GuiOffsetY + 160f, 670f, 125f), string.Empty);
						GUI.color = Color.red;
						GUI.skin.font = this.largeFont;
						GUI.Label(new Rect(this.GuiOffsetX + 75f, this.GuiOffsetY + 170f, 740f, 100f), "game in progress");
						GUI.Label(new Rect(this.GuiOffsetX + 187f, this.GuiOffsetY + 230f, 740f, 100f), "please wait");
						GUI.color = Color.white;
					}
					// Only a listen-server host gets a manual Launch button. Pressing it starts
					// the level stored in CURRENTLEVEL on every peer at once, with no countdown.
					if (Network.peerType == NetworkPeerType.Server && !global.DEDICATED)
					{
						GUI.color = Color.white;
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 604f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonLaunch);
						if (GUI.Button(new Rect(this.GuiOffsetX + 604f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none))
						{
							this.audio.PlayOneShot(this.clickSound);
							this.networkView.RPC("LaunchGame", RPCMode.All, global.CURRENTLEVEL);
						}
					}
					// The countdown shows only to peers whose own status is "Ready".
					if (playerslots.launchingGame > 0 && global.LOCALSTATUS == "Ready")
					{
						// Seconds left = 4 + start time - now, parsed to an integer. For example,
						// started at 10.0 and now 11.3 gives 2.7, which shows as 2. Only the
						// server acts when it reaches 0 or less: it sets launchingGame to 2 and
						// broadcasts LaunchGame.
						int secondsLeft = UnityBuiltins.parseInt(playerslots.preLaunchCountdown + playerslots.preLaunchTimer - Time.time);
						if (Network.peerType == NetworkPeerType.Server && secondsLeft <= 0)
						{
							secondsLeft = 0;
							playerslots.launchingGame = 2;
							this.networkView.RPC("LaunchGame", RPCMode.All, global.CURRENTLEVEL);
						}
						GUI.skin.font = this.largeFont;
						GUI.Label(new Rect(this.GuiOffsetX + 374f, this.GuiOffsetY + 174f, 50f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, secondsLeft));
					}
					if (Network.peerType == NetworkPeerType.Client)
					{
						GUI.color = Color.white;
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 604f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonReady);
						// A click counts only once more than readyAntiSpam seconds have passed
						// since the last accepted click. With the last click at 20.0, a click at
						// 20.6 is ignored and one at 21.1 is accepted.
						if (GUI.Button(new Rect(this.GuiOffsetX + 604f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none) && !(this.readyAntiSpam + this.readyAntiSpamTimer >= Time.time))
						{
							this.audio.PlayOneShot(this.clickSound);
							this.readyAntiSpamTimer = Time.time;
							// The status switches only between "Ready" and "not ready". Any other
							// value, such as "Disconnected", is left as it is but still sent.
							if (global.LOCALSTATUS == "Ready")
							{
								global.LOCALSTATUS = "not ready";
							}
							else if (global.LOCALSTATUS == "not ready")
							{
								global.LOCALSTATUS = "Ready";
							}
							global.LOCALPING = Network.GetLastPing(Network.connections[0]);
							this.tankInstance = (TankInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.TANKS[global.TANKTYPE], typeof(TankInfo));
							this.networkView.RPC("PlayerUpdates", RPCMode.Server, Network.player, global.LOCALNAME, global.LOCALPING, global.LOCALSTATUS, global.LOCALSCORE, global.TANKTYPE, this.tankInstance.Speed, this.tankInstance.FireRate);
						}
					}
				}
				// The Disconnect button is drawn even before the slot list exists. It clears
				// DEDICATED, re-arms LOCALFLAG for the next session and destroys this object after
				// loading the intro scene.
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 4f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonDisconnect);
				if (GUI.Button(new Rect(this.GuiOffsetX + 4f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					Network.Disconnect(200);
					global.DEDICATED = false;
					global.LOCALFLAG = true;
					Application.LoadLevel("Warscape_IntroScreen");
					UnityEngine.Object.Destroy(base.gameObject);
				}
				// The Tanks button leaves for the upgrades scene. It first marks the local player
				// "not ready", and a client also tells the server, so that a player who is
				// changing tanks is never counted as ready for auto-launch.
				if (!global.DEDICATED)
				{
					GUI.DrawTexture(new Rect(this.GuiOffsetX + 404f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonTanks);
					if (GUI.Button(new Rect(this.GuiOffsetX + 404f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none))
					{
						this.audio.PlayOneShot(this.clickSound);
						global.LOCALSTATUS = "not ready";
						if (Network.peerType == NetworkPeerType.Client)
						{
							this.networkView.RPC("PlayerUpdates", RPCMode.Server, Network.player, global.LOCALNAME, global.LOCALPING, global.LOCALSTATUS, global.LOCALSCORE, global.TANKTYPE, this.tankInstance.Speed, this.tankInstance.FireRate);
						}
						// LASTLEVEL records the lounge's build index so the upgrades scene can
						// return to it.
						global.LASTLEVEL = Application.loadedLevel;
						Application.LoadLevel("Warscape_Upgrades");
					}
				}
				if (Network.peerType == NetworkPeerType.Server)
				{
					GUI.color = Color.white;
					GUI.DrawTexture(new Rect(this.GuiOffsetX + 204f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonOptions);
					if (GUI.Button(new Rect(this.GuiOffsetX + 204f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none))
					{
						this.audio.PlayOneShot(this.clickSound);
						this.menuLevel = 1;
					}
				}
			}
			else if (this.menuLevel == 1)
			{
				GUI.skin.font = this.mediumFont;
				GUI.DrawTexture(new Rect(this.GuiOffsetX - 40f, this.GuiOffsetY - 40f, 880f, 560f), this.backdrop);
				GUI.color = Color.green;
				GUI.Label(new Rect(this.GuiOffsetX + 250f, this.GuiOffsetY + 10f, 300f, 50f), "host settings");
				GUI.color = Color.white;
				GUI.Label(new Rect(this.GuiOffsetX + 125f, this.GuiOffsetY + 300f, 800f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition("lan ip address :", Network.player.ipAddress));
				GUI.Label(new Rect(this.GuiOffsetX + 50f, this.GuiOffsetY + 350f, 800f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition("internet ip address :", Network.player.externalIP));
				GUI.Label(new Rect(this.GuiOffsetX + 120f, this.GuiOffsetY + 100f, 400f, 50f), "next level");
				// The displayed level number is relative to LEVELSTART, so the first level after
				// LEVELSTART shows as 1.
				int levelNumber = global.CURRENTLEVEL - global.LEVELSTART;
				GUI.Label(new Rect(this.GuiOffsetX + 462f, this.GuiOffsetY + 100f, 100f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, levelNumber));
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 410f, this.GuiOffsetY + 91f, 48f, 48f), this.arrowLeft);
				if (GUI.Button(new Rect(this.GuiOffsetX + 410f, this.GuiOffsetY + 91f, 48f, 48f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					// The left arrow wraps from the first playable index back to the last scene.
					// With LEVELSTART 2 and levelCount 8, 3 goes to 2, which is caught and set to
					// 7. The right arrow wraps 7 to 8, which becomes 3. The valid range is
					// LEVELSTART+1 through levelCount-1.
					global.CURRENTLEVEL -= 1;
					if (global.CURRENTLEVEL == global.LEVELSTART)
					{
						global.CURRENTLEVEL = Application.levelCount - 1;
					}
				}
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 510f, this.GuiOffsetY + 91f, 48f, 48f), this.arrowRight);
				if (GUI.Button(new Rect(this.GuiOffsetX + 510f, this.GuiOffsetY + 91f, 96f, 48f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					global.CURRENTLEVEL += 1;
					if (global.CURRENTLEVEL == Application.levelCount)
					{
						global.CURRENTLEVEL = global.LEVELSTART + 1;
					}
				}
				GUI.color = Color.white;
				UnityScript.Lang.Array gameTypes = new UnityScript.Lang.Array(new object[2]
				{
					"warscape",
					"survivor"
				});
				GUI.Label(new Rect(this.GuiOffsetX + 120f, this.GuiOffsetY + 150f, 400f, 50f), "game type");
				// DEATHMATCH is used directly as an index into this two-entry list, so it must
				// stay 0 or 1. Both arrow handlers wrap it inside that range.
				GUI.Label(new Rect(this.GuiOffsetX + 462f, this.GuiOffsetY + 150f, 240f, 50f), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, gameTypes[global.DEATHMATCH]));
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 410f, this.GuiOffsetY + 141f, 48f, 48f), this.arrowLeft);
				if (GUI.Button(new Rect(this.GuiOffsetX + 410f, this.GuiOffsetY + 141f, 48f, 48f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					global.DEATHMATCH -= 1;
					if (global.DEATHMATCH == -1)
					{
						global.DEATHMATCH = 1;
					}
					// Each change is sent to the other peers at once. New joiners get the current
					// mode from OnPlayerConnected.
					this.networkView.RPC("SetPlayMode", RPCMode.Others, global.DEATHMATCH);
				}
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 685f, this.GuiOffsetY + 141f, 48f, 48f), this.arrowRight);
				if (GUI.Button(new Rect(this.GuiOffsetX + 685f, this.GuiOffsetY + 141f, 96f, 48f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					global.DEATHMATCH += 1;
					if (global.DEATHMATCH == 2)
					{
						global.DEATHMATCH = 0;
					}
					this.networkView.RPC("SetPlayMode", RPCMode.Others, global.DEATHMATCH);
				}
				// The render option appears only on a dedicated server and switches
				// DEDICATED_SERVER_RENDER_ON locally; it is not sent to clients.
				if (global.DEDICATED)
				{
					GUI.Label(new Rect(this.GuiOffsetX + 75f, this.GuiOffsetY + 200f, 400f, 50f), "render game");
					bool renderOn = global.DEDICATED_SERVER_RENDER_ON;
					if (renderOn)
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 412f, this.GuiOffsetY + 191f, 96f, 48f), this.optionOn);
					}
					else if (!renderOn)
					{
						GUI.DrawTexture(new Rect(this.GuiOffsetX + 412f, this.GuiOffsetY + 191f, 96f, 48f), this.optionOff);
					}
					if (GUI.Button(new Rect(this.GuiOffsetX + 412f, this.GuiOffsetY + 191f, 96f, 48f), string.Empty, GUIStyle.none))
					{
						this.audio.PlayOneShot(this.clickSound);
						if (global.DEDICATED_SERVER_RENDER_ON)
						{
							global.DEDICATED_SERVER_RENDER_ON = false;
						}
						else
						{
							global.DEDICATED_SERVER_RENDER_ON = true;
						}
					}
				}
				GUI.DrawTexture(new Rect(this.GuiOffsetX + 204f, this.GuiOffsetY + 399f, 190f, 63f), this.buttonBack);
				if (GUI.Button(new Rect(this.GuiOffsetX + 204f, this.GuiOffsetY + 399f, 190f, 63f), string.Empty, GUIStyle.none))
				{
					this.audio.PlayOneShot(this.clickSound);
					// Going back re-arms LOCALFLAG, so the host's Update refills slot 0 and
					// rebroadcasts the list on the next frame.
					global.LOCALFLAG = true;
					this.menuLevel = 0;
				}
			}
		}
	}

	/// <summary>
	/// Draws textures[index] only when the array exists and the index lies inside it; otherwise it
	/// silently draws nothing. All slot artwork goes through this, so bad indices received over the
	/// network cannot throw here.
	/// </summary>
	private void DrawIndexedTexture(Rect position, Texture[] textures, int index)
	{
		if (textures != null && index >= 0 && index < textures.Length)
		{
			GUI.DrawTexture(position, textures[index]);
		}
	}

	/// <summary>
	/// Server-side RPC that a client sends from OnConnectedToServer. It counts the player and puts
	/// them in the first slot marked free, in list order. If no slot is free, PLAYERCOUNT still
	/// rises and no slot changes. The full list is rebroadcast either way.
	/// </summary>
	[RPC]
	public virtual void addPlayer(NetworkPlayer player, string username, string ipAdd, int ping, int score, string status, int tanktype, float tankspeed, float tankfirespeed, int clienttype)
	{
		global.PLAYERCOUNT += 1;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(global.PLAYERSLOTS);
		while (enumerator.MoveNext())
		{
			PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(PlayerInfo));
			if (playerInfo.slotFree)
			{
				playerInfo.player = player;
				// Each field change is stored back at the enumerator's position in the list, so
				// the modified PlayerInfo ends up in global.PLAYERSLOTS.
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.username = username;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.ipAdd = ipAdd;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.ping = ping;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.score = score;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.status = status;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.slotFree = false;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.typeOfTank = tanktype;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.tanksSpeed = tankspeed;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.tanksFireSpeed = tankfirespeed;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.clientType = clienttype;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				// Stops after the first free slot, so one join fills exactly one slot.
				break;
			}
		}
		this.SendEntirePlayerListToClients();
	}

	/// <summary>
	/// Runs only on the server, which calls it from OnPlayerDisconnected. It decrements PLAYERCOUNT
	/// and resets the leaving player's slot to free and "Disconnected".
	/// </summary>
	[RPC]
	public virtual void playerLeft(NetworkPlayer player)
	{
		if (Network.peerType == NetworkPeerType.Server)
		{
			global.PLAYERCOUNT -= 1;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(global.PLAYERSLOTS);
			while (enumerator.MoveNext())
			{
				PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(PlayerInfo));
				if (player == playerInfo.player)
				{
					playerInfo.username = "Slot Free";
					UnityRuntimeServices.Update(enumerator, playerInfo);
					// Freed slots point back to the server's own NetworkPlayer, as FillUpSlots
					// does for empty slots.
					playerInfo.player = Network.player;
					UnityRuntimeServices.Update(enumerator, playerInfo);
					playerInfo.ipAdd = string.Empty;
					UnityRuntimeServices.Update(enumerator, playerInfo);
					playerInfo.ping = 0;
					UnityRuntimeServices.Update(enumerator, playerInfo);
					playerInfo.score = 0;
					UnityRuntimeServices.Update(enumerator, playerInfo);
					playerInfo.status = "Disconnected";
					UnityRuntimeServices.Update(enumerator, playerInfo);
					playerInfo.slotFree = true;
					UnityRuntimeServices.Update(enumerator, playerInfo);
					break;
				}
			}
			// The leaver's buffered RPCs and network-instantiated objects are removed, so they are
			// not replayed to, or left behind for, the other peers.
			Network.RemoveRPCs(player);
			Network.DestroyPlayerObjects(player);
			// The list is rebroadcast only while at least one player is still counted.
			if (global.PLAYERCOUNT > 0)
			{
				this.SendEntirePlayerListToClients();
			}
		}
	}

	/// <summary>
	/// Server-side RPC from a client carrying its current lobby state. Every slot whose player
	/// matches is updated; the loop does not stop at the first match. The whole list is then
	/// rebroadcast, so other clients see the change.
	/// </summary>
	[RPC]
	public virtual void PlayerUpdates(NetworkPlayer player, string username, int ping, string status, int score, int typeoftank, float tankspeed, float tankfirespeed)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(global.PLAYERSLOTS);
		while (enumerator.MoveNext())
		{
			PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(PlayerInfo));
			if (player == playerInfo.player)
			{
				playerInfo.username = username;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.ping = ping;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.status = status;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.score = score;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.typeOfTank = typeoftank;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.tanksSpeed = tankspeed;
				UnityRuntimeServices.Update(enumerator, playerInfo);
				playerInfo.tanksFireSpeed = tankfirespeed;
				UnityRuntimeServices.Update(enumerator, playerInfo);
			}
		}
		this.SendEntirePlayerListToClients();
	}

	/// <summary>
	/// Does nothing except on the server. The order of the broadcast matters: clients first clear
	/// their list and take PLAYERCOUNT, then receive one ClientPlayerSlotsAdd per slot in list
	/// order, then the game-in-progress flag. Because clients rebuild their list by appending, they
	/// end up with the same order of indices 0 to 3 that OnGUI reads.
	/// </summary>
	public virtual void SendEntirePlayerListToClients()
	{
		if (Network.peerType == NetworkPeerType.Server)
		{
			this.networkView.RPC("ClearYourClientSlots", RPCMode.Others, global.PLAYERCOUNT);
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(global.PLAYERSLOTS);
			while (enumerator.MoveNext())
			{
				PlayerInfo playerInfo = (PlayerInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(PlayerInfo));
				// Each slot message also carries CURRENTLEVEL and the server's VERSION, which
				// clients use for the level choice and the version check. slotFree is not sent, so
				// on clients it keeps the default of a new PlayerInfo.
				this.networkView.RPC("ClientPlayerSlotsAdd", RPCMode.Others, playerInfo.player, playerInfo.username, playerInfo.ipAdd, playerInfo.ping, playerInfo.score, playerInfo.status, playerInfo.playerID, global.CURRENTLEVEL, global.VERSION, playerInfo.typeOfTank, playerInfo.tanksSpeed, playerInfo.tanksFireSpeed, playerInfo.clientType);
				UnityRuntimeServices.Update(enumerator, playerInfo);
			}
			this.networkView.RPC("GameInProgress", RPCMode.Others, global.GAMEINPROGRESS);
		}
	}

	/// <summary>
	/// Client-side handler that appends one received slot to the local list. It relies on
	/// ClearYourClientSlots having emptied the list first, or entries pile up.
	/// </summary>
	[RPC]
	public virtual void ClientPlayerSlotsAdd(NetworkPlayer player, string username, string ipAdd, int ping, int score, string status, int playerID, int globalCurrentLevel, string buildVersion, int tanktype, float tankspeed, float tankfirespeed, int clienttype)
	{
		PlayerInfo playerInfo = new PlayerInfo();
		playerInfo.player = player;
		playerInfo.username = username;
		playerInfo.ipAdd = ipAdd;
		playerInfo.ping = ping;
		playerInfo.score = score;
		playerInfo.status = status;
		playerInfo.playerID = playerID;
		playerInfo.typeOfTank = tanktype;
		playerInfo.tanksSpeed = tankspeed;
		playerInfo.tanksFireSpeed = tankfirespeed;
		playerInfo.clientType = clienttype;
		global.PLAYERSLOTS.Add(playerInfo);
		global.CURRENTLEVEL = globalCurrentLevel;
		playerslots.serverVersionInfo = buildVersion;
		// When the slot belongs to this peer, its playerID becomes the local identity. For
		// example, playerID 2 gives PLAYERID 2 and WHOAMI "tank2".
		if (Network.player == playerInfo.player)
		{
			global.PLAYERID = playerInfo.playerID;
			global.WHOAMI = Boo.Lang.Runtime.RuntimeServices.op_Addition("tank", global.PLAYERID);
		}
	}

	/// <summary>
	/// First message of every list broadcast. It takes the server's player count and empties the
	/// local slot list before the ClientPlayerSlotsAdd messages arrive.
	/// </summary>
	[RPC]
	public virtual void ClearYourClientSlots(int count)
	{
		global.PLAYERCOUNT = count;
		global.PLAYERSLOTS.Clear();
	}

	[RPC]
	public virtual void GameInProgress(bool prog)
	{
		global.GAMEINPROGRESS = prog;
	}

	/// <summary>
	/// Sent to all peers to start a match on the given build index. It turns receiving on group 1
	/// back on for each connection, since OnConnectedToServer turned it off, and waits one frame
	/// before loading the level.
	/// </summary>
	[RPC]
	public virtual IEnumerator LaunchGame(int nextLevel)
	{
		int index = 0;
		NetworkPlayer[] connections = Network.connections;
		while (index < connections.Length)
		{
			Network.SetReceivingEnabled(connections[index], 1, true);
			index++;
		}
		yield return null;
		global.SINGLEPLAYER = false;
		global.GAMEINPROGRESS = true;
		// AI nodes left over from an earlier match are cleared before the new level loads.
		global.AINODES.Clear();
		global.PLAYMUSIC = false;
		global.LASTLEVEL = Application.loadedLevel;
		Application.LoadLevel(nextLevel);
		// The local status goes back to "not ready" after the load is requested, so returning to
		// the lounge needs a fresh Ready press.
		global.LOCALSTATUS = "not ready";
	}

	/// <summary>
	/// Builds the four empty slots with playerIDs 0 to 3, each marked free and "Disconnected" and
	/// owned by the local NetworkPlayer. OnGUI reads indices 0 to 3 and addPlayer looks for
	/// slotFree entries, and both rely on this list.
	/// </summary>
	public virtual void FillUpSlots()
	{
		PlayerInfo playerInfo = new PlayerInfo();
		playerInfo.username = "slot free";
		playerInfo.player = Network.player;
		playerInfo.ipAdd = string.Empty;
		playerInfo.ping = 0;
		playerInfo.score = 0;
		playerInfo.status = "Disconnected";
		playerInfo.playerID = 0;
		playerInfo.slotFree = true;
		global.PLAYERSLOTS.Add(playerInfo);
		PlayerInfo playerInfo2 = new PlayerInfo();
		playerInfo2.username = "slot free";
		playerInfo2.player = Network.player;
		playerInfo2.ipAdd = string.Empty;
		playerInfo2.ping = 0;
		playerInfo2.score = 0;
		playerInfo2.status = "Disconnected";
		playerInfo2.playerID = 1;
		playerInfo2.slotFree = true;
		global.PLAYERSLOTS.Add(playerInfo2);
		PlayerInfo playerInfo3 = new PlayerInfo();
		playerInfo3.username = "slot free";
		playerInfo3.player = Network.player;
		playerInfo3.ipAdd = string.Empty;
		playerInfo3.ping = 0;
		playerInfo3.score = 0;
		playerInfo3.status = "Disconnected";
		playerInfo3.playerID = 2;
		playerInfo3.slotFree = true;
		global.PLAYERSLOTS.Add(playerInfo3);
		PlayerInfo playerInfo4 = new PlayerInfo();
		playerInfo4.username = "slot free";
		playerInfo4.player = Network.player;
		playerInfo4.ipAdd = string.Empty;
		playerInfo4.ping = 0;
		playerInfo4.score = 0;
		playerInfo4.status = "Disconnected";
		playerInfo4.playerID = 3;
		playerInfo4.slotFree = true;
		global.PLAYERSLOTS.Add(playerInfo4);
	}

	/// <summary>
	/// Sent to every peer, including the server itself. 1 starts the countdown from the local
	/// Time.time when the message is received, and any other value cancels it.
	/// </summary>
	[RPC]
	public virtual void LaunchGameSync(int launch)
	{
		if (launch == 1)
		{
			playerslots.launchingGame = 1;
			playerslots.preLaunchTimer = Time.time;
		}
		else
		{
			playerslots.launchingGame = 0;
		}
	}

	[RPC]
	public virtual void SetPlayMode(int playmode)
	{
		global.DEATHMATCH = playmode;
	}

	/// <summary>
	/// Build index 2 resets the countdown, and the server also broadcasts a cancel so clients do
	/// the same. Indices below 2 restore a 30-second sleep timeout and destroy this persistent
	/// object. Higher indices leave it running.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level)
	{
		if (level == 2)
		{
			playerslots.preLaunchTimer = Time.time;
			playerslots.launchingGame = 0;
			if (Network.peerType == NetworkPeerType.Server)
			{
				this.networkView.RPC("LaunchGameSync", RPCMode.All, 0);
			}
		}
		else if (level < 2)
		{
			Screen.sleepTimeout = 30;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Server callback for a new connection. It pushes the current slot list and game mode to all
	/// clients, so the newcomer is in sync before it sends addPlayer.
	/// </summary>
	public virtual void OnPlayerConnected(NetworkPlayer player)
	{
		this.SendEntirePlayerListToClients();
		this.networkView.RPC("SetPlayMode", RPCMode.Others, global.DEATHMATCH);
		this.audio.Play();
	}

	public virtual void OnConnectedToServer()
	{
		int index = 0;
		NetworkPlayer[] connections = Network.connections;
		while (index < connections.Length)
		{
			// Receiving on group 1 is turned off for the server connection until LaunchGame turns
			// it back on.
			Network.SetReceivingEnabled(connections[index], 1, false);
			index++;
		}
		global.LOCALSTATUS = "not ready";
		this.tankInstance = (TankInfo)Boo.Lang.Runtime.RuntimeServices.Coerce(global.TANKS[global.TANKTYPE], typeof(TankInfo));
		// Registers with the server, which picks a free slot in addPlayer and answers with the
		// full list. The status sent is always "not ready".
		this.networkView.RPC("addPlayer", RPCMode.Server, Network.player, global.LOCALNAME, Network.player.externalIP, Network.GetLastPing(Network.connections[0]), global.LOCALSCORE, global.LOCALSTATUS, global.TANKTYPE, this.tankInstance.Speed, this.tankInstance.FireRate, global.PLATFORM);
	}

	/// <summary>
	/// Leaving clears the slot list, so the next Awake refills it through FillUpSlots, and resets
	/// score and status before going back to the intro scene.
	/// </summary>
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		global.PLAYERSLOTS.Clear();
		global.LOCALSCORE = 0;
		global.LOCALSTATUS = "Disconnected";
		Application.LoadLevel("Warscape_IntroScreen");
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		this.playerLeft(player);
	}

	/// <summary>
	/// Stores a readable error for the intro scene, then leaves and destroys this object so a later
	/// attempt starts fresh.
	/// </summary>
	public virtual void OnFailedToConnect(NetworkConnectionError error)
	{
		global.NETWORKERROR = Boo.Lang.Runtime.RuntimeServices.op_Addition("Could not connect to server: ", error);
		Application.LoadLevel("Warscape_IntroScreen");
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Runs on each network sync of this view. In the lounge and upgrades scenes, the server's
	/// CURRENTLEVEL is copied to clients. Only after a level past LEVELSTART has loaded does it
	/// also send the round countdown.
	/// </summary>
	public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		if (Application.loadedLevelName == "Warscape_Lounge" || Application.loadedLevelName == "Warscape_Upgrades")
		{
			if (stream.isWriting)
			{
				int currentLevel = global.CURRENTLEVEL;
				stream.Serialize(ref currentLevel);
			}
			else if (stream.isReading)
			{
				int currentLevel = 3;
				stream.Serialize(ref currentLevel);
				global.CURRENTLEVEL = currentLevel;
			}
		}
		if (Application.loadedLevel <= global.LEVELSTART)
		{
			return;
		}
		if (stream.isWriting)
		{
			// Only the server writes the countdown, and only after the throttle window has passed;
			// otherwise it returns without writing anything more.
			if (Network.peerType != NetworkPeerType.Server || this.timeSyncDelay + this.timeSyncDelayTimer >= Time.time)
			{
				return;
			}
			this.timeSyncDelayTimer = Time.time;
			// Time remaining in the round = length + start time - now. For example, a 300-second
			// round started at 100 is at 150 when Time.time is 250. Clients store it as
			// SERVERCOUNTDOWN instead of using their own clocks.
			float countdown = global.ROUNDLENGTH + global.ROUNDTIMER - Time.time;
			stream.Serialize(ref countdown);
		}
		else
		{
			if (!stream.isReading)
			{
				return;
			}
			if (Network.peerType != NetworkPeerType.Client)
			{
				return;
			}
			float countdown = 0f;
			stream.Serialize(ref countdown);
			global.SERVERCOUNTDOWN = countdown;
		}
	}
}
