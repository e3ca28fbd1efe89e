using System;
using UnityEngine;

[Serializable]
public class HUD_backplate : MonoBehaviour { // this is the class that deals with the backplate
	public virtual void LateUpdate() {
		// Same visibility rule as the other HUD elements, so the backplate appears and hides with
		// them.
		if (global.PLAYERSPAWNED && settingsGUI.menuLevel == 0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD) {

			guiTexture.enabled = true;
		} else {
			guiTexture.enabled = false;
		}
	}
}
