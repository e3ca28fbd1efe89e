/*
 * Shows the coin count as text, rebuilding the string only when the count changes; the -1 start
 * forces the first write.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class HUD_warcoin : MonoBehaviour { // this is the class that deals number of tank tokens

	private int lastCoinCount;

	public HUD_warcoin() {
		lastCoinCount = -1;
	}
	public virtual void LateUpdate() {
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {
			guiText.enabled = true;

			if (global.WARCOINS != lastCoinCount) {
				lastCoinCount = global.WARCOINS;
				guiText.text = Convert.ToString(RuntimeServices.op_Addition(String.Empty, global.WARCOINS));
			}
		} else {
			guiText.enabled = false;
		}
	}
}
