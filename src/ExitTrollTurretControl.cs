using UnityEngine;
using System;

[Serializable]
public class ExitTrollTurretControl : MonoBehaviour
{

	float spottedDelay;
	float spottedDelayTimer;
	public AudioClip[] spotted;
	Vector3 LookAtTarget;
	float turnSpeed;
	Transform bullitPrefab;
	public Transform[] bullitType;
	float rateOfFire;
	float rateOfFireTimer;
	public bool damaged;
	float focusTarget;
	float focusTargetTimer;
	int scanningRotateSpeed;
	Quaternion turretRotateLast;

	public ExitTrollTurretControl()
	{
		this.spottedDelay = 5.0f;
		this.focusTarget = 2.5f;
		this.scanningRotateSpeed = 20;
	}
   
	public void  Awake()
	{
		if (global.SINGLEPLAYER)
		{
			// One projectile type is picked per troll and kept for its whole life.
			bullitPrefab = bullitType[UnityEngine.Random.Range(0, bullitType.Length)];
	
			float level = Application.loadedLevel;
	
			// Fire interval shrinks with level: level 20 gives 2 - 0.5 = 1.5 seconds; past level
			// 80 it reaches zero or below and fire is limited only by frames.
			rateOfFire = 2 - level / 40;
			// Level 12 turns at 3 + 2 = 5.
			turnSpeed = 3 + level / 6;
			spottedDelayTimer = Time.time;
			damaged = false;
			
			
			// StealthBonus 'Troll is not spotted as long as player is 
			//               closer than balance level then loses 
			//               stealth bonus if player exits doorway
			focusTargetTimer = Time.time;
			// Starting the timer focusTarget seconds in the past lets the return-to-rest branch
			// act from the first frame.
			focusTargetTimer -= focusTarget;
			
		}
		else
		{
			// this is a client so disable this script
			enabled = false;
		}
	}

	public void Update()
	{
		if(!global.GAMEOVERMAN)
		{
			if (GameObject.FindWithTag(global.WHOAMI) != null)
			{
				LookAtTarget = GameObject.FindWithTag(global.WHOAMI).transform.position;
			
				if(LookAtTarget != null && !damaged)
				{
					RaycastHit hit;

					// The sight line starts one unit up so the troll's own base does not block it.
					if(Physics.Linecast (transform.position + new Vector3(0.0f, 1.0f, 0.0f), LookAtTarget, out hit ))
					{
						if(hit.collider.tag == "tank0")
						{
							Quaternion lookRotation = Quaternion.LookRotation(LookAtTarget - transform.position);
							transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
		
							if (!(spottedDelay + spottedDelayTimer >= Time.time))
							{
									spottedDelayTimer = Time.time;
			
									audio.PlayOneShot(spotted[UnityEngine.Random.Range(0, spotted.Length)]);
							}
					
							// setup last facing
							turretRotateLast = lookRotation;
							focusTargetTimer = Time.time;
					
							RaycastHit forwardHit;

							Ray ray = new Ray (transform.position, transform.TransformDirection(Vector3.forward) * 120.0f);

							// The shot needs both the firing interval to have passed and the
							// troll's forward ray to hit the local player's tag, so it fires only
							// once actually turned onto the player.
							if (Physics.Raycast(ray, out forwardHit, 120.0f) && !(rateOfFire + rateOfFireTimer >= Time.time))
							{
								// check to see if the object in the sights is a tank
								if(forwardHit.collider.tag == global.WHOAMI)
								{
									// shoot a bullet
									Shoot();
		
									// reset fire control timer
									rateOfFireTimer = Time.time;
								}
							}
						}
						else
						{
							// StealthBonus trooll can lock on as long as he hasn't lost visual for focus time.
							// If he has lost visual on player for focustime turn back into position.
							if(!(focusTarget + focusTargetTimer >= Time.time))
							{
								if(global.PLATFORM > 1)
								{
									// Integer division: delta is 0 below level 40, so the head
									// start only applies from level 40 on.
									int delta = global.CURRENTLEVEL / 40;
									
									rateOfFireTimer = Time.time - delta;
								}
	
								// re-align with the parent's rotation
								transform.rotation = Quaternion.Slerp(transform.rotation, transform.parent.rotation , Time.deltaTime * turnSpeed);
							}
						}
					}
				}
			}
		}
	}

	public void  Shoot()
	{
		// fire first bullit
		Transform spawnedBullit = (Transform) Instantiate(bullitPrefab, transform.Find("spawnPoint").transform.position, transform.rotation );
		standardRoundEnemyPlasma round = (standardRoundEnemyPlasma) spawnedBullit.GetComponent(typeof(standardRoundEnemyPlasma));
		// Level 30 shots travel at 20 + 10 = 30.
		round.bullet_speed = 20 + Application.loadedLevel / 3 ;
				
		// if there is not a spawnpoint2 set then there is only one bullit spawnpoint
		// so don't create a second plasma bullit
		if(transform.Find("spawnPoint2") != null)
		{
			// second bullit
			Transform spawnedBullit2 = (Transform) Instantiate(bullitPrefab, transform.Find("spawnPoint2").transform.position, transform.rotation );
			standardRoundEnemyPlasma round2 = (standardRoundEnemyPlasma) spawnedBullit2.GetComponent(typeof(standardRoundEnemyPlasma));
			round2.bullet_speed = 20 + Application.loadedLevel / 3 ;
		}
	}
    public void Main(){}
}
