/*
 * Shows the selected weapon's icon while the shared HUD conditions hold, reassigning the texture
 * only when the weapon number differs from the one cached in lastWeapon.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD_currentweapon : MonoBehaviour { // this is the class that deals with the currently selected weapon

	public Texture cannon;
	public Texture rapidFire;
	public Texture bouncer;
	public Texture mine;
	public Texture smartBomb;
	public Texture grenade;
	public Texture plasma;
	private int lastWeapon;

	public virtual void LateUpdate() {
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {
			guiTexture.enabled = true;

			// lastWeapon starts at 0, so weapon 0 gets no assignment here until another weapon has
			// been picked, and the texture the component already holds stays shown until then.
			if (global.WEAPON != lastWeapon) {

				if (global.WEAPON == 0) {
					{
						guiTexture.texture = cannon;
						lastWeapon = 0;
					}

				} else if (global.WEAPON == 1) {
					{
						guiTexture.texture = rapidFire;
						lastWeapon = 1;
					}

				} else if (global.WEAPON == 2) {
					{
						guiTexture.texture = this.mine;
						lastWeapon = 2;
					}

				} else if (global.WEAPON == 3) {
					{
						guiTexture.texture = smartBomb;
						lastWeapon = 3;
					}

				} else if (global.WEAPON == 4) {
					{
						guiTexture.texture = this.bouncer;
						lastWeapon = 4;
					}

				} else if (global.WEAPON == 5) {
					{
						guiTexture.texture = grenade;
						lastWeapon = 5;
					}

				} else if (global.WEAPON == 6) {
					{
						guiTexture.texture = plasma;
						lastWeapon = 6;
					}

				}
			}
		} else {
			guiTexture.enabled = false;
		}
	}
}
