/*
 * A bouncing shot that plays its launch sounds, gets one forward physics push and ricochets off
 * anything tagged "wall". It explodes on any other contact or when its lifetime runs out.
 */
using System;
using UnityEngine;

[Serializable]
public class bouncer : MonoBehaviour
{
	public Transform explosion;
	float lifeTime = 5;
	public AudioClip wallBounce;
	public AudioClip bounceLaunch;
	public AudioClip muzzlesound;
	public Vector3 velocity = new Vector3(0,0,10);
	
	public virtual void  Awake (){
		audio.PlayOneShot(muzzlesound ); //play the cannon shot
		// DestroyMe is scheduled lifeTime (5 s) after spawning, which ends the shot even if it
		// only ever touches walls.
		Invoke("DestroyMe", lifeTime);
		
	}
	public virtual void  Start (){
		rigidbody.AddRelativeForce (Vector3.forward*300);
		audio.PlayOneShot(bounceLaunch );
	}
	
	
	public virtual void  OnCollisionEnter ( Collision hit  ){

		// The bounce sound plays on every contact, including the one that destroys the shot.
		audio.PlayOneShot( wallBounce );
			
		switch(hit.gameObject.tag)
		{
		case "wall":
			break;
		default:
			DestroyMe();
			break;
		}
	}
	
	public virtual void  DestroyMe (){
		Instantiate(explosion, transform.position, transform.rotation);
		// Children are detached so they stay in the scene when the shot is destroyed.
		transform.DetachChildren ();
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
