/*
 * In single player, each coin adds itself to the shared coin count and spins until a tagged tank
 * touches it. After that it plays a sound and shrinks every frame, and once its x scale goes
 * negative it destroys itself and adds to the coin total, capped at 9999, and to the level's
 * collected count.
 */
using UnityEngine;


[System.Serializable]
public class WarCoins : MonoBehaviour {
	bool iveBeenCollected=false;
	float shrinkSpeed=5; // per second
	public int rotateSpeed;
	public AudioClip sound;
	
	public void Awake(){
		if(!global.SINGLEPLAYER)
			Destroy(gameObject);
	}	
	
	public void Start () {
		global.COINCOUNT++;
		// Random.Range with ints excludes its maximum, so the inspector speed gains between 10 and
		// 29.
		rotateSpeed = rotateSpeed + 10 + Random.Range(0,20);
	}

	public void Update () {
		if(iveBeenCollected==true){
			if (transform.localScale.x>=0){
				// Height shrinks at a fifth of the width and depth rate.
				transform.localScale-=new Vector3(shrinkSpeed*Time.deltaTime,shrinkSpeed*Time.deltaTime/5,shrinkSpeed*Time.deltaTime);
			}else{
				transform.DetachChildren();
				Destroy(gameObject);
				global.WARCOINS++;
				if(global.WARCOINS>9999)
					global.WARCOINS=9999;
				global.COINLEVELCOLLECTED++;
			}
		}else{				
			transform.Rotate(new Vector3(rotateSpeed*Time.deltaTime,0,0));
		}
	}
	
	public void OnTriggerEnter (Collider hit) {
		string hitTag = hit.gameObject.tag;
		if(iveBeenCollected==false)
			if(hitTag=="tank0")
			{
				iveBeenCollected=true;
				audio.PlayOneShot(sound);
			}
			else if(hitTag=="tank1")
			{
				iveBeenCollected=true;
				audio.PlayOneShot(sound);
			}
			else if(hitTag=="tank2")
			{
				iveBeenCollected=true;
				audio.PlayOneShot(sound);
			}
			else if(hitTag=="tank3")
			{
				iveBeenCollected=true;
				audio.PlayOneShot(sound);
			}
	}
}
