/*
 * A straight networked bullet whose owner moves it and decides hits. Outcomes reach every peer as
 * RPCs, where each peer checks whether its own tank was hit and explodes its own copy.
 */
using System;
using UnityEngine;

[Serializable]
public class standardRound : MonoBehaviour
{
	public Transform explosion2;
	public float lifeTime = 10;
	public float bullet_speed = 25;
	public AudioClip muzzlesound;
	/// <summary>
	/// Set once the owner has sent its RPCs, so further collisions before the destroy takes effect
	/// send nothing more.
	/// </summary>
	bool iAmDestroyed;
	public virtual void  Awake (){
		if(Application.loadedLevel < global.LEVELSTART + 1)
		Destroy(gameObject);
		GetComponent<NetworkView>().group=1;
		audio.PlayOneShot(muzzlesound );
		// Removes the bullet after lifeTime seconds even without a hit.
		Destroy (gameObject, lifeTime);
		if(!networkView.isMine)
			enabled=false;

	}
	
	public virtual void  Update (){
		// At 25 units/s the bullet covers 250 units in its 10 s life.
		if(networkView.isMine)
			transform.Translate(Vector3.forward * Time.deltaTime * bullet_speed );	
	}
	
	public virtual void  OnCollisionEnter ( Collision hit  ){
		if (networkView.isMine && !iAmDestroyed )
		{	
			switch(hit.gameObject.tag)
			{
			case "tank0":
			case "tank1":
			case "tank2":
			case "tank3":
				// The tank tag is forwarded so each peer can test it against its own identity;
				// IHitYou is sent before ExplodeMe.
				networkView.RPC("IHitYou",RPCMode.All,hit.gameObject.tag); 
				networkView.RPC ("ExplodeMe", RPCMode.All); 
				iAmDestroyed=true;
				break;
			default:
				networkView.RPC ("ExplodeMe", RPCMode.All); 
				iAmDestroyed=true;
				break;
			}
		}
	}
	[RPC]
	public virtual void  IHitYou ( string tank  ){
	// Runs on every peer; only the peer whose WHOAMI equals the tag, with no shield and DEAD at 0,
	// flags itself KILLED.
	if(tank == global.WHOAMI && !global.SHIELD && global.DEAD==0)
			global.KILLED = true;
	}
	[RPC]
	public virtual void  ExplodeMe (){
		Instantiate(explosion2, transform.position, transform.rotation);
		// Children are detached so they outlive the bullet.
		transform.DetachChildren ();
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
