/*
 * In single-player runs, shows a coin-progress bar texture picked from the share of this level's
 * coins collected so far. It hides the texture whenever the player isn't spawned, a menu is open,
 * the game is over or the HUD is off.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD_CoinRemain : MonoBehaviour
{
	public Texture[] coinbar;
	private int lastCollectCount;
	public HUD_CoinRemain (){
		// -1 matches no collected count, so the first visible frame always picks a texture; later
		// frames reassign it only when the count changes.
		this.lastCollectCount = -1;
	}
	public virtual void  Awake (){
			if(!global.SINGLEPLAYER)
				enabled=false;
	}
	public virtual void  LateUpdate (){
		float curent;
		float total;
		float percent = default(float);
		
		if(global.PLAYERSPAWNED && settingsGUI.menuLevel==0 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN && global.HUD)
		{
			guiTexture.enabled = true;
			if (global.COINLEVELCOLLECTED != this.lastCollectCount) {
				this.lastCollectCount = global.COINLEVELCOLLECTED;
				if (global.COINCOUNT != 0) {
					curent = global.COINLEVELCOLLECTED;
					total = global.COINCOUNT;
					
					// Example: 3 of 8 coins gives 100 / 8 * 3 = 37.5, index 3; all collected gives
					// 100, index 10, so coinbar needs eleven entries. With COINCOUNT 0, percent
					// stays 0 and index 0 is used.
					percent = 100 / total * curent;
				}
				guiTexture.texture = coinbar[((int)(percent / 10))];
			}
		}
		
		else
		{
			guiTexture.enabled = false;
		}
	}
	public virtual void  Main (){}
}
