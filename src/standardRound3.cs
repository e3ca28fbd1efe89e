/*
 * A lobbed physics shell that gets one upward and forward force at Start and plays a bounce sound
 * on each contact. It explodes when the owner sees it hit a tank or a "badGuy" or "spinnerKiller"
 * object, or after 3 seconds on each peer.
 */
using System;
using UnityEngine;

[Serializable]
public class standardRound3 : MonoBehaviour
{
	public Transform explosion;
	float lifeTime = 3;
		public AudioClip muzzlesound;
		public bool iAmDestroyed;
		public AudioClip[] groundHit;
		public float curSpeed;
	public virtual void  Awake (){

		GetComponent<NetworkView>().group=1;
		audio.PlayOneShot(muzzlesound ); 
		// Each peer schedules its own ExplodeMe, so the timeout needs no RPC.
		Invoke ("ExplodeMe", lifeTime);
	}
	public virtual void  Start (){
		// curSpeed is read here, after Awake, so a value set right after instantiation is used;
		// for example, curSpeed 2 gives 750 + 150 = 900 forward alongside 750 up.
		rigidbody.AddRelativeForce(new Vector3 (0,750,750 + (75*curSpeed)));
	}
	public virtual void  OnCollisionEnter ( Collision hit  ){

		// Integer Random.Range excludes its upper bound, so indexes 0–2 are drawn and groundHit
		// needs at least three clips.
		audio.PlayOneShot( groundHit[UnityEngine.Random.Range(0,3) ] ); 
		if (networkView.isMine && !iAmDestroyed )
		{	
			switch(hit.gameObject.tag)
			{
			case "tank0":
			case "tank1":
			case "tank2":
			case "tank3":
			case "badGuy":
			case "spinnerKiller":
				networkView.RPC("IHitYou",RPCMode.All,hit.gameObject.tag); 
				networkView.RPC ("ExplodeMe", RPCMode.All); 
				iAmDestroyed=true;
				break;
			// Other tags leave the shell bouncing until a hit or the timer.
			default:

				break;
			}
		}
	}
	[RPC]
	public virtual void  IHitYou ( string tank  ){
	if(tank == global.WHOAMI && !global.SHIELD && global.DEAD==0)
			global.KILLED = true;
	}
	[RPC]
	public virtual void  ExplodeMe (){
		Instantiate(explosion, transform.position, transform.rotation);
		transform.DetachChildren ();
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
