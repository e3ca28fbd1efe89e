using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Spinnerkiller : MonoBehaviour
{

	Transform LookAtTarget;
	Transform lastTarget;
	Transform lastTarget2;
	Vector3 spawnPos;
	public float turnSpeed;
	public float rateOfFire;
	float rateOfFireTimer;
	bool damaged;
	public float speed;
	public Transform explosion;
	public AudioClip impactsound;
	/// <summary>
	/// States: 0 idle, 1 selecting node, 2 navigating, 3 stalking the player, 4 destroyed.
	/// </summary>
	int AIState;
	string primaryTarget;
	bool IAmDestroyed;
	// layers which the AI will hit when checking if a player has been spotted
	public LayerMask myLayerMask1;
	// layers that will be hit when checking to see if there is a clear path between nodes during navigation
	public LayerMask myLayerMask2;
	float idleTimeout;
	float idleTimeoutTimer;

	public Spinnerkiller()
	{
		// how fast to turn to face the target in degrees per second
		this.turnSpeed = 10.0f;

		// how many seconds between attacks
		this.rateOfFire = 2.0f;

		// how fast the AI Enemy will move in meters per second
		this.speed = 3.0f;

		// AI Idle timeout in seconds
		this.idleTimeout = 5.0f;
	}
   
	public void  Awake()
	{
		// if this is not single player then just delete it
		if(!global.SINGLEPLAYER)
		{
			Destroy (gameObject);
		}
		else
		{
			// set the height of the object
			float objectHeight = 1.7f;
		
			Vector3 position = transform.position;
			position.y = objectHeight;
			transform.position = position;

			IAmDestroyed = false;
		
			// Recorded height-adjusted, after the y reset above.
			spawnPos = transform.position;

			rateOfFireTimer = Time.time;
			damaged = false;
		
			// don't do anything
			LookAtTarget = gameObject.transform;
			lastTarget = gameObject.transform;
		
			// set the state to SelectingTarget
			AIState = 1;
		
			// increment global enemy integer
			global.NUMBEROFENEMIES += 1;
		
			// select the primary target
			StartCoroutine(SelectPrimaryTarget());
		
			idleTimeoutTimer = Time.time;
		}
	}

	public void Update()
	{
		// only start moving if the player has been spawned
		if(global.PLAYERSPAWNED && !global.GAMEOVERMAN )
		{
			switch ( AIState )
			{

				case 0: // idle
					// Idle waits idleTimeout seconds then rerolls the primary target, which
					// returns to state 1.
					if(idleTimeout + idleTimeoutTimer >= Time.time)
					{
						// do nothing for a while because there are no ai nodes available that
						// are clear between the enemy position and the target tagged object
					}
					else
					{
						idleTimeoutTimer = Time.time;
						StartCoroutine(SelectPrimaryTarget());
					}
					break;

 				case 1: // SelectingTarget Node
					
					// check key and send towards target
					switch (global.KEY)
					{
					
						case 0:
							FindNearestNode("exit0");
							break;
						case 1:
							FindNearestNode("exit1");
							break;
						case 2:
							FindNearestNode("exit2");
							break;
						case 3:
							FindNearestNode("exit3");
							break;
						case 4:
							// send towards target
							FindNearestNode(primaryTarget);
							break;
					
					}

					
					break;
 				
 				case 2: // navigate
 					
 					if(LookAtTarget != null)
 					{
	
						Vector3 target = LookAtTarget.position;
						// Height is pinned to the same 1.7 used at spawn so the hunter turns only
						// around the vertical axis.
						target.y = 1.7f;
	
						Quaternion lookRotation = Quaternion.LookRotation(target - transform.position);
						transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);

						// move towards the target
						transform.Translate( Vector3.forward * (Time.deltaTime * speed) );
					
						// check to see if ai is to close to target 
						float distanceToTarget = Vector3.Distance(transform.position, LookAtTarget.transform.position);
					
						// Within 1.5 units the node counts as reached; the two last targets are
						// remembered so the next search skips them and the hunter does not shuttle
						// between two nodes.
						if(distanceToTarget < 1.5f)
						{
							if(LookAtTarget != gameObject.transform)
							{
								// choose next target
								lastTarget2 = lastTarget;
								lastTarget = LookAtTarget;
								AIState = 1;
							}
						}
					}
					else
					{
						AIState = 0;
						idleTimeoutTimer = Time.time;
					}
 				 
 				 	break;
 				 	
 				 	
 				case 3: // stalking player

					if(GameObject.FindWithTag(global.WHOAMI) != null)
					{
						RaycastHit hit;
				
						// Only layers in myLayerMask1 can block the view of the player.
						if(Physics.Linecast(transform.position + new Vector3(0.0f, 0.0f, 0.0f), GameObject.FindWithTag(global.WHOAMI).transform.position, out hit, myLayerMask1) )
						{
							// A shield on the player also counts as losing the target.
							if(hit.collider.tag == global.WHOAMI && !global.SHIELD)
							{
								// rotato
								Vector3 target = LookAtTarget.position;
								target.y = 1.7f;
							
								Quaternion lookRotation = Quaternion.LookRotation(target - transform.position);
								transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
						
								// move towards target (player) if not almost on top of target
								if(hit.distance > 0.2f)
								{
									// Stalking moves at double the navigation speed.
									transform.Translate( Vector3.forward * (Time.deltaTime * speed * 2) );
								}
							}
							else
							{
								// target lost - select a new target
								AIState = 1; // select Primary Target

								// 10% chance of killeranimal hunting player
								int rnd = UnityEngine.Random.Range(0, 10);
			
								// Range(0, 10) gives 0 to 9, so one value in ten makes the player
								// the next hunt target.
								if(rnd == 5)
								{
									primaryTarget = global.WHOAMI;
								}
							}
						}
						else
						{
							AIState = 1;
						}
					}
					else
					{
						AIState = 1;
					}
 				
					break;
			}
			
		}
	}

	public void  LateUpdate()
	{
		// fix the cryogenic forcefield force push bug and other things
		rigidbody.velocity = new Vector3();
		// Velocities are cleared every frame so collisions cannot push or spin the hunter;
		// movement comes only from Translate.
		rigidbody.angularVelocity = new Vector3();

		// if player is within line of sight - intercept and kill the player!
		if(global.PLAYERSPAWNED && AIState < 3)
		{
			CheckforPlayerLineOfSight();
		}
	}

	public void FindNearestNode(string targetString)
	{
		if(targetString != null && GameObject.FindWithTag(targetString) != null)
		{
			// if the target is found then go back to moving around node mode
			AIState = 0;
			idleTimeoutTimer = Time.time;
				
			Transform nearNode = null;
			Transform fallbackNode = null;
		
			// distance to target
			float distance = 120.0f;
		
			// search for node nearest to target
			foreach (Transform waypointTransform in global.AINODES)
			{															
				RaycastHit hit;
		
				// A node counts only if the first collider on the line is the node itself, meaning
				// a clear path on myLayerMask2.
				Physics.Linecast(transform.position + new Vector3(0.0f, 0.0f, 0.0f), waypointTransform.position, out hit , myLayerMask2);
			
				if(hit.transform != null && hit.transform != lastTarget && hit.transform != lastTarget2)
				{
					if(hit.transform.position == waypointTransform.position)
					{
				
						float dist = Vector3.Distance(hit.transform.position, GameObject.FindWithTag(targetString).transform.position);
				
						// Picks the visible node closest to the target within 120 units; a farther
						// visible node is kept as a fallback.
						if(dist < distance)
						{
							// set the current near node to this transform
							nearNode = hit.transform;
					
							// update the distance
							distance = dist;
						}
						else
						{
							fallbackNode = hit.transform;
						
						}
					
					}
				}
			}
		
		
			if(nearNode != null)
			{
				LookAtTarget = nearNode;
			}
			else
			if(fallbackNode != null)
			{
				LookAtTarget = fallbackNode;
			}
			else
			{
				// if there is not a valid node then target back to the last node
				Transform currentTarget = LookAtTarget;
				LookAtTarget = lastTarget;
				lastTarget = currentTarget;
				lastTarget2 = currentTarget;
			}
		
			// With no node and no last node to go back to, it idles and searches again.
			if(LookAtTarget != gameObject.transform) AIState = 2;
		}
		else
		{
			// A missing key just leaves the state unchanged, so selection retries next frame;
			// other missing targets idle and log.
			if(targetString != "orbKey")
			{
				AIState = 0;
				idleTimeoutTimer = Time.time;
				print ("Spinner Killer - Primary Target Not Found (" + targetString + ")" );
			}
		}
	}

	public void  Shoot()
	{
	}
	
	public void OnCollisionEnter(Collision hit)
	{
		// 'SPINNER KILLER'		
		audio.PlayOneShot(impactsound);
		
		// if hit by player sounds
		if (hit.gameObject.tag == "standardRound" && IAmDestroyed == false ||
			hit.gameObject.tag == "standardround2" && IAmDestroyed == false ||
			hit.gameObject.tag == "bouncerRound" && IAmDestroyed == false )
		{
			IAmDestroyed = true;
			Destroyed();
		}
	}
	
	public void OnTriggerEnter(Collider hit)
	{
		// get a copy of this players player id
		var minePrefabID = "minePrefab" + global.PLAYERID;
		
		
		
		if(hit.tag == minePrefabID && IAmDestroyed == false)
		{
			// destroy the prefab that hit the bad guy
			Destroy(hit.gameObject);
			
			// make it dead
			IAmDestroyed = true;
			Destroyed();
		}
	}

	
	
	
	public void Destroyed()
	{
	
		
		// Destroy is deferred to the end of the frame, so transform is still readable below for
		// the bonus position.
		Transform spawnedFX = (Transform) Instantiate(explosion, gameObject.transform.position, Quaternion.identity);

		// set it's status to Dead
		AIState = 4;

		// destroy this object
		Destroy ( gameObject );

		// increment kill counter
		global.KILLCOUNT += 1;
		
		// mark the spot where the target was shot down
		global.BONUSSPAWNPOS = transform.position;

	}
	
	public void CheckforPlayerLineOfSight()
	{
		// This function determines if the AI has Line of Sight on the player, 
		// and if so switches into stalking mode

		if (GameObject.FindWithTag(global.WHOAMI) != null)
		{

			RaycastHit hit;
	
  			Vector3 playerPosition = GameObject.FindWithTag(global.WHOAMI).transform.position;
	
			if(Physics.Linecast(transform.position + new Vector3(0.0f, 0.0f, 0.0f), playerPosition, out hit , myLayerMask1) )
			{
				if(hit.collider.tag == global.WHOAMI)
				{
					// go into player stalking and kill mode
					AIState = 3;
	
					LookAtTarget = GameObject.FindWithTag(global.WHOAMI).transform;
				}
			}
		}
	}
	
	 
   
	public IEnumerator  SelectPrimaryTarget()
	{
		// select one of the most popular targets to hunt
		int rnd = UnityEngine.Random.Range(0, 11);
		
		// 1/11 = 9.09090909 % = Player
		// 9/11 = 81.8181818 % = Key
		// 1/11 = 9.09090909 % = keep the current target

		switch (rnd)
		{
		
			case 0: // target spawned player
		
				// 9.09090909 % = Player
				yield return new WaitForSeconds (1);
				primaryTarget = global.WHOAMI;
				AIState = 1;
				break;

		
			case 1: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 2: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;

			case 3: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 4: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 5: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 6: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 7: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 8: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		
			case 9: // target the key
		
				// 81.8181818 %
				primaryTarget = "orbKey";
				AIState = 1;
				break;
		}
	}
    public void Main(){}
}
