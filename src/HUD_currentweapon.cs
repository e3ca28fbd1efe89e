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

			// lastWeapon starts at 0, so the cannon texture must already be set in the scene;
			// weapon 0 is not reapplied until another weapon was shown.
			if (global.WEAPON != lastWeapon) {

				// Indices 0-6 map to textures here in a different order from the field list: 2 is
				// mine and 4 is bouncer.
				var _switch3 = global.WEAPON;
				if (_switch3 == 0) {
					{
						guiTexture.texture = cannon;
						lastWeapon = 0;
					}

				} else if (_switch3 == 1) {
					{
						guiTexture.texture = rapidFire;
						lastWeapon = 1;
					}

				} else if (_switch3 == 2) {
					{
						guiTexture.texture = this.mine;
						lastWeapon = 2;
					}

				} else if (_switch3 == 3) {
					{
						guiTexture.texture = smartBomb;
						lastWeapon = 3;
					}

				} else if (_switch3 == 4) {
					{
						guiTexture.texture = this.bouncer;
						lastWeapon = 4;
					}

				} else if (_switch3 == 5) {
					{
						guiTexture.texture = grenade;
						lastWeapon = 5;
					}

				} else if (_switch3 == 6) {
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
