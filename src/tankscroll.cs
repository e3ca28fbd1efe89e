/*
 * Runs a Unity tank-selection menu in which a row of five tank models slides sideways to bring the
 * browsed tank into view. An immediate-mode GUI shows coins, the browsed tank's stats, and buttons
 * to upgrade, buy or select it. The arrow buttons in OnGUI change tankSelected and its derived
 * destinationTankPos. Each frame, Update compares the transform's x with that target and starts a
 * scroll coroutine until they match. Purchases and upgrades write to the static fields on global
 * and save them straight to PlayerPrefs.
 */
using System;
[Serializable]
public class tankscroll : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The index of the browsed entry in global.TANKS, stored as a float; the arrow buttons keep it
	/// in 0..4, and it can differ from global.TANKTYPE while the player browses.
	/// </summary>
	private float tankSelected;
	private float posX;
	/// <summary>
	/// The target local x for the row, at -10 per index; for example, index 3 gives -30.
	/// </summary>
	private float destinationTankPos;
	/// <summary>
	/// The coins spent on each speed or fire-rate step; upgrade buttons appear only while WARCOINS
	/// is strictly greater than this value.
	/// </summary>
	public int upgradeCost = 30;
	public UnityEngine.Texture warcoinTex;
	public UnityEngine.Texture lockedTex;
	/// <summary>
	/// Indexed by (int)tankInfo.Speed; the upgrade code stops Speed at 5, so upgrades can reach
	/// indices up to 5.
	/// </summary>
	public UnityEngine.Texture[] SpeedUpgradeTex;
	public UnityEngine.Texture[] FireUpgradeTex;
	public UnityEngine.Texture menuTexArrowLeft;
	public UnityEngine.Texture menuTexArrowRight;
	public UnityEngine.Texture menuTexBack;
	public UnityEngine.Texture menuTexBuy;
	public UnityEngine.Texture menuTexSelect;
	public UnityEngine.Texture menuTexUpgradeBuy;
	/// <summary>
	/// The number of seconds between flash toggles; textFlashTimer holds the time of the last
	/// toggle, and flashColour alternates between 0 and 1.
	/// </summary>
	private float textFlash = 0.5f;
	private float textFlashTimer;
	private int flashColour;
	public UnityEngine.Font myFont;
	public UnityEngine.Font mediumFont;
	public UnityEngine.Font largeFont;
	public UnityEngine.AudioClip clickSound;
	public UnityEngine.AudioClip chaChing;
	public virtual void Awake()
	{
		// Starts on the tank already in use and snaps the row straight to it, so the menu opens
		// without a scroll.
		this.tankSelected = global.TANKTYPE;
		this.destinationTankPos = this.tankSelected * 10 * -1;
		this.posX = this.tankSelected * 10;
		UnityEngine.Vector3 localPosition = this.transform.localPosition;
		localPosition.x = this.destinationTankPos;
		this.transform.localPosition = localPosition;
	}
	public virtual void Update()
	{
		// While x differs from the target, a new coroutine starts every frame, so several steps
		// can be in flight at once; each step moves 16 units per second scaled by deltaTime.
		this.posX = this.transform.localPosition.x;
		if (this.posX != this.destinationTankPos)
		{
			// ScrollRight's snap fires once x drops below the target, so it is the branch used
			// when x is above it; ScrollLeft mirrors this for the other side.
			if (!(this.posX <= this.destinationTankPos))
			{
				this.StartCoroutine_Auto(this.ScrollRight());
			}
			else
			{
				this.StartCoroutine_Auto(this.ScrollLeft());
			}
		}
		// The browsed model spins at 20 degrees per second about y; every other model is reset to
		// a fixed pose each frame. These lookups rely on children named TankDouble0 to
		// TankDouble4.
		if (this.tankSelected == 0)
		{
			this.transform.Find("TankDouble0").Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 20, 0));
		}
		else
		{
			this.transform.Find("TankDouble0").localEulerAngles = new UnityEngine.Vector3(15, 330, 353);
		}
		if (this.tankSelected == 1)
		{
			this.transform.Find("TankDouble1").Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 20, 0));
		}
		else
		{
			this.transform.Find("TankDouble1").localEulerAngles = new UnityEngine.Vector3(15, 330, 353);
		}
		if (this.tankSelected == 2)
		{
			this.transform.Find("TankDouble2").Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 20, 0));
		}
		else
		{
			this.transform.Find("TankDouble2").localEulerAngles = new UnityEngine.Vector3(15, 330, 353);
		}
		if (this.tankSelected == 3)
		{
			this.transform.Find("TankDouble3").Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 20, 0));
		}
		else
		{
			this.transform.Find("TankDouble3").localEulerAngles = new UnityEngine.Vector3(15, 330, 353);
		}
		if (this.tankSelected == 4)
		{
			this.transform.Find("TankDouble4").Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 20, 0));
		}
		else
		{
			this.transform.Find("TankDouble4").localEulerAngles = new UnityEngine.Vector3(15, 330, 353);
		}
	}
	public virtual System.Collections.IEnumerator ScrollRight()
	{
		// Translate moves along the transform's own right axis. After one frame, x is snapped to
		// the target if it overshot, so the row stops exactly there and Update's inequality test
		// ends the scrolling.
		this.transform.Translate(UnityEngine.Vector3.right * (UnityEngine.Time.deltaTime * 16));
		yield return null;
		this.posX = this.transform.localPosition.x;
		if (!(this.posX >= this.destinationTankPos))
		{
			UnityEngine.Vector3 localPosition = this.transform.localPosition;
			localPosition.x = this.destinationTankPos;
			this.transform.localPosition = localPosition;
		}
		yield break;
	}
	public virtual System.Collections.IEnumerator ScrollLeft()
	{
		this.transform.Translate(-UnityEngine.Vector3.right * (UnityEngine.Time.deltaTime * 16));
		yield return null;
		this.posX = this.transform.localPosition.x;
		if (!(this.posX <= this.destinationTankPos))
		{
			UnityEngine.Vector3 localPosition = this.transform.localPosition;
			localPosition.x = this.destinationTankPos;
			this.transform.localPosition = localPosition;
		}
		yield break;
	}
	public virtual void OnGUI()
	{
		// Nothing is drawn while a level is loading or when settingsGUI.menuLevel is not 0.
		if (!UnityEngine.Application.isLoadingLevel && settingsGUI.menuLevel == 0)
		{
			UnityEngine.GUI.skin.font = this.mediumFont;
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(20, UnityEngine.Screen.height - 140, 40, 40), this.warcoinTex);
			UnityEngine.GUI.Label(new UnityEngine.Rect(70, UnityEngine.Screen.height - 135, 100, 40), string.Empty + global.WARCOINS);
			// TANKS holds untyped entries, so any entry that is not already a TankInfo is coerced
			// through the Boo runtime before the cast.
			object tankEntry = global.TANKS[(int)this.tankSelected];
			if (!(tankEntry is TankInfo))
			{
				tankEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(tankEntry, typeof(TankInfo));
			}
			TankInfo tankInfo = (TankInfo)tankEntry;
			UnityEngine.GUI.skin.font = this.largeFont;
			UnityEngine.GUI.color = UnityEngine.Color.green;
			UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 120, 10, 300, 50), tankInfo.Name);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 256, 70, 512, 32), this.SpeedUpgradeTex[(int)tankInfo.Speed]);
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 256, 110, 512, 32), this.FireUpgradeTex[(int)tankInfo.FireRate]);
			// A nonzero Cost marks the tank as locked: the price and a lock overlay are shown and
			// no upgrades are offered. A Cost of 0 means the tank is owned.
			if (tankInfo.Cost != 0)
			{
				UnityEngine.GUI.skin.font = this.mediumFont;
				UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, UnityEngine.Screen.height / 2 - 45, 300, 50), "CosT");
				UnityEngine.GUI.skin.font = this.largeFont;
				UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, UnityEngine.Screen.height / 2 - 25, 300, 50), string.Empty + tankInfo.Cost);
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 160, UnityEngine.Screen.height / 2 - 96, 320, 192), this.lockedTex);
			}
			else
			{
				// The colour toggles every 0.5 seconds only while the player can afford an
				// upgrade; the white or grey colour then tints both upgrade buttons drawn below.
				if (global.WARCOINS > this.upgradeCost && !(this.textFlash + this.textFlashTimer >= UnityEngine.Time.time))
				{
					this.flashColour++;
					if (this.flashColour == 2)
					{
						this.flashColour = 0;
					}
					this.textFlashTimer = UnityEngine.Time.time;
				}
				if (this.flashColour == 0)
				{
					UnityEngine.GUI.color = UnityEngine.Color.white;
				}
				else if (this.flashColour == 1)
				{
					UnityEngine.GUI.color = UnityEngine.Color.grey;
				}
				// The button is offered while Speed is below 5. A click deducts upgradeCost, saves
				// the coins, raises Speed and saves it under "tankSpeed" plus Index. For example,
				// going from Speed 4 to 5 removes the button on the next frame. With exactly 30
				// coins the button is hidden, because the test is a strict greater-than.
				if (global.WARCOINS > this.upgradeCost && !(tankInfo.Speed >= 5))
				{
					UnityEngine.GUI.skin.font = this.myFont;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, 60, 144, 48), this.menuTexUpgradeBuy);
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, 60, 144, 48), string.Empty, UnityEngine.GUIStyle.none))
					{
						this.audio.PlayOneShot(this.chaChing);
						global.WARCOINS -= this.upgradeCost;
						UnityEngine.PlayerPrefs.SetInt("WARCOINS", global.WARCOINS);
						tankInfo.Speed++;
						// Any value that reaches 6 is pulled back to the cap of 5 before it is
						// saved.
						if (tankInfo.Speed == 6)
						{
							tankInfo.Speed = 5;
						}
						UnityEngine.PlayerPrefs.SetFloat("tankSpeed" + tankInfo.Index, tankInfo.Speed);
					}
				}
				// The same flow as the speed upgrade, using FireRate and the "tankFireRate" key.
				if (global.WARCOINS > this.upgradeCost && !(tankInfo.FireRate >= 5))
				{
					UnityEngine.GUI.skin.font = this.myFont;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, 110, 144, 48), this.menuTexUpgradeBuy);
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 200, 110, 144, 48), string.Empty, UnityEngine.GUIStyle.none))
					{
						this.audio.PlayOneShot(this.chaChing);
						global.WARCOINS -= this.upgradeCost;
						UnityEngine.PlayerPrefs.SetInt("WARCOINS", global.WARCOINS);
						tankInfo.FireRate++;
						if (tankInfo.FireRate == 6)
						{
							tankInfo.FireRate = 5;
						}
						UnityEngine.PlayerPrefs.SetFloat("tankFireRate" + tankInfo.Index, tankInfo.FireRate);
					}
				}
				UnityEngine.GUI.color = UnityEngine.Color.white;
			}
			UnityEngine.GUI.skin.font = this.mediumFont;
			UnityEngine.GUI.Label(new UnityEngine.Rect(20, UnityEngine.Screen.height / 2 - 80, 175, 200), "info");
			UnityEngine.GUI.skin.font = this.myFont;
			UnityEngine.GUI.color = UnityEngine.Color.red;
			UnityEngine.GUI.Label(new UnityEngine.Rect(20, UnityEngine.Screen.height / 2 - 50, 185, 200), tankInfo.cm);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			// Compares the float index with the int TANKTYPE to label the tank currently in use.
			if (this.tankSelected == global.TANKTYPE)
			{
				UnityEngine.GUI.skin.font = this.myFont;
				UnityEngine.GUI.color = UnityEngine.Color.green;
				UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 80, UnityEngine.Screen.height - 120, 180, 30), "current tank");
				UnityEngine.GUI.color = UnityEngine.Color.white;
			}
			UnityEngine.GUI.skin.font = this.mediumFont;
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(5, UnityEngine.Screen.height - 80, 192, 64), this.menuTexArrowLeft);
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(5, UnityEngine.Screen.height - 80, 192, 64), string.Empty, UnityEngine.GUIStyle.none))
			{
				this.audio.PlayOneShot(this.clickSound);
				// The left arrow stops at 0: stepping from 0 to -1 resets to 0, so the target
				// stays at x 0.
				this.tankSelected -= 1;
				if (this.tankSelected == -1)
				{
					this.tankSelected = 0;
				}
				this.destinationTankPos = this.tankSelected * 10 * -1;
			}
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width - 197, UnityEngine.Screen.height - 80, 192, 64), this.menuTexArrowRight);
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - 197, UnityEngine.Screen.height - 80, 192, 64), string.Empty, UnityEngine.GUIStyle.none))
			{
				this.audio.PlayOneShot(this.clickSound);
				// The right arrow stops at 4, the last model, so the target never goes past -40.
				this.tankSelected += 1;
				if (this.tankSelected == 5)
				{
					this.tankSelected = 4;
				}
				this.destinationTankPos = this.tankSelected * 10 * -1;
			}
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 197, UnityEngine.Screen.height - 80, 192, 64), this.menuTexBack);
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 197, UnityEngine.Screen.height - 80, 192, 64), string.Empty, UnityEngine.GUIStyle.none))
			{
				this.audio.PlayOneShot(this.clickSound);
				// Sets LOCALFLAG and returns to the level stored in global.LASTLEVEL.
				global.LOCALFLAG = true;
				UnityEngine.Application.LoadLevel(global.LASTLEVEL);
			}
			if (tankInfo.Cost == 0)
			{
				// The Select button is greyed for the current tank, and clicks on it are ignored.
				// For any other owned tank, a click makes it current and saves the choice.
				if (global.TANKTYPE == this.tankSelected)
				{
					UnityEngine.GUI.color = UnityEngine.Color.grey;
				}
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 5, UnityEngine.Screen.height - 80, 192, 64), this.menuTexSelect);
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 5, UnityEngine.Screen.height - 80, 192, 64), string.Empty, UnityEngine.GUIStyle.none) && global.TANKTYPE != this.tankSelected)
				{
					this.audio.PlayOneShot(this.clickSound);
					global.TANKTYPE = (int)this.tankSelected;
					UnityEngine.PlayerPrefs.SetInt("TANKTYPE", global.TANKTYPE);
				}
			}
			else
			{
				// The Buy button is greyed when coins are short. The purchase test WARCOINS + 1 >
				// Cost lets an exact balance buy the tank; for example, 500 coins for a Cost of
				// 500 passes and leaves 0.
				if (global.WARCOINS < tankInfo.Cost)
				{
					UnityEngine.GUI.color = UnityEngine.Color.grey;
				}
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 5, UnityEngine.Screen.height - 80, 192, 64), this.menuTexBuy);
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 5, UnityEngine.Screen.height - 80, 192, 64), string.Empty, UnityEngine.GUIStyle.none) && global.WARCOINS + 1 > tankInfo.Cost)
				{
					this.audio.PlayOneShot(this.chaChing);
					// Buying also makes the tank current. Setting Cost to 0 and saving it under
					// "tankCost" plus Index means the next frame treats the tank as owned and
					// shows Select and the upgrades.
					global.TANKTYPE = (int)this.tankSelected;
					UnityEngine.PlayerPrefs.SetInt("TANKTYPE", global.TANKTYPE);
					global.WARCOINS -= tankInfo.Cost;
					UnityEngine.PlayerPrefs.SetInt("WARCOINS", global.WARCOINS);
					tankInfo.Cost = 0;
					UnityEngine.PlayerPrefs.SetInt("tankCost" + tankInfo.Index, tankInfo.Cost);
					UnityEngine.GUI.color = UnityEngine.Color.white;
				}
			}
		}
	}
}
