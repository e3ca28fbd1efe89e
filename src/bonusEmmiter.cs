/*
 * Runs a state machine that spawns a bonus over the network and shows its status with flashing
 * lights. In state 2 the server waits respawnDelay seconds with no bonus present, then moves to
 * state 0. State 0 spawns a non-expiring Pickup and enters state 1. State 1 flashes until the
 * bonus is gone, then returns to 2 in multiplayer or goes to 3 in single player, where the lights
 * stay off. Only the server leaves state 2, so clients keep flashing in that state.
 */
using UnityEngine;
 
// Bonus for player
[System.Serializable]
public class bonusEmmiter : MonoBehaviour 
{
	public Transform bonusToSpawn;
	float respawnDelay = 15.0f; // lower will result in more bonuses
	float respawnDelayTimer;
	Transform spawnedBonus;
	Transform lights;
	Transform groundlightGreen;
	int emmiterState;
	float flashSpeed=0.33f;
	float flashSpeedTimer;
	float flashSpeed2=0.10f; // slow flash
	float flashSpeedTimer2;
	
	public void Awake () {
		// Starting in state 2 with the timer set now makes the first bonus appear after 15
		// seconds.
		emmiterState = 2;
		respawnDelayTimer =  Time.time;
		flashSpeedTimer2 = Time.time;
		
		Vector3 pos = transform.position;
		pos.y = 1.0f;
		transform.position = pos;
		
		//optimizing... store
		lights = transform.Find("lights");
		groundlightGreen = transform.Find("groundlightGreen");
	}

	// Update is called once per frame
	public void Update () {
		if(emmiterState==0)
		{
			respawnDelayTimer =  Time.time;
			emmiterState=1;
			if (Network.peerType == NetworkPeerType.Server) 
			{
				spawnedBonus = (Transform)Network.Instantiate(bonusToSpawn, transform.Find("bonusSpawnPoint").transform.position, transform.rotation, 1);
				Pickup pickup = spawnedBonus.GetComponent(typeof(Pickup)) as Pickup;
				pickup.doesNotExpire = true;
			}
		}
		else if(emmiterState==1)//start respawn timer
		{
			// flash the green lights
			if(flashSpeed + flashSpeedTimer< Time.time)
			{
				// Each toggle flips both light groups, so they stay in step as long as they start
				// in step.
				lights.gameObject.active = !lights.gameObject.active;
				if (groundlightGreen!=null)
					groundlightGreen.gameObject.active = !groundlightGreen.gameObject.active;
				flashSpeedTimer =  Time.time;
			}
			
			
			if (Network.peerType == NetworkPeerType.Server)
			{
				if(spawnedBonus == null && global.SINGLEPLAYER==false)
				{
					emmiterState=2;
					respawnDelayTimer =  Time.time;
				}
				else if(spawnedBonus == null && global.SINGLEPLAYER==true){
 					emmiterState = 3;	
				}
			}
		}
		else if(emmiterState==2)
		{	
			if (Network.peerType == NetworkPeerType.Server)
			{
				if((respawnDelayTimer + respawnDelay < Time.time) && spawnedBonus == null)
					emmiterState=0;
			}
			// flash the green lights slowly			
			if(flashSpeed2 + flashSpeedTimer2< Time.time)
			{
				lights.gameObject.active = !lights.gameObject.active;
				if (groundlightGreen!=null)
					groundlightGreen.gameObject.active = !groundlightGreen.gameObject.active;
				flashSpeedTimer2 =  Time.time;
			}
		}
		else if(emmiterState==3)
		{	
			lights.gameObject.active = false;
			if (groundlightGreen!=null)
				groundlightGreen.gameObject.active = false;

		}
		
		
	}
}
