/*
 * Each late frame, shows the ammo bar only while the shared HUD conditions hold, and picks the bar
 * texture from the fraction of ammo left for the selected weapon. The texture is recomputed only
 * when the ammo count or the weapon differs from the values cached on the last refresh.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD_ammobar : MonoBehaviour {

	public Texture[] ammobar;
	private int lastWeapon;
	private int lastAmmoCount;

	public virtual void LateUpdate() {
		// Shown only while the player is spawned, no menu is open, the loaded level is past
		// LEVELSTART, the game is not over and the HUD is toggled on.
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {
			guiTexture.enabled = true;

			// Both cached values are compared, so switching to a weapon with the same count still
			// refreshes.
			if (global.AMMO != lastAmmoCount || lastWeapon != global.WEAPON) {

				lastWeapon = global.WEAPON;
				lastAmmoCount = global.AMMO;

				float ammoLeft = global.AMMO;
				float maxAmmo;

				// Weapons 0 to 6 each divide by their own maximum; any other value leaves the
				// texture as it was. Index example: a maximum of 20 and 13 left gives 100/20*13/10
				// = 6.5, truncated to 6, and full ammo gives 10.
				if (global.WEAPON == 0) {
					{
						maxAmmo = Tank_Playerscript.standardRoundAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 1) {
					{
						maxAmmo = Tank_Playerscript.rapidFireAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 2) {
					{
						maxAmmo = Tank_Playerscript.mineCount;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 3) {
					{
						maxAmmo = Tank_Playerscript.smartAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 4) {
					{
						maxAmmo = Tank_Playerscript.bounceAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 5) {
					{
						maxAmmo = Tank_Playerscript.grenAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				} else if (global.WEAPON == 6) {
					{
						maxAmmo = Tank_Playerscript.plasmaAmmo;
						guiTexture.texture = ammobar[((int)(100 / maxAmmo * ammoLeft / 10))];
					}

				}
			}
		} else {
			guiTexture.enabled = false;
		}
	}
}
