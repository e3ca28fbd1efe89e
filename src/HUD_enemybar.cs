/*
 * In single player only, shows a bar for the share of enemies killed, refreshing when the kill
 * count changes.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD_enemybar : MonoBehaviour { // this is the class that deals with the numer of enemies texture

	public Texture[] enemybar;
	private int lastKillCount;

	public HUD_enemybar() {
		// Starting at -1 makes the first visible frame set a texture even with zero kills.
		lastKillCount = -1;
	}

	public virtual void Awake() {
		if (!global.SINGLEPLAYER) {
			enabled = false;
		}
	}

	public virtual void LateUpdate() {
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {
			guiTexture.enabled = true;

			if (global.KILLCOUNT != lastKillCount) {
				lastKillCount = global.KILLCOUNT;

				float percent = 0f;
				float maxEnemies;

				// With no enemy count the division is skipped and percent stays 0, giving index 0.
				// With 8 enemies and 3 kills, 12.5*3 = 37.5, so index 3.
				if (global.NUMBEROFENEMIES != 0) {
					maxEnemies = global.NUMBEROFENEMIES;

					percent = 100 / maxEnemies * global.KILLCOUNT;
				}

				guiTexture.texture = enemybar[((int)(percent / 10))];
			}
		} else {
			guiTexture.enabled = false;
		}
	} // END LATEUPDATE
}
