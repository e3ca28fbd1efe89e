using System;
using UnityEngine;

/// <summary>
/// The key orb. A living, unshielded tank of this peer that touches it takes the key on every peer;
/// while the key is held the orb is out of play, and once global.KEY is back to 4 it stands again
/// where the holder died.
/// </summary>
[Serializable]
public class orb_playscript : MonoBehaviour
{
	// Set by Tank_Playerscript.PrintText to where the key's holder died.
	[NonSerialized]
	public static Vector3 orbKeyLastPosition;

	private bool outOfPlay;

	public void Awake()
	{
		gameObject.tag = "orbKey";
	}

	public void OnTriggerEnter(Collider hit)
	{
		if (global.KEY == 4 && !outOfPlay && hit.tag == global.WHOAMI && global.DEAD == 0 && !global.SHIELD)
		{
			networkView.RPC("TakeKey", RPCMode.All, int.Parse(global.WHOAMI.Substring(4)));
		}
	}

	[RPC]
	public void TakeKey(int tank)
	{
		global.KEY = tank;
		if (global.WHOAMI == "tank" + tank)
		{
			global.LOCALPLAYERKEY = true;
		}
		else
		{
			global.MESSAGE = 10 + tank;
		}
	}

	public void Update()
	{
		if (global.KEY != 4 && !outOfPlay)
		{
			outOfPlay = true;
			renderer.enabled = false;
			collider.enabled = false;
		}
		else if (global.KEY == 4 && outOfPlay)
		{
			outOfPlay = false;
			transform.position = orbKeyLastPosition;
			global.LOCALPLAYERKEY = false;
			renderer.enabled = true;
			collider.enabled = true;
		}
	}

	public void Main() {}
}
