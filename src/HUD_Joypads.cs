/*
 * Shows this GUI texture only on platform 2 or higher with control type 1, past the start level
 * and before game over.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD_Joypads : MonoBehaviour
{
	public virtual void  LateUpdate (){
		if(global.PLATFORM >=2 && global.CONTROLTYPE==1 && Application.loadedLevel > global.LEVELSTART && !global.GAMEOVERMAN)
			guiTexture.enabled = true;
		else
			guiTexture.enabled = false;
	}
	public virtual void  Main (){}
}
