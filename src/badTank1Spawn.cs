/*
 * Stands in for one single-player enemy tank: it counts the enemy in Awake and, once the player
 * spawns, replaces itself with the tank 2.7 units higher.
 */
using UnityEngine;

[System.Serializable]
public class badTank1Spawn : MonoBehaviour {

	public Transform tankToSpawn;
	
	
	public void Awake () {
	
		if(!@global.SINGLEPLAYER){
		Destroy(gameObject);
		return;
		}
		// Only a spawner that stays counts its enemy.
		@global.NUMBEROFENEMIES+=1;
		
	}

	public void Update () {
		if(@global.PLAYERSPAWNED){

		Transform clone =
		(Transform)Instantiate(tankToSpawn, transform.position + new Vector3(0,2.7f,0), transform.rotation);
			Destroy(gameObject);
		}
	}
	
	
	public void Main () {
	
	}
}
