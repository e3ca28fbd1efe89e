/*
 * An enemy plasma shot that moves forward at bullet_speed and sinks at 0.25 units/s on every peer
 * and lives 5 seconds. Its owner alone turns any collision into hit and explosion RPCs.
 */
using System;
using UnityEngine;

[Serializable]
public class standardRoundEnemyPlasma : MonoBehaviour
{
	public Transform explosion;
	float lifeTime = 5;
	public AudioClip muzzlesound;
	/// <summary>
	/// Set after the owner sends its RPCs, so further contacts send none.
	/// </summary>
	bool iAmDestroyed;
	public float bullet_speed = 25;
	public virtual void  Awake (){
		// Shots spawned before level LEVELSTART + 1 are removed.
		if(Application.loadedLevel < global.LEVELSTART + 1)
		Destroy(gameObject);
		GetComponent<NetworkView>().group=1;
		audio.PlayOneShot(muzzlesound ); 
		Destroy (gameObject, lifeTime);

	}
	public virtual void  Update (){
		// Example: at 25 units/s over its 5 s life it covers 125 units forward and drops 1.25.
		transform.Translate(Vector3.forward * Time.deltaTime * bullet_speed);		
		transform.Translate(-Vector3.up * Time.deltaTime * 0.25f);		
	}
	public virtual void  OnCollisionEnter ( Collision hit  ){
		if (networkView.isMine && !iAmDestroyed  )
		{	
			switch(hit.gameObject.tag)
			{
			case "tank0":
			case "tank1":
			case "tank2":
			case "tank3":
				// Tank tags are broadcast so each peer can test them against its own identity.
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
	// Only the peer whose WHOAMI matches, unshielded and with DEAD at 0, becomes KILLED.
	if(tank == global.WHOAMI && !global.SHIELD && global.DEAD==0)
			global.KILLED = true;
	}
	[RPC]
	public virtual void  ExplodeMe (){
		Instantiate(explosion, transform.position, transform.rotation);
		// Children are removed with the shot.
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
