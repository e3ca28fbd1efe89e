/*
 * A short-lived bullet that every peer's copy moves forward at 75 units/s with a slight rise of 1
 * unit/s. Only the owner checks collisions and broadcasts the hit and explosion RPCs.
 */
using System;
using UnityEngine;

[Serializable]
public class standardRound2 : MonoBehaviour
{
	public Transform explosion;
	public float lifeTime = 2;
	public AudioClip muzzlesound;
		/// <summary>
		/// Set after the owner sends its RPCs, so later contacts before removal send none.
		/// </summary>
		public bool iAmDestroyed;

	public virtual void  Awake (){
		if(Application.loadedLevel < global.LEVELSTART + 1)
		Destroy(gameObject);
		GetComponent<NetworkView>().group=1;
		audio.PlayOneShot(muzzlesound ); 
		// Removed after 2 s, so an unhit round travels about 150 units.
		Destroy (gameObject, lifeTime);
	}
	public virtual void  Update (){
			// No ownership check here, so each copy advances by its own frame time.
			transform.Translate(Vector3.forward * Time.deltaTime * 75);		
			transform.Translate(Vector3.up * Time.deltaTime * 1);		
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
				// Tank tags go to every peer for the identity check, then all copies explode.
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
		// Only the matching, unshielded, living peer sets KILLED.
		if(tank == global.WHOAMI && !global.SHIELD && global.DEAD==0)
			global.KILLED = true;
	}
	[RPC]
	public virtual void  ExplodeMe (){
		Instantiate(explosion, transform.position, transform.rotation);
		// Children are not detached, so they are removed along with the bullet.
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
