/*
 * Single-player hazard that shuttles along its forward axis and reverses when a raycast finds a
 * wall ahead. Collisions go out by RPC so the player whose tag was hit is flagged killed unless
 * shielded. A mine trigger makes it explode.
 */
using UnityEngine;
using System;

[Serializable]
public class Block : MonoBehaviour
{

	float speed;
	public AudioClip impact;
	bool moveForward;
	float bounceDelay;
	float bounceDelayTimer;
	public Transform explosion;
	
	public Block()
	{
		this.moveForward = true;
		this.bounceDelay = 0.1f;
	}
	
	public void  Awake()
	{
		if( Application.loadedLevel < global.LEVELSTART + 1 || !global.SINGLEPLAYER)
		{
			// disable this script
			Destroy(gameObject);
		}

		// Integer division: level 9 gives 10 + 9/4 = 12 units per second.
		speed = 10 + Application.loadedLevel / 4;

		// setup bounce delay timer
		bounceDelayTimer = Time.time;
	}
	
	public void  Update()
	{
		if(!global.GAMEOVERMAN)
		{
			CheckForWallHit();
		
			if(moveForward)
			{
				transform.Translate( Vector3.forward * (Time.deltaTime * speed) );
			}
			else
			{
				transform.Translate( -Vector3.forward * (Time.deltaTime * speed) );
			}
		}
	}

	public void OnCollisionEnter(Collision hit)
	{
		// Every peer compares the hit tag against its own player in IHitYou.
		networkView.RPC("IHitYou", RPCMode.All, hit.gameObject.tag);
	}
	
	public void OnTriggerEnter(Collider hit)
	{
		string hitTag = hit.gameObject.tag;
		
		if(hitTag == "minePrefab0")
		{
			Destroy ( hit.gameObject );
			ExplodeMe();
		}
	}
	
	public void  CheckForWallHit()
	{
		Vector3 fwd1;
	
		if(moveForward){fwd1 = transform.TransformDirection(Vector3.forward);}
		else{fwd1 = transform.TransformDirection(-Vector3.forward);}
		
		RaycastHit hit;

		Ray ray1 = new Ray (transform.position, fwd1);
		
		if(Physics.Raycast(ray1, out hit, 4.0f) && hit.collider.tag == "wall")
		{
			audio.PlayOneShot(impact);
			
			if(moveForward)
			{
				// Reversal waits until bounceDelay (0.1 s) has passed since the last flip.
				if(!(bounceDelayTimer + bounceDelay >= Time.time))
				{
					moveForward = false;
					bounceDelayTimer = Time.time;
				}
			}
			
			// This runs after the flip above in the same frame, but the timer was just reset, so
			// the delay stops it flipping straight back.
			if(!moveForward)
			{
				if(!(bounceDelayTimer + bounceDelay >= Time.time))
				{
					moveForward = true;
					bounceDelayTimer = Time.time;
				}
			}
		}
	}

	public void LateUpdate()
	{
		// Zeroing rigidbody motion each frame stops physics pushes from moving the block, so only
		// Translate moves it.
		rigidbody.velocity = new Vector3();
		rigidbody.angularVelocity = new Vector3();
	}

	[RPC]
	public void IHitYou(string tank)
	{
		if(tank == global.WHOAMI)
		{
			if(!global.SHIELD)
			{
				global.KILLED = true;
			}
		}
	}

	[RPC]
	public void ExplodeMe ()
	{
		Instantiate(explosion, transform.position, transform.rotation);
	
		// destroy this object
		Destroy ( gameObject );
	}
    public void Main(){}
}
