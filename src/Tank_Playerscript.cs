/*
 * Drives one networked player tank. On the owning machine it reads mouse, keyboard or touch input,
 * moves the tank, fires the selected weapon, applies pickups, and runs the death, respawn and win
 * sequences through the shared global state. On other machines it only shows the copy, smoothing
 * toward positions received in OnSerializeNetworkView. Most cross-machine effects are RPCs on this
 * object's networkView. Because many fields are static, an RPC that runs on another machine's copy
 * of this tank changes that machine's own player, such as its speed or smart-bomb shake.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Tank_Playerscript : MonoBehaviour
{
	/// <summary>
	/// Base movement speed. Awake adds the tank type's bonus to it, and speed is reset to it
	/// whenever a timed effect ends.
	/// </summary>
	public float defaultSpeed = 7f;

	public int defaultWeapon;

	public float defaultFireSpeed;

	[NonSerialized]
	public static float speed = 7f;

	[NonSerialized]
	public static int respawnFreeze = 3;

	[NonSerialized]
	public static float respawnFreezeTimer = Time.time;

	[NonSerialized]
	public static bool slowMeDown;

	[NonSerialized]
	public static float slowMeDownLength = 7.5f;

	[NonSerialized]
	public static float slowMeDownTimer = Time.time;

	public AudioClip slowSound;

	public Transform slowWave;

	public Transform exitEffect;

	private bool liftPlayed;

	public AudioClip lift;

	private bool shrinkPlayed;

	public AudioClip shrink;

	private bool flashPlayed;

	public AudioClip flash;

	private bool turbo;

	[NonSerialized]
	public static float turboLife = 20f;

	[NonSerialized]
	public static float turboTimer = Time.time;

	[NonSerialized]
	public static int standardRoundAmmo = 100;

	public Transform bulletPrefab1;

	/// <summary>
	/// Seconds between standard shots. Awake lowers it by the tank's FireRate / 15.
	/// </summary>
	private float bulletfirerate1 = 1f;

	private float bullettimer1;

	public Transform bulletPrefab2;

	[NonSerialized]
	public static int rapidFireAmmoDefault = 26;

	[NonSerialized]
	public static int rapidFireAmmo;

	private float rapidFireRateDefault = 0.35f;

	private float rapidFireRate;

	private float rapidFireTimer;

	public Transform bouncePrefab;

	public float bouncefirerate = 0.5f;

	private float bouncetimer;

	[NonSerialized]
	public static int bounceAmmo = 20;

	public Transform[] minePrefab;

	private float minefirerate1 = 0.5f;

	private float minetimer1;

	[NonSerialized]
	public static int mineCount = 5;

	public Transform grenPrefab;

	private float grenfirerate1 = 0.4f;

	private float grentimer1;

	[NonSerialized]
	public static int grenAmmo = 10;

	public Transform plasmaPrefab;

	private float plasmafirerate1Default = 0.4f;

	private float plasmafirerate1;

	private float plasmatimer1;

	[NonSerialized]
	public static int plasmaAmmoDefault = 26;

	[NonSerialized]
	public static int plasmaAmmo = 26;

	public AudioClip emptyChamber;

	public AudioClip powerup01;

	public Transform explosion;

	public AudioClip shieldPowerUp;

	/// <summary>
	/// Shield duration in seconds. A shield pickup raises it to 10, and it returns to 6 when the
	/// shield expires.
	/// </summary>
	private float shieldLife = 6f;

	private float shieldtimer;

	private float pickupSpawnDelay = 7f;

	/// <summary>
	/// Static, so the seven-second pickup spawn cooldown is shared by all tank instances on a
	/// machine.
	/// </summary>
	[NonSerialized]
	public static float pickupSpawnTimer = Time.time;

	public Transform rapidFirePrefab;

	public Transform shieldPickupPrefab;

	[NonSerialized]
	public static int smartAmmo = 1;

	public Transform smartBombPrefab;

	public Transform slowDownPrefab;

	public Transform minePickupPrefab;

	public Transform bouncerpickup;

	public Transform turboPrefab;

	public Transform grenadePrefab;

	public Transform plasmaPickup;

	public AudioClip errorSound;

	private float startTime1;

	private float startTime2;

	private Vector2 touchPos = Vector2.zero;

	private float swipeDist;

	private Vector2 startPos;

	private float touchRotate;

	private float currentRotation;

	private bool touchFire;

	private int latchedfinger;

	public Texture padLeft;

	public Texture padRight;

	/// <summary>
	/// Finger ids that currently own the move pad, the right pad and the swipe area. -1 means no
	/// finger owns it.
	/// </summary>
	private int latchPadLeft = -1;

	private int latchPadRight = -1;

	private int latchPadSwipe = -1;

	private Vector2 posPadLeft;

	private Vector2 posPadRight;

	private float padLeftStartTime;

	private float padRightStartTime;

	/// <summary>
	/// Last pad-driven speeds. Once the left pad is released they decay toward zero, so the tank
	/// coasts to a stop.
	/// </summary>
	private float curSpeedPosAtRelease;

	private float sideSpeedPosAtRelease;

	private Vector2 posDirection;

	/// <summary>
	/// lastPos and currentPos are the two most recent network positions of a remote copy, used by
	/// PredictPath.
	/// </summary>
	private Vector3 lastPos;

	private Vector3 currentPos;

	/// <summary>
	/// Seconds a dead player stays in DEAD state 1 before Update moves it to state 2.
	/// </summary>
	private float limbodelay = 2f;

	private float limboDelayTimer;

	private Vector3 respawnPos = Vector3.zero;

	/// <summary>
	/// Non-zero once a remote copy has shown its explosion. This keeps repeated TankDestroyed calls
	/// from exploding it twice, and EnableRenderer clears it.
	/// </summary>
	private int clientGlobalDEAD;

	public AudioClip smartbomb;

	public AudioClip smartFire;

	public Transform smartWave;

	[NonSerialized]
	public static bool smartShake;

	private float smartShakeLength = 3f;

	private float smartShakeTimer;

	/// <summary>
	/// Maximum random tilt in degrees during a smart-bomb shake. It grows by 0.1 each frame, so
	/// after three seconds at 60 fps it reaches about 18.
	/// </summary>
	private float smartShakeAmount;

	private bool smartAudio;

	public virtual void Awake()
	{
		// Keeps this tank's RPCs and state updates in network group 1, the group its projectiles
		// and pickups are instantiated in.
		networkView.group = 1;
		if (networkView.isMine)
		{
			Camera.main.SendMessage("SetTarget", transform);
			respawnFreezeTimer = Time.time;
			// Adjusts stats by the chosen tank type. For example, Speed 3 adds 2 to defaultSpeed,
			// and FireRate 3 cuts bulletfirerate1 from 1 to 0.8 seconds.
			TankInfo tankInfo = (TankInfo)global.TANKS[global.TANKTYPE];
			defaultSpeed += tankInfo.Speed / 1.5f;
			bulletfirerate1 -= tankInfo.FireRate / 15f;
			standardRoundAmmo = 100;
			global.AMMO = standardRoundAmmo;
			float width = Screen.width;
			float height = Screen.height;
			// Centre of the left touch pad, at 11.5% of screen width and 21% of height. On
			// 1000x800 that is (115, 168).
			posPadLeft = new Vector2(width / 100f * 11.5f, height / 100f * 21f);
			// Applies per-type speed trims and the starting weapon. Type 2 starts on rapid fire
			// and type 4 on plasma, each with the full standard round count and a faster rate
			// scaled by FireRate.
			switch (global.TANKTYPE)
			{
			case 0:
				defaultSpeed += 0.5f;
				defaultWeapon = 0;
				rapidFireRate = rapidFireRateDefault;
				plasmafirerate1 = plasmafirerate1Default;
				plasmaAmmo = plasmaAmmoDefault;
				rapidFireAmmo = rapidFireAmmoDefault;
				break;
			case 1:
				defaultSpeed -= 0.2f;
				defaultWeapon = 0;
				rapidFireRate = rapidFireRateDefault;
				plasmafirerate1 = plasmafirerate1Default;
				plasmaAmmo = plasmaAmmoDefault;
				rapidFireAmmo = rapidFireAmmoDefault;
				break;
			case 2:
				defaultSpeed -= 0.5f;
				defaultWeapon = 1;
				rapidFireRate = rapidFireRateDefault - tankInfo.FireRate / 60f;
				plasmafirerate1 = plasmafirerate1Default;
				plasmaAmmo = plasmaAmmoDefault;
				rapidFireAmmo = standardRoundAmmo;
				break;
			case 3:
				defaultSpeed -= 1f;
				defaultWeapon = 0;
				rapidFireRate = rapidFireRateDefault;
				plasmafirerate1 = plasmafirerate1Default;
				plasmaAmmo = plasmaAmmoDefault;
				rapidFireAmmo = rapidFireAmmoDefault;
				break;
			case 4:
				defaultSpeed -= 1.5f;
				defaultWeapon = 6;
				rapidFireRate = rapidFireRateDefault;
				plasmafirerate1 = plasmafirerate1Default - tankInfo.FireRate / 55f;
				plasmaAmmo = standardRoundAmmo;
				rapidFireAmmo = rapidFireAmmoDefault;
				break;
			}
			global.WEAPON = defaultWeapon;
		}
		// Runs on every copy, remote ones included, and is buffered, so late joiners also see the
		// normal barrel rather than the grenade launcher.
		networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
	}

	public virtual void Start()
	{
		if (networkView.isMine)
		{
			// Buffered so the spawn shield also appears for players who join later. speed is set
			// here because Awake has already finished adjusting defaultSpeed.
			networkView.RPC("ShieldsUP", RPCMode.AllBuffered);
			speed = defaultSpeed;
		}
		lastPos = transform.position;
		currentPos = transform.position;
	}

	public virtual void Update()
	{
		float timeLeft;
		CharacterController characterController;
		Vector3 forward = default(Vector3);
		Vector3 right = default(Vector3);
		float curSpeed = 0f;
		float sideSpeed = 0f;
		if (networkView.isMine)
		{
			// Owner-side state machine on global.DEAD. 0 is alive and playable, 1 waits out
			// limbodelay, 3 respawns, and nothing happens in this method while DEAD is 2.
			if (!global.GAMEOVERMAN && global.DEAD == 0)
			{
				// Clients take the remaining round time from the server's countdown, while the
				// server works it out from its own round start time.
				if (Network.peerType == NetworkPeerType.Client)
				{
					timeLeft = global.SERVERCOUNTDOWN;
				}
				else
				{
					timeLeft = global.ROUNDLENGTH + global.ROUNDTIMER - Time.time;
				}
				if (timeLeft < 0f)
				{
					if (global.SINGLEPLAYER)
					{
						// In single player, running out of time counts as a loss through
						// TankDestroyed. In multiplayer, WINNER 4 ends the round with no player
						// winner.
						networkView.RPC("TankDestroyed", RPCMode.All);
					}
					else
					{
						global.WINNER = 4;
						global.GAMEOVERMAN = true;
					}
				}
				// KILLED is raised when a smart-bomb shake ends, so the tank is destroyed one
				// frame after the shake stops.
				if (global.KILLED)
				{
					networkView.RPC("TankDestroyed", RPCMode.All);
				}
				// Timed effects expire once Time.time passes timer plus length. The bool flag
				// makes the reset of speed happen only once.
				if (!(slowMeDownTimer + slowMeDownLength >= Time.time) & slowMeDown)
				{
					speed = defaultSpeed;
					slowMeDown = false;
				}
				if (smartShake)
				{
					// Plays the smart-bomb sound once per shake. The body sets smartAudio, the
					// increment plays the clip, and the condition then ends the loop. smartAudio
					// stays true until the shake ends.
					for (; !smartAudio; audio.PlayOneShot(smartbomb))
					{
						smartAudio = true;
					}
					speed = 3f;
					float shakeX = UnityEngine.Random.Range(0f - smartShakeAmount, smartShakeAmount);
					Vector3 eulerAngles = transform.eulerAngles;
					eulerAngles.x = shakeX;
					transform.eulerAngles = eulerAngles;
					float shakeZ = UnityEngine.Random.Range(0f - smartShakeAmount, smartShakeAmount);
					Vector3 eulerAngles2 = transform.eulerAngles;
					eulerAngles2.z = shakeZ;
					transform.eulerAngles = eulerAngles2;
					smartShakeAmount += 0.1f;
					// After three seconds of shaking, the tank levels out and is flagged KILLED.
					// That triggers TankDestroyed on the next frame.
					if (!(smartShakeLength + smartShakeTimer >= Time.time))
					{
						smartShake = false;
						transform.eulerAngles = Vector3.zero;
						global.KILLED = true;
						smartShakeAmount = 0f;
						smartAudio = false;
						speed = defaultSpeed;
					}
				}
				else
				{
					// While no shake is active, the timer tracks the current time, so a shake that
					// begins later is measured from its first frame.
					smartShakeTimer = Time.time;
				}
				if (!(turboTimer + turboLife >= Time.time) & turbo)
				{
					speed = defaultSpeed;
					turbo = false;
				}
				// Movement and firing stay locked until respawnFreeze seconds after the last
				// respawn.
				if (!(respawnFreeze + respawnFreezeTimer >= Time.time))
				{
					characterController = (CharacterController)GetComponent(typeof(CharacterController));
					// menuLevel 0 means no settings menu is open. Otherwise forward, right and
					// both speeds stay zero, so the SimpleMove calls below do not move the tank.
					if (settingsGUI.menuLevel == 0)
					{
						forward = transform.TransformDirection(Vector3.forward);
						right = transform.TransformDirection(Vector3.right);
						curSpeed = 0f;
						sideSpeed = 0f;
						// PLATFORM values below 2 use mouse, keyboard and pad axes. Values of 2
						// and above use touch, with CONTROLTYPE choosing the scheme.
						if (global.PLATFORM < 2 && global.CANSTEER)
						{
							transform.Rotate(0f, Input.GetAxis("Mouse X") * global.ROTATESPEED, 0f);
							transform.Rotate(0f, Input.GetAxis("Horizontal2") * global.ROTATESPEED, 0f);
							transform.Rotate(0f, Input.GetAxis("HorizontalCursKeys") * global.ROTATESPEED, 0f);
							curSpeed = speed * Input.GetAxis("Vertical");
							sideSpeed = speed * Input.GetAxis("Horizontal");
						}
						else if (global.PLATFORM >= 2 && global.CANSTEER)
						{
							switch (global.CONTROLTYPE)
							{
							case 0:
								if (Input.touchCount > 0)
								{
									Touch[] touches = Input.touches;
									int index = 0;
									for (int length = touches.Length; index < length; index++)
									{
										// In control type 0, any new touch takes over the swipe
										// latch and records the current heading as the base for
										// rotation.
										if (touches[index].phase == TouchPhase.Began)
										{
											latchPadSwipe = touches[index].fingerId;
											touchRotate = transform.eulerAngles.y;
										}
										if (touches[index].fingerId != latchPadSwipe)
										{
											continue;
										}
										switch (touches[index].phase)
										{
										case TouchPhase.Began:
											startPos = touches[index].position;
											currentRotation = touchRotate;
											startTime1 = Time.time;
											break;
										case TouchPhase.Moved:
											// Each 3 pixels of horizontal drag turns the tank one
											// degree. A 90-pixel drag right adds 30 degrees.
											swipeDist = (touches[index].position.x - startPos.x) / 3f;
											touchRotate = currentRotation + swipeDist;
											break;
										case TouchPhase.Ended:
										{
											float pressTime = Time.time - startTime1;
											// A touch that lasts less than 0.17 seconds counts as
											// a tap and fires on this frame's fire check.
											if (!(pressTime >= 0.17f))
											{
												touchFire = true;
											}
											latchPadSwipe = -1;
											break;
										}
										}
										// Keeps the heading within 0 to 360 with a single
										// correction per frame.
										if (!(touchRotate <= 360f))
										{
											touchRotate -= 360f;
										}
										if (!(touchRotate >= 0f))
										{
											touchRotate += 360f;
										}
										Vector3 eulerAngles3 = transform.eulerAngles;
										eulerAngles3.y = touchRotate;
										transform.eulerAngles = eulerAngles3;
									}
								}
								// Movement in control type 0 comes from the on-screen stick in
								// settingsGUI. Its y axis is negated to get forward speed.
								sideSpeed = speed * settingsGUI.outAxis.x;
								curSpeed = (0f - speed) * settingsGUI.outAxis.y;
								break;
							case 1:
								if (Input.touchCount > 0)
								{
									Touch[] touches = Input.touches;
									int index = 0;
									for (int length = touches.Length; index < length; index++)
									{
										// In control type 1, the left third of the screen is the
										// move pad. A finger there latches it only if no other
										// finger holds it and the finger is not already the swipe
										// or right-pad finger.
										if (!(touches[index].position.x >= Screen.width / 3))
										{
											if (touches[index].fingerId != latchPadSwipe && touches[index].fingerId != latchPadRight && latchPadLeft == -1)
											{
												latchPadLeft = touches[index].fingerId;
											}
											if (touches[index].fingerId == latchPadLeft && touches[index].phase != TouchPhase.Ended)
											{
												// Finger offset from the pad centre is divided by 50
												// and clamped to ±1. Being 25 px right of centre
												// gives half speed sideways.
												float padOffsetX = (touches[index].position.x - posPadLeft.x) / 50f;
												sideSpeed = speed * Mathf.Clamp(padOffsetX, -1f, 1f);
												sideSpeedPosAtRelease = sideSpeed;
												float padOffsetY = (touches[index].position.y - posPadLeft.y) / 50f;
												curSpeed = speed * Mathf.Clamp(padOffsetY, -1f, 1f);
												curSpeedPosAtRelease = curSpeed;
											}
											else if (touches[index].fingerId == latchPadLeft)
											{
												latchPadLeft = -1;
											}
										}
										else if (touches[index].fingerId == latchPadLeft && !(touches[index].position.x <= Screen.width / 3))
										{
											latchPadLeft = -1;
											print("Released LeftPad Latch");
										}
										// The right half is the swipe-to-turn area. The strip
										// between one third and one half of the width drives
										// neither pad.
										if (!(touches[index].position.x <= Screen.width / 2))
										{
											if (touches[index].fingerId != latchPadRight && touches[index].fingerId != latchPadLeft && latchPadSwipe == -1 && touches[index].phase == TouchPhase.Began)
											{
												latchPadSwipe = touches[index].fingerId;
												touchRotate = transform.eulerAngles.y;
											}
											if (touches[index].fingerId != latchPadSwipe)
											{
												continue;
											}
											switch (touches[index].phase)
											{
											case TouchPhase.Began:
												startPos = touches[index].position;
												currentRotation = touchRotate;
												startTime1 = Time.time;
												break;
											case TouchPhase.Moved:
												swipeDist = (touches[index].position.x - startPos.x) / 3f;
												touchRotate = currentRotation + swipeDist;
												break;
											case TouchPhase.Ended:
											{
												float pressTime = Time.time - startTime1;
												if (!(pressTime >= 0.17f))
												{
													touchFire = true;
												}
												latchPadSwipe = -1;
												break;
											}
											}
											if (!(touchRotate <= 360f))
											{
												touchRotate -= 360f;
											}
											if (!(touchRotate >= 0f))
											{
												touchRotate += 360f;
											}
											Vector3 eulerAngles4 = transform.eulerAngles;
											eulerAngles4.y = touchRotate;
											transform.eulerAngles = eulerAngles4;
										}
										else if (touches[index].fingerId == latchPadSwipe && !(touches[index].position.x >= Screen.width / 2))
										{
											latchPadSwipe = -1;
											print("Released Swipe Latch");
										}
									}
								}
								else
								{
									// With no touches at all, every latch is cleared so a lost
									// touch end cannot leave a pad stuck.
									latchPadRight = -1;
									latchPadLeft = -1;
									latchPadSwipe = -1;
								}
								if (latchPadLeft == -1)
								{
									// After release, speeds fall by a quarter each frame. From 7
									// they go to 5.25, then about 3.94, coasting to a stop.
									curSpeedPosAtRelease = Mathf.Lerp(curSpeedPosAtRelease, 0f, 0.25f);
									curSpeed = curSpeedPosAtRelease;
									sideSpeedPosAtRelease = Mathf.Lerp(sideSpeedPosAtRelease, 0f, 0.25f);
									sideSpeed = sideSpeedPosAtRelease;
								}
								posDirection = new Vector2(sideSpeed * 6f, curSpeed * -1f * 6f);
								break;
							}
						}
					}
					if (global.CANMOVEFWD)
					{
						characterController.SimpleMove(forward * curSpeed);
					}
					if (global.CANSTRAFE)
					{
						characterController.SimpleMove(right * sideSpeed);
					}
					// Fire input is a mouse or Fire1 press on desktop, any shoulder-axis input, or
					// a pending touch tap. Each source is blocked while a menu is open or when
					// firing is disabled.
					if ((((Input.GetButtonDown("Fire1") && settingsGUI.menuLevel == 0 && global.PLATFORM < 2 && global.CANFIRE) || (Input.GetAxis("Shoulder360") != 0f && settingsGUI.menuLevel == 0 && global.CANFIRE)) | (touchFire && settingsGUI.menuLevel == 0 && global.CANFIRE)))
					{
						// Clears a pending touch tap, so each tap fires at most once.
						touchFire = false;
						switch (global.WEAPON)
						{
						case 0:
						{
							// Fires only once the cooldown has passed. A second barrel spawn
							// point, if the model has one, fires a second shot and costs a second
							// round.
							if (!(bullettimer1 + bulletfirerate1 >= Time.time) && global.AMMO > 0)
							{
								global.AMMO--;
								bullettimer1 = Time.time;
								Transform shot = (Transform)Network.Instantiate(bulletPrefab1, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
								Physics.IgnoreCollision(shot.collider, transform.collider);
								if (transform.Find("barrelSpawnPoint2") != null)
								{
									Transform shot2 = (Transform)Network.Instantiate(bulletPrefab1, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation, 1);
									Physics.IgnoreCollision(shot2.collider, transform.collider);
									global.AMMO--;
								}
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							}
							else if (defaultWeapon == 0 && global.AMMO < 1)
							{
								audio.PlayOneShot(emptyChamber);
								global.MESSAGE = 4;
							}
							break;
						}
						case 1:
						{
							if (!(rapidFireTimer + rapidFireRate >= Time.time) && global.AMMO > 0)
							{
								rapidFireTimer = Time.time;
								Transform shot = (Transform)Network.Instantiate(bulletPrefab2, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
								Physics.IgnoreCollision(shot.collider, transform.collider);
								global.AMMO--;
								if (transform.Find("barrelSpawnPoint2") != null)
								{
									Transform shot2 = (Transform)Network.Instantiate(bulletPrefab2, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation, 1);
									Physics.IgnoreCollision(shot2.collider, transform.collider);
									global.AMMO--;
								}
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							}
							else if (defaultWeapon == 1 && global.AMMO < 1)
							{
								audio.PlayOneShot(emptyChamber);
								global.MESSAGE = 4;
							}
							// A borrowed weapon reverts to the default when its ammo runs out,
							// restoring the standard rounds saved in standardRoundAmmo at pickup.
							// For example, 40 rounds, then a mine pickup, then 5 drops, brings
							// AMMO back to 40.
							if (global.AMMO < 1 && defaultWeapon != 1)
							{
								global.WEAPON = defaultWeapon;
								global.AMMO = standardRoundAmmo;
							}
							break;
						}
						case 2:
							if (!(minetimer1 + minefirerate1 >= Time.time) && global.AMMO > 0)
							{
								minetimer1 = Time.time;
								global.AMMO--;
								// Drops the player's own mine prefab, indexed by PLAYERID, one
								// unit below the tank. Mine triggers tell owners apart by those
								// per-player tags.
								Network.Instantiate(minePrefab[global.PLAYERID], transform.position + new Vector3(0f, -1f, 0f), transform.rotation, 1);
							}
							if (global.AMMO < 1)
							{
								global.WEAPON = defaultWeapon;
								global.AMMO = standardRoundAmmo;
							}
							networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							break;
						// The smart bomb uses its single charge at once. The RPC to Others sets
						// the static smartShake on every other machine, so each other player
						// shakes for three seconds and is then destroyed.
						case 3:
							audio.PlayOneShot(smartFire);
							Network.Instantiate(smartWave, transform.position, transform.rotation, 1);
							global.WEAPON = defaultWeapon;
							global.AMMO = standardRoundAmmo;
							networkView.RPC("YouveBeenKilled", RPCMode.Others, "smart");
							networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							break;
						case 4:
						{
							if (!(bouncetimer + bouncefirerate >= Time.time) && global.AMMO > 0)
							{
								bouncetimer = Time.time;
								Transform shot = (Transform)Network.Instantiate(bouncePrefab, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
								Physics.IgnoreCollision(shot.collider, transform.collider);
								global.AMMO--;
								if (transform.Find("barrelSpawnPoint2") != null)
								{
									Transform shot2 = (Transform)Network.Instantiate(bouncePrefab, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation, 1);
									Physics.IgnoreCollision(shot2.collider, transform.collider);
									global.AMMO--;
								}
								if (global.AMMO < 1)
								{
									global.WEAPON = defaultWeapon;
									global.AMMO = standardRoundAmmo;
								}
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							}
							break;
						}
						case 5:
							if (!(grentimer1 + grenfirerate1 >= Time.time) && global.AMMO > 0)
							{
								grentimer1 = Time.time;
								Transform grenade = (Transform)Network.Instantiate(grenPrefab, transform.Find("grenSpawnPoint").transform.position, transform.rotation, 1);
								Physics.IgnoreCollision(grenade.collider, transform.collider);
								standardRound3 round = grenade.GetComponent(typeof(standardRound3)) as standardRound3;
								float grenadeSpeed;
								// Passes the tank's forward speed to the grenade, floored at -8,
								// so a tank reversing faster than 8 does not give the grenade a
								// larger backward speed.
								if (!(curSpeed >= -8f))
								{
									grenadeSpeed = -8f;
								}
								else
								{
									grenadeSpeed = curSpeed;
								}
								round.curSpeed = grenadeSpeed;
								global.AMMO--;
							}
							if (global.AMMO < 1)
							{
								global.WEAPON = defaultWeapon;
								global.AMMO = standardRoundAmmo;
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							}
							else
							{
								// Keeps the grenade launcher model shown while grenades remain.
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 1);
							}
							break;
						case 6:
						{
							if (!(plasmatimer1 + plasmafirerate1 >= Time.time) && global.AMMO > 0)
							{
								plasmatimer1 = Time.time;
								Transform shot = (Transform)Network.Instantiate(plasmaPrefab, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
								Physics.IgnoreCollision(shot.collider, transform.collider);
								global.AMMO--;
								if (transform.Find("barrelSpawnPoint2") != null)
								{
									Transform shot2 = (Transform)Network.Instantiate(plasmaPrefab, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation, 1);
									Physics.IgnoreCollision(shot2.collider, transform.collider);
									global.AMMO--;
								}
							}
							else if (defaultWeapon == 6 && global.AMMO < 1)
							{
								audio.PlayOneShot(emptyChamber);
								global.MESSAGE = 4;
							}
							if (global.AMMO < 1 && defaultWeapon != 6)
							{
								global.WEAPON = defaultWeapon;
								global.AMMO = standardRoundAmmo;
								networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							}
							networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
							break;
						}
						}
					}
				}
				// The shield check runs every alive frame, even during the respawn freeze, so the
				// spawn shield counts down from ShieldsUP.
				if ((global.SHIELD && !(shieldtimer + shieldLife >= Time.time)))
				{
					global.SHIELD = false;
					shieldLife = 6f;
					networkView.RPC("ShieldsDown", RPCMode.AllBuffered);
				}
			}
			else if (!global.GAMEOVERMAN && global.DEAD == 1)
			{
				// After limbodelay seconds dead, moves to state 2 and restarts the respawn freeze,
				// so the freeze is measured from the end of limbo.
				if (!(limbodelay + limboDelayTimer >= Time.time))
				{
					global.DEAD = 2;
					respawnFreezeTimer = Time.time;
				}
			}
			else if (!global.GAMEOVERMAN && global.DEAD == 3)
			{
				// Respawn: shows the tank on all machines, restores the barrel and spawn shield,
				// and reloads 100 standard rounds.
				global.DEAD = 0;
				networkView.RPC("EnableRenderer", RPCMode.All);
				networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
				networkView.RPC("ShieldsUP", RPCMode.AllBuffered);
				standardRoundAmmo = 100;
				global.AMMO = standardRoundAmmo;
			}
			else if (global.GAMEOVERMAN && global.WINNER == global.PLAYERID)
			{
				// The winner's exit is an object tagged "exit" plus the player id.
				string tag = "exit" + global.PLAYERID;
				// Exit sequence, one phase per frame. The tank rises toward the exit while
				// spinning 100 degrees a second until it is within 0.5 below it, then shrinks,
				// then spawns the exit effect and turns this script off. Each sound plays once,
				// guarded by its flag.
				if (!(transform.position.y >= (GameObject.FindWithTag(tag).transform.position.y - 0.5f)))
				{
					if (!liftPlayed)
					{
						liftPlayed = true;
						audio.PlayOneShot(lift);
					}
					transform.position = Vector3.Lerp(transform.position, GameObject.FindWithTag(tag).transform.position, Time.deltaTime * 0.3f);
					transform.Rotate(new Vector3(0f, 100f * Time.deltaTime, 0f));
				}
				else if (!(transform.localScale.y <= 0.01f))
				{
					if (!shrinkPlayed)
					{
						shrinkPlayed = true;
						audio.PlayOneShot(shrink);
					}
					transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10f);
				}
				else
				{
					if (!flashPlayed)
					{
						flashPlayed = true;
						audio.PlayOneShot(flash);
					}
					Network.Instantiate(exitEffect, transform.position, transform.rotation, 1);
					enabled = false;
				}
			}
		}
		else
		{
			// Remote copies are only moved by prediction from received network positions.
			PredictPath();
		}
	}

	public virtual void LateUpdate()
	{
		if (networkView.isMine)
		{
			// Falling below y = -10 counts as a death.
			if (!(transform.position.y >= -10f))
			{
				networkView.RPC("TankDestroyed", RPCMode.All);
			}
			// Deathmatch win check. It only starts once more than five seconds of the round have
			// passed, so other tanks have time to spawn before their absence counts.
			if (global.DEATHMATCH == 1 && !global.GAMEOVERMAN && global.PLAYERSPAWNED && !(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time >= global.ROUNDLENGTH - 5f))
			{
				switch (global.PLAYERID)
				{
				case 0:
					// If no other player's tank tag exists in the scene, this player wins.
					// FINISHINGTIME works out to Time.time minus ROUNDTIMER; a round started at
					// 100 and won at 160 gives 60.
					if (GameObject.FindWithTag("tank1") == null && GameObject.FindWithTag("tank2") == null && GameObject.FindWithTag("tank3") == null)
					{
						global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
						global.LOCALSCORE++;
						global.LOCALFLAG = true;
						global.WINNER = 0;
						global.GAMEOVERMAN = true;
						global.SHIELD = true;
						networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
						networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
						enabled = false;
					}
					break;
				case 1:
					if (GameObject.FindWithTag("tank0") == null && GameObject.FindWithTag("tank2") == null && GameObject.FindWithTag("tank3") == null)
					{
						global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
						global.LOCALSCORE++;
						global.LOCALFLAG = true;
						global.WINNER = 1;
						global.GAMEOVERMAN = true;
						global.SHIELD = true;
						networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
						networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
						enabled = false;
					}
					break;
				case 2:
					if (GameObject.FindWithTag("tank0") == null && GameObject.FindWithTag("tank1") == null && GameObject.FindWithTag("tank3") == null)
					{
						global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
						global.LOCALSCORE++;
						global.LOCALFLAG = true;
						global.WINNER = 2;
						global.GAMEOVERMAN = true;
						global.SHIELD = true;
						networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
						networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
						enabled = false;
					}
					break;
				case 3:
					if (GameObject.FindWithTag("tank0") == null && GameObject.FindWithTag("tank1") == null && GameObject.FindWithTag("tank2") == null)
					{
						global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
						global.LOCALSCORE++;
						global.LOCALFLAG = true;
						global.WINNER = 3;
						global.GAMEOVERMAN = true;
						global.SHIELD = true;
						networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
						networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
						enabled = false;
					}
					break;
				}
			}
		}
	}

	[RPC]
	public virtual void ShieldsUP()
	{
		// Does nothing if a shield is already up, so a shield pickup while shielded changes
		// shieldLife but not shieldtimer. With the shield raised at time 0 and a pickup at 4, it
		// expires at 10.
		if (!global.SHIELD)
		{
			global.SHIELD = true;
			shieldtimer = Time.time;
			transform.Find("00shield").gameObject.active = true;
			audio.PlayOneShot(shieldPowerUp);
		}
	}

	[RPC]
	public virtual void ShieldsDown()
	{
		transform.Find("00shield").gameObject.active = false;
	}

	[RPC]
	public virtual void EnableComponent(int part)
	{
		switch (part)
		{
		case 0:
			transform.Find("grenMod").gameObject.active = false;
			transform.Find("barrel01").gameObject.active = true;
			break;
		case 1:
			transform.Find("barrel01").gameObject.active = false;
			transform.Find("grenMod").gameObject.active = true;
			break;
		}
	}

	[RPC]
	public virtual void PrintText(string text, Vector3 pos)
	{
		if (text == "DEADtank0" && global.KEY == 0)
		{
			orb_playscript.orbKeyLastPosition = pos;
			global.KEY = 4;
		}
		if (text == "DEADtank1" && global.KEY == 1)
		{
			orb_playscript.orbKeyLastPosition = pos;
			global.KEY = 4;
		}
		if (text == "DEADtank2" && global.KEY == 2)
		{
			orb_playscript.orbKeyLastPosition = pos;
			global.KEY = 4;
		}
		if (text == "DEADtank3" && global.KEY == 3)
		{
			orb_playscript.orbKeyLastPosition = pos;
			global.KEY = 4;
		}
	}

	public virtual void OnCollisionEnter(Collision hit)
	{
		if (networkView.isMine)
		{
			// Bouncer rounds and spinner killers are stopped by the shield, but a bounceBot hit
			// destroys the tank even with the shield up.
			if (hit.gameObject.tag == "bouncerRound" && !global.SHIELD)
			{
				networkView.RPC("TankDestroyed", RPCMode.All);
			}
			if (hit.gameObject.tag == "bounceBot")
			{
				networkView.RPC("TankDestroyed", RPCMode.All);
			}
			if (hit.gameObject.tag == "spinnerKiller" && !global.SHIELD)
			{
				networkView.RPC("TankDestroyed", RPCMode.All);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		if (!networkView.isMine)
		{
			return;
		}
		// Reaching the trigger that matches this tank's identity wins the round outright and tells
		// the other machines the game is over and who won.
		if (hit.tag == "trigger0" && global.WHOAMI == "tank0")
		{
			global.GAMEOVERMAN = true;
			global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
			global.LOCALSCORE++;
			global.LOCALFLAG = true;
			global.WINNER = 0;
			global.SHIELD = true;
			networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
			networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
		}
		if (hit.tag == "trigger1" && global.WHOAMI == "tank1")
		{
			global.GAMEOVERMAN = true;
			global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
			global.LOCALSCORE++;
			global.LOCALFLAG = true;
			global.WINNER = 1;
			global.SHIELD = true;
			networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
			networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
		}
		if (hit.tag == "trigger2" && global.WHOAMI == "tank2")
		{
			global.GAMEOVERMAN = true;
			global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
			global.LOCALSCORE++;
			global.LOCALFLAG = true;
			global.WINNER = 2;
			global.SHIELD = true;
			networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
			networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
		}
		if (hit.tag == "trigger3" && global.WHOAMI == "tank3")
		{
			global.GAMEOVERMAN = true;
			global.FINISHINGTIME = (global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - global.ROUNDLENGTH) * -1f;
			global.LOCALSCORE++;
			global.LOCALFLAG = true;
			global.WINNER = 3;
			global.SHIELD = true;
			networkView.RPC("YouveBeenKilled", RPCMode.Others, "gameover");
			networkView.RPC("WhoWon", RPCMode.Others, global.WINNER);
		}
		// Mines kill any unshielded tank except the one whose tag matches the mine's index. The
		// mine is removed from the network as it goes off.
		if (hit.tag == "minePrefab0" && !global.SHIELD && global.WHOAMI != "tank0")
		{
			Network.Destroy(hit.gameObject);
			networkView.RPC("TankDestroyed", RPCMode.All);
		}
		if (hit.tag == "minePrefab1" && !global.SHIELD && global.WHOAMI != "tank1")
		{
			Network.Destroy(hit.gameObject);
			networkView.RPC("TankDestroyed", RPCMode.All);
		}
		if (hit.tag == "minePrefab2" && !global.SHIELD && global.WHOAMI != "tank2")
		{
			Network.Destroy(hit.gameObject);
			networkView.RPC("TankDestroyed", RPCMode.All);
		}
		if (hit.tag == "minePrefab3" && !global.SHIELD && global.WHOAMI != "tank3")
		{
			Network.Destroy(hit.gameObject);
			networkView.RPC("TankDestroyed", RPCMode.All);
		}
		// Pickups are collected only while alive, and only if the player does not hold the key.
		// Tank type 1 may collect them while holding it.
		if (!global.LOCALPLAYERKEY && global.DEAD == 0 || global.TANKTYPE == 1 && global.DEAD == 0)
		{
			switch (hit.gameObject.tag)
			{
			case "rapidFire":
				// A rapid-fire pickup is ignored by a tank whose default weapon is already rapid
				// fire. Plasma follows the same rule for tank type 4.
				if (defaultWeapon != 1)
				{
					networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
					audio.PlayOneShot(powerup01);
					rapidFireTimer = Time.time;
					Network.Destroy(hit.gameObject);
					// Removes the pickup's buffered RPCs so players who join later do not replay
					// it.
					Network.RemoveRPCs(hit.networkView.viewID);
					// Stores the current standard-round count so it can be restored when the
					// borrowed weapon runs dry.
					standardRoundAmmo = global.AMMO;
					global.AMMO = rapidFireAmmoDefault;
					global.WEAPON = 1;
				}
				break;
			case "mine":
				networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
				audio.PlayOneShot(powerup01);
				standardRoundAmmo = global.AMMO;
				global.AMMO = 5;
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				global.WEAPON = 2;
				break;
			case "shield":
				audio.PlayOneShot(powerup01);
				shieldLife = 10f;
				networkView.RPC("ShieldsUP", RPCMode.AllBuffered);
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				break;
			case "smartBomb":
				networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
				audio.PlayOneShot(powerup01);
				standardRoundAmmo = global.AMMO;
				global.AMMO = smartAmmo;
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				global.WEAPON = 3;
				break;
			case "slow":
				audio.PlayOneShot(powerup01);
				audio.PlayOneShot(slowSound);
				// Sent to Others, so it slows every other player through the static speed on their
				// machines, while the collector only hears the sound.
				networkView.RPC("SlowMeDown", RPCMode.Others);
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				Network.Instantiate(slowWave, transform.position, transform.rotation, 1);
				break;
			case "bouncepickup":
				networkView.RPC("EnableComponent", RPCMode.AllBuffered, 0);
				audio.PlayOneShot(powerup01);
				standardRoundAmmo = global.AMMO;
				global.AMMO = bounceAmmo;
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				global.WEAPON = 4;
				break;
			case "turbo":
				audio.PlayOneShot(powerup01);
				turbo = true;
				turboTimer = Time.time;
				// Turbo gives 1.75 times defaultSpeed for turboLife seconds. From 7 that is 12.25.
				speed = defaultSpeed * 1.75f;
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				break;
			case "grenade":
				audio.PlayOneShot(powerup01);
				networkView.RPC("EnableComponent", RPCMode.All, 1);
				standardRoundAmmo = global.AMMO;
				global.AMMO = grenAmmo;
				Network.Destroy(hit.gameObject);
				Network.RemoveRPCs(hit.networkView.viewID);
				global.WEAPON = 5;
				break;
			case "plasma":
				if (defaultWeapon != 6)
				{
					audio.PlayOneShot(powerup01);
					networkView.RPC("EnableComponent", RPCMode.All, 0);
					standardRoundAmmo = global.AMMO;
					global.AMMO = plasmaAmmo;
					Network.Destroy(hit.gameObject);
					Network.RemoveRPCs(hit.networkView.viewID);
					global.WEAPON = 6;
				}
				break;
			}
		}
		else if (hit.tag == "mine" || hit.tag == "shield" || hit.tag == "rapidFire" || hit.tag == "smartBomb" || hit.tag == "slow" || hit.tag == "bouncepickup" || hit.tag == "turbo" || hit.tag == "grenade" || hit.tag == "plasma")
		{
			audio.PlayOneShot(errorSound);
		}
		// Touching the key while shielded only plays the error sound.
		if (hit.tag == "orbKey" && global.SHIELD)
		{
			audio.PlayOneShot(errorSound);
		}
	}

	[RPC]
	public virtual IEnumerator TankDestroyed()
	{
		// The spawn point is looked up from the tank's tag on the first call and cached. A zero
		// vector marks it as not yet found.
		if (respawnPos == Vector3.zero)
		{
			string tag = gameObject.tag;
			if (tag == "tank0")
			{
				respawnPos = GameObject.FindWithTag("spawn0").transform.position;
			}
			else if (tag == "tank1")
			{
				respawnPos = GameObject.FindWithTag("spawn1").transform.position;
			}
			else if (tag == "tank2")
			{
				respawnPos = GameObject.FindWithTag("spawn2").transform.position;
			}
			else if (tag == "tank3")
			{
				respawnPos = GameObject.FindWithTag("spawn3").transform.position;
			}
		}
		if (networkView.isMine)
		{
			// DEAD guards against a second TankDestroyed in the same life repeating the explosion
			// and the key drop.
			if (global.DEAD == 0)
			{
				global.DEAD = 1;
				Vector3 keyposition = transform.position;
				networkView.RPC("PrintText", RPCMode.AllBuffered, "DEAD" + global.WHOAMI, keyposition);
				UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
				Component[] renderers = GetComponentsInChildren(typeof(Renderer));
				int index = 0;
				for (int length = renderers.Length; index < length; index++)
				{
					((Renderer)renderers[index]).enabled = false;
				}
				global.KILLED = false;
				global.WEAPON = defaultWeapon;
				speed = defaultSpeed;
				// Clears this tank's buffered RPCs so late joiners do not replay its old shield or
				// component state.
				Network.RemoveRPCs(networkView.viewID);
				limboDelayTimer = Time.time;
			}
			if (global.SINGLEPLAYER)
			{
				global.GAMEOVERMAN = true;
				global.WINNER = 5;
				UnityEngine.Object.Destroy(gameObject);
			}
			else
			{
				if (global.DEATHMATCH == 0)
				{
					yield return new WaitForSeconds(0.1f);
					// The pickup drops where the tank died, because the move under the spawn point
					// comes after it. Random.Range(1, 10) with ints gives a type from 1 to 9.
					SpawnAPickup(UnityEngine.Random.Range(1, 10));
					// Parks the tank five units under its spawn point, hidden, until the respawn
					// at DEAD 3 shows it again.
					transform.position = respawnPos - new Vector3(0f, 5f, 0f);
					yield break;
				}
				// In deathmatch the tank is removed for good, which the LateUpdate win check on
				// the other machines detects.
				Network.Destroy(gameObject);
			}
		}
		else
		{
			if (clientGlobalDEAD != 0)
			{
				yield break;
			}
			clientGlobalDEAD = 1;
			UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
			Component[] renderers = GetComponentsInChildren(typeof(Renderer));
			int index = 0;
			for (int length = renderers.Length; index < length; index++)
			{
				((Renderer)renderers[index]).enabled = false;
			}
			// Also resets both prediction positions, so PredictPath does not glide the hidden copy
			// back from where it died.
			transform.position = respawnPos - new Vector3(0f, 5f, 0f);
			lastPos = transform.position;
			currentPos = transform.position;
		}
	}

	[RPC]
	public virtual void SpawnAPickup(int type)
	{
		// Shares the static cooldown: at most one pickup per seven seconds on this machine.
		if (pickupSpawnTimer + pickupSpawnDelay >= Time.time)
		{
			return;
		}
		pickupSpawnTimer = Time.time;
		Vector3 offset = default(Vector3);
		// Integer Random.Range excludes its upper bound, so x and z offsets range over -2 to 1.
		// Every pickup appears seven units above the tank.
		offset.x = UnityEngine.Random.Range(-2, 2);
		offset.y = 7f;
		offset.z = UnityEngine.Random.Range(-2, 2);
		switch (type)
		{
		case 1:
			Network.Instantiate(rapidFirePrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 2:
			Network.Instantiate(shieldPickupPrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 3:
			Network.Instantiate(minePickupPrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 4:
			Network.Instantiate(smartBombPrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 5:
			Network.Instantiate(slowDownPrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 6:
			Network.Instantiate(bouncerpickup, transform.position + offset, transform.rotation, 1);
			break;
		case 7:
			Network.Instantiate(turboPrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 8:
			Network.Instantiate(grenadePrefab, transform.position + offset, transform.rotation, 1);
			break;
		case 9:
			Network.Instantiate(plasmaPickup, transform.position + offset, transform.rotation, 1);
			break;
		}
	}

	[RPC]
	public virtual void YouveBeenKilled(string fromTank)
	{
		// Runs on the other machines' copies of the sender's tank. Because smartShake is static,
		// it shakes the local player there.
		if (fromTank == "smart")
		{
			smartShake = true;
		}
		if (fromTank == "gameover")
		{
			global.GAMEOVERMAN = true;
		}
	}

	[RPC]
	public virtual void SlowMeDown()
	{
		slowMeDown = true;
		// Speed 2 lasts slowMeDownLength seconds, after which Update restores defaultSpeed.
		slowMeDownTimer = Time.time;
		speed = 2f;
		audio.PlayOneShot(slowSound);
	}

	[RPC]
	public virtual void WhoWon(int winner)
	{
		global.WINNER = winner;
	}

	[RPC]
	public virtual void tankDestroyedInstantiate()
	{
	}

	[RPC]
	public virtual void DisableRenderer()
	{
	}

	[RPC]
	public virtual void EnableRenderer()
	{
		clientGlobalDEAD = 0;
		Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		int index = 0;
		for (int length = renderers.Length; index < length; index++)
		{
			// Shows every child renderer except those tagged grenMod or projectileSpawn, so the
			// respawned tank appears with its normal barrel.
			if (((Renderer)renderers[index]).CompareTag("grenMod") || ((Renderer)renderers[index]).CompareTag("projectileSpawn"))
			{
				((Renderer)renderers[index]).enabled = false;
			}
			else
			{
				((Renderer)renderers[index]).enabled = true;
			}
		}
	}

	/// <summary>
	/// Sending and receiving must serialize position, scale, rotation and tank index in the same
	/// order.
	/// </summary>
	public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		if (stream.isWriting)
		{
			Vector3 position = transform.position;
			Vector3 scale = transform.localScale;
			Quaternion rotation = transform.rotation;
			// Stays 0 if the tag matches none of the four tank tags.
			int tankIndex = default(int);
			string tag = gameObject.tag;
			if (tag == "tank0")
			{
				tankIndex = 0;
			}
			else if (tag == "tank1")
			{
				tankIndex = 1;
			}
			else if (tag == "tank2")
			{
				tankIndex = 2;
			}
			else if (tag == "tank3")
			{
				tankIndex = 3;
			}
			stream.Serialize(ref position);
			stream.Serialize(ref scale);
			stream.Serialize(ref rotation);
			stream.Serialize(ref tankIndex);
			return;
		}
		Vector3 receivedPosition = Vector3.zero;
		Vector3 receivedScale = Vector3.zero;
		Quaternion receivedRotation = transform.rotation;
		int receivedIndex = default(int);
		stream.Serialize(ref receivedPosition);
		stream.Serialize(ref receivedScale);
		stream.Serialize(ref receivedRotation);
		stream.Serialize(ref receivedIndex);
		// Received positions feed PredictPath rather than the transform, while rotation and scale
		// apply at once.
		lastPos = currentPos;
		currentPos = receivedPosition;
		transform.rotation = receivedRotation;
		transform.localScale = receivedScale;
		// Sets the remote copy's tag from the sender's index, which the deathmatch check and the
		// spawn lookup depend on.
		gameObject.tag = "tank" + receivedIndex;
	}

	public virtual void PredictPath()
	{
		// Snaps straight to the received position when the last update jumped at least one unit,
		// or while the local player is dead.
		if (Vector3.Distance(lastPos, currentPos) >= 1f || global.DEAD != 0)
		{
			transform.position = currentPos;
			lastPos = transform.position;
			return;
		}
		// Aims one update ahead in x and z, eased 20% per frame. From last (0,0,0) and current
		// (0.5,0,0), the target is (1,0,0).
		Vector3 stepBack = default(Vector3);
		stepBack.x = lastPos.x - currentPos.x;
		stepBack.z = lastPos.z - currentPos.z;
		transform.position = Vector3.Lerp(transform.position, currentPos - stepBack, 0.2f);
		Debug.DrawLine(currentPos, currentPos - stepBack, Color.red);
	}

	public virtual void Main()
	{
		// Sets the swipe base heading to the current rotation and the last network position to the
		// current position.
		touchRotate = transform.eulerAngles.y;
		lastPos = transform.position;
		lastPos = transform.position;
	}
}
