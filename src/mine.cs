/*
 * A networked mine that arms after a short delay, then blows up on a trigger contact whose tag
 * differs from its owner's, or on its own after 60 seconds. Both paths remove it and spawn the
 * explosion through Unity networking in group 1.
 */
using System;
using UnityEngine;

[Serializable]
public class mine : MonoBehaviour
{
	public Transform explosionPrefab;
	public string whoOwnsMe;
	public float mineArmRate = 1.5f;
	public float mineArmTimer;
	public AudioClip mineDeploy;
	public virtual void  Awake (){
		// Mines spawned before level LEVELSTART + 1 are removed.
		if(Application.loadedLevel < global.LEVELSTART + 1)
			Destroy(gameObject);

		GetComponent<NetworkView>().group=1;
		audio.PlayOneShot(mineDeploy);
		// Placement time, used as the start of the arming delay.
		mineArmTimer = Time.time;
		Invoke("SelfDestruct", 60);
	}
	public virtual void  Update (){
	}
	public virtual void  OnTriggerEnter ( Collider hit  ){
		// Example: placed at t = 10, a contact at 11.4 is ignored and one at 11.6 detonates;
		// contacts tagged the same as whoOwnsMe never set it off.
		if(mineArmTimer + mineArmRate < Time.time && whoOwnsMe != hit.tag)
		{
			Network.Destroy(gameObject);
			Network.Instantiate(explosionPrefab, transform.position, transform.rotation, 1);
		}
	}
	public virtual void  SelfDestruct (){
		Network.Destroy(gameObject);
		Network.Instantiate(explosionPrefab, transform.position, transform.rotation, 1);
	}
	public virtual void  Main (){}
}
