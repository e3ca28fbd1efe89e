/*
 * Draws a full-screen load image with a status word while a level loads, while precaching, or
 * until the local player spawns, and otherwise shows a timed banner picked by the shared global
 * MESSAGE code. Awake spawns the HUDObject prefab only on non-dedicated instances in levels at or
 * past LEVELSTART. OnGUI reads static flags on global, settingsGUI and training on every GUI pass,
 * and also writes MESSAGE: it sets it to 2 when LOCALPLAYERKEY turns true and resets it to 0 once
 * a banner has shown for bannerUpTime seconds.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HUD : MonoBehaviour
{
	public Texture loadScreen;

	public Transform HUDObject;

	/// <summary>
	/// Set once LOCALPLAYERKEY has been seen true, so MESSAGE 2 is raised once per key pickup
	/// rather than on every GUI pass; it clears when the key flag drops.
	/// </summary>
	private bool keyFlag;

	/// <summary>
	/// True while a banner's timer is running; a new timer cannot start until this clears.
	/// </summary>
	private bool displayingBanner;

	/// <summary>
	/// Seconds a banner stays up, 3 from the constructor.
	/// </summary>
	private float bannerUpTime;

	/// <summary>
	/// Time.time at which the current banner started.
	/// </summary>
	private float bannerTimer;

	public Font fontMedium;

	public Font fontSmall;

	public Font fontLarge;

	public HUD()
	{
		bannerUpTime = 3f;
	}

	public override void Awake()
	{
		// Dedicated instances get no HUD prefab.
		if (!@global.DEDICATED)
		{
			if (Application.loadedLevel >= @global.LEVELSTART)
			{
				Instantiate(HUDObject, new Vector3(0.5f, 0.3f, 0f), Quaternion.identity);
			}
		}
	}

	public override void OnGUI()
	{
		// Full-screen states take precedence in order: loading, then precaching, then not yet
		// spawned. The first match draws alone and no banner logic runs that frame. Only the
		// loading check applies to levels below LEVELSTART.
		if (Application.isLoadingLevel)
		{
			GUI.skin.font = fontLarge;
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), loadScreen);
			GUI.Label(new Rect(Screen.width / 2 - 130, Screen.height / 2 - 30, 400f, 60f), "loading");
		}
		else
		{
			if (@global.PRECACHING && Application.loadedLevel > @global.LEVELSTART)
			{
				GUI.skin.font = fontLarge;
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), loadScreen);
				GUI.Label(new Rect(Screen.width / 2 - 360, Screen.height / 2 - 30, 760f, 60f), "prepare for battle");
			}
			else
			{
				if (!@global.PLAYERSPAWNED && Application.loadedLevel > @global.LEVELSTART)
				{
					GUI.skin.font = fontLarge;
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), loadScreen);
					GUI.Label(new Rect(Screen.width / 2 - 270, Screen.height / 2 - 30, 540f, 60f), "synchronising");
				}
				else
				{
					// Banner timing and MESSAGE updates happen only during play: no menu open,
					// past LEVELSTART, not game over and no training.
					if (global::settingsGUI.menuLevel == 0 && Application.loadedLevel > @global.LEVELSTART && !@global.GAMEOVERMAN && !training.TRAININGINPROGRESS)
					{
						if (@global.LOCALPLAYERKEY && !keyFlag)
						{
							@global.MESSAGE = 2;
							keyFlag = true;
						}
						if (!@global.LOCALPLAYERKEY)
						{
							keyFlag = false;
						}
						// A MESSAGE that changes while a banner is already up does not restart the
						// timer, so it only gets the time left on the first banner.
						if (@global.MESSAGE != 0 && !displayingBanner)
						{
							displayingBanner = true;
							bannerTimer = Time.time;
						}
						// Example: MESSAGE set at Time.time 10 gives bannerTimer 10; at 13.01, 10
						// + 3 >= 13.01 is false, so MESSAGE goes to 0 and the banner ends.
						if (displayingBanner && !(bannerTimer + bannerUpTime >= Time.time))
						{
							@global.MESSAGE = 0;
							displayingBanner = false;
						}
						int message = @global.MESSAGE;
						// Code 0 means no banner; codes with no branch below (5 to 9, above 13)
						// also draw nothing.
						if (message == 0)
						{
							return;
						}
						if (message == 1)
						{
							GUI.skin.font = fontMedium;
							// Each banner is drawn twice into the same rect, first in black and
							// then in its display colour.
							GUI.color = Color.black;
							GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 - 170, 480f, 58f), "find the key!");
							GUI.color = Color.white;
							GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 - 170, 480f, 58f), "find the key!");
						}
						else
						{
							if (message == 2)
							{
								GUI.skin.font = fontMedium;
								GUI.color = Color.black;
								GUI.Label(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 170, 400f, 58f), "get to your exit!");
								GUI.color = Color.white;
								GUI.Label(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 170, 400f, 58f), "get to your exit!");
							}
							else
							{
								if (message == 3)
								{
									GUI.skin.font = fontMedium;
									GUI.color = Color.black;
									GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "last man standing");
									GUI.color = Color.white;
									GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "last man standing");
								}
								else
								{
									if (message == 4)
									{
										GUI.skin.font = fontMedium;
										GUI.color = Color.black;
										// The leading spaces push the text right inside the rect;
										// this is the only banner whose second pass is red.
										GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "      out of ammo");
										GUI.color = Color.red;
										GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "      out of ammo");
									}
									else
									{
										// Codes 10 to 13 announce which team holds the key and
										// share one rect.
										if (message == 10)
										{
											GUI.skin.font = fontMedium;
											GUI.color = Color.black;
											GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "blue has the key!");
											GUI.color = Color.white;
											GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "blue has the key!");
										}
										else
										{
											if (message == 11)
											{
												GUI.skin.font = fontMedium;
												GUI.color = Color.black;
												GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "red has the key!");
												GUI.color = Color.white;
												GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "red has the key!");
											}
											else
											{
												if (message == 12)
												{
													GUI.skin.font = fontMedium;
													GUI.color = Color.black;
													GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "green has the key!");
													GUI.color = Color.white;
													GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "green has the key!");
												}
												else
												{
													if (message != 13)
													{
														return;
													}
													GUI.skin.font = fontMedium;
													GUI.color = Color.black;
													GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "gold has the key!");
													GUI.color = Color.white;
													GUI.Label(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 170, 440f, 58f), "gold has the key!");
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public override void Main()
	{
	}
}
