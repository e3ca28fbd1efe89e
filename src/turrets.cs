/*
 * Marks a single-player turret spot: Awake removes it outside single player, and on "warscape 1-1"
 * when PLATFORM exceeds 1. Otherwise Awake counts the enemy and sets its height to 0.8, and Start
 * spawns the turret one unit higher, at 1.8.
 */
using UnityEngine;

[System.Serializable]
public class turrets : MonoBehaviour {

	public Transform turretToSpawn;
	
	
	public void Awake () {
	
	if(!@global.SINGLEPLAYER || (Application.loadedLevelName == "warscape 1-1" && @global.PLATFORM > 1) ){
		Destroy(gameObject);
		}else{
		@global.NUMBEROFENEMIES+=1;
		
			Vector3 offSetPos = transform.position;
			offSetPos.y=.8f;
			transform.position = offSetPos;
		}
	}
	
	public void Start () {

		Transform turretClone =
		(Transform)Instantiate(turretToSpawn, transform.position + new Vector3(0,1,0), transform.rotation);
			
	}
	
	
	public void Main () {
	

	}
}
