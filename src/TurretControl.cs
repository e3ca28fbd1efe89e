using UnityEngine;
using System;

[Serializable]
public class TurretControl : MonoBehaviour
{

	Vector3 LookAtTarget;
	
	// layers which the AI will hit when checking if a player has been spotted
	public LayerMask myLayerMask1;
	public float turnSpeed;
	public Transform bullitPrefab;
	public float rateOfFire;
	float rateOfFireTimer;
	public bool damaged;
	public AudioClip powersound;
	bool powerSoundPlayed;
	float focusTarget;
	float focusTargetTimer;
	public AudioClip powersoundreverse;
	public AudioClip scanningsound;
	int scanningRotateSpeed;
	public AudioClip turretturn;
	Quaternion turretRotateLast;
	public Transform explosion;
	bool IAmDestroyed;

	public TurretControl()
	{
		this.turnSpeed = 5.0f;
		this.rateOfFire = 2.0f;
		this.focusTarget = 2.5f;
		this.scanningRotateSpeed = 20;
	}
   
	public void  Awake()
	{
		IAmDestroyed = false;
		
		// The first shot can come no earlier than rateOfFire after spawn.
		rateOfFireTimer = Time.time;
		damaged = false;
	
		// StealthBonus trooll can lock on as long as he hasn't lost visual for focus time.
		// If he has lost visual on player for focustime turn back into position.
		focusTargetTimer = Time.time;
		// Backdating by focusTarget lets scanning start on the first frame the player is out of
		// sight.
		focusTargetTimer -= focusTarget;
	}

	public void Update()
	{
		if(!global.GAMEOVERMAN )
		{
			if (GameObject.FindWithTag(global.WHOAMI) != null)
			{
				LookAtTarget = GameObject.FindWithTag(global.WHOAMI).transform.position;
				
				RaycastHit hit;
				
				if(LookAtTarget != null)
				{
					// Casting from one unit up, only myLayerMask1 layers can block the view.
					if(Physics.Linecast(transform.position + new Vector3(0.0f, 1.0f, 0.0f), LookAtTarget, out hit , myLayerMask1))
					{
						if(hit.collider.tag == "tank0")
						{
							Quaternion lookRotation = Quaternion.LookRotation(LookAtTarget - transform.position);
							transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
			
							if (powerSoundPlayed == false)
							{
								audio.clip = powersound;
								audio.Play();
								powerSoundPlayed = true;
					
								// StealthBonus trooll can lock on as long as he hasn't lost
								// visual for focus time before starting power up sequence
								focusTargetTimer = Time.time;
							}

							// check to see if the turret is turning but it's not moving
							if(!audio.isPlaying && lookRotation != turretRotateLast)
							{
								audio.clip = turretturn;
								audio.Play();
							
							}
					
							// setup last facing
							turretRotateLast = lookRotation;
							focusTargetTimer = Time.time;
					
							RaycastHit forwardHit;

							Ray ray = new Ray (transform.position, transform.TransformDirection (Vector3.forward) * 120.0f);

							// Both the interval and a forward ray landing on the local player are
							// required to fire.
							if (Physics.Raycast(ray, out forwardHit, 120.0f, myLayerMask1) && !(rateOfFire + rateOfFireTimer >= Time.time))
							{
								// check to see if the object in the sights is a tank
								if(forwardHit.collider.tag == global.WHOAMI)
								{
									// reset fire control timer
									rateOfFireTimer = Time.time;
						
									// shoot a bullet
									Shoot();
								}
							}
						}
						else
						{
							// StealthBonus trooll can lock on as long as he hasn't lost visual 
							// for focus time.
							// If he has lost visual on player for focustime turn back into position.
							if(!(focusTarget + focusTargetTimer >= Time.time))
							{
								// turn off power sound
								if(powerSoundPlayed == true)
								{
									if(!(focusTarget + focusTargetTimer >= Time.time))
									{
										audio.clip = powersoundreverse;
										audio.Play();
										powerSoundPlayed = false;
									}
								}
								else
								{
									if(!audio.isPlaying)
									{
										audio.clip = scanningsound;
										audio.Play();
										
									}
								}

								if(global.PLATFORM > 1)
								{
									// Integer division: zero below level 40; at level 80 the next
									// shot is allowed two seconds sooner.
									int delta = global.CURRENTLEVEL / 40;
									
									rateOfFireTimer = Time.time - delta;
								}

								// player lost - back to scanning
								transform.Rotate(new Vector3(0, Time.deltaTime * scanningRotateSpeed, 0));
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
		Transform spawnedBullit = (Transform) Instantiate(bullitPrefab, transform.Find("spawnPoint").transform.position,
		transform.rotation );

		// During training the round keeps its prefab speed and only one is fired.
		if(!training.TRAININGINPROGRESS)
		{	standardRound round = (standardRound) spawnedBullit.GetComponent(typeof(standardRound));
			round.bullet_speed = 20;
		
			// if there is not a spawnpoint2 set then there is only one bullit spawnpoint
			// so don't create a second plasma bullit
			if(transform.Find("spawnPoint2") != null)
			{
				// second bullit
				Transform spawnedBullit2 = (Transform) Instantiate(bullitPrefab, transform.Find("spawnPoint2").transform.position, 
				transform.rotation );
				
				standardRound round2 = (standardRound) spawnedBullit2.GetComponent(typeof(standardRound));
				round2.bullet_speed = 20;
			}
		}
	}
	
	
	
	
	public void OnCollisionEnter(Collision hit)
	{

		// if hit by player sounds
		if (hit.gameObject.tag == "standardRound" && IAmDestroyed == false ||
			hit.gameObject.tag == "standardround2" && IAmDestroyed == false ||
			hit.gameObject.tag == "bouncerRound" && IAmDestroyed == false )
		{
			IAmDestroyed = true;
			
			Transform spawnedFX = (Transform) Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
	
			
			// destroy this object
			Destroy ( gameObject );
	
			// increment kill counter
			global.KILLCOUNT += 1;

			// mark the spot where the target was shot down
			global.BONUSSPAWNPOS = transform.position;
			
			// report the destroyed turret to the training
			training.TURRETDESTROYED = true;
		}
	}
	
	
    public void Main(){}
}
