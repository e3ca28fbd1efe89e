using UnityEngine;

[System.Serializable]
public class badTank1Spawn : MonoBehaviour {

	public Transform tankToSpawn;
	
	
	public void Awake () {
	
		if(!@global.SINGLEPLAYER){
		Destroy(gameObject);
		}
		// Counts the enemy even when the spawner is destroyed, because Destroy is deferred and
		// this line still runs.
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
