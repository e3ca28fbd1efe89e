/*
 * Drives one enemy tank as a state machine run from Update. State 0 spins in place until an idle
 * timeout, state 1 picks a waypoint, state 2 drives to it, and state 3 chases and fires at the
 * player. LateUpdate clears physics velocity every frame and, while the state is below 3, tests
 * line of sight to the player; that test is what moves the tank into state 3. FindNearestNode
 * scans the shared AI node list for nodes visible from all four aim points and heads for the one
 * nearest the current target. SelectPrimaryTarget rolls that target, and hits from rounds or mines
 * end in Destroyed, which updates the global kill data.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class badTank1 : MonoBehaviour {

	/// <summary>
	/// The point the tank steers toward: a waypoint in state 2, the player in state 3.
	/// </summary>
	Transform LookAtTarget;
	/// <summary>
	/// lastTarget is the waypoint most recently reached, and FindNearestNode skips it; lastTarget2
	/// receives the one before it.
	/// </summary>
	Transform lastTarget;
	Transform lastTarget2;

	Vector3 spawnPos;

	public float turnSpeed = 3;
	public float rateOfFire = 2;
	/// <summary>
	/// Time of the last shot; another is allowed once rateOfFire seconds have passed since then.
	/// </summary>
	float rateOfFireTimer;
	
	bool damaged;

	public float speed = 3;
	 
	public Transform explosion;
	
	
	public AudioClip spotted;
	/// <summary>
	/// Minimum seconds between two plays of the spotted clip.
	/// </summary>
	private float spottedDelay = 2;
	private float spottedDelayTimer;

	/// <summary>
	/// 0 idle spin, 1 choose waypoint, 2 drive to waypoint, 3 engage player, 4 set on destruction,
	/// which no case handles, so the tank stops acting.
	/// </summary>
	int AIState;
	/// <summary>
	/// Tag that the waypoint search heads for, set by SelectPrimaryTarget; it stays null until the
	/// first roll finishes.
	/// </summary>
	string primaryTarget;

	/// <summary>
	/// Guard so bullet and mine hits run Destroyed only once.
	/// </summary>
	bool IAmDestroyed;

	public bool debugGUI = false;
	
	public bool doesGuardKey = false;
	public bool doesGuardExit = false;

	/// <summary>
	/// Round fired by this tank, picked once in Awake from bullitType.
	/// </summary>
	Transform bullitPrefab;
	public Transform[] bullitType;

	/// <summary>
	/// myLayerMask1 filters the linecasts toward the player, myLayerMask2 those toward AI nodes.
	/// </summary>
	public LayerMask myLayerMask1;
	public LayerMask myLayerMask2;
	
	float idleTimeout = 10;
	float idleTimeoutTimer;


	//////General Functions
	public void Awake(){
		IAmDestroyed = false;
		spawnPos = transform.position;
		rateOfFireTimer = Time.time;
		damaged = false;
		
		// Both start as the tank itself, which the arrival test in state 2 excludes.
		LookAtTarget = gameObject.transform;
		lastTarget = gameObject.transform;
		
		AIState = 1;

		
		bullitPrefab = bullitType[Random.Range(0, bullitType.Length)];
		
		
		// The roll runs as a coroutine, so primaryTarget can stay null for up to a second; state 1
		// only reads it when KEY is 4.
		StartCoroutine(SelectPrimaryTarget());
		
		spottedDelayTimer = Time.time;
	}
	
	public void Update () {	
		// Nothing moves until the player has spawned, and all AI halts on game over.
		if(!@global.GAMEOVERMAN && @global.PLAYERSPAWNED){
		switch(AIState){
			case 0:
			// After idleTimeout seconds (10 by default) in state 0 a new target is rolled and the
			// node search starts again.
			if(idleTimeout + idleTimeoutTimer < Time.time) {
			    StartCoroutine(SelectPrimaryTarget());
			    AIState = 1;
			}
			// Spins 10 degrees per second while idle.
			transform.Rotate(new Vector3(0, Time.deltaTime * 10, 0));
			
			break;

  			case 1:
  			// For KEY 0 to 3 the tank heads for the exit with that number; only at KEY 4 does the
  			// rolled primary target decide.
  			switch(@global.KEY){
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
				FindNearestNode(primaryTarget);
				break;
			}
  			break;
  			
  			case 2:
  			if(LookAtTarget!=null){
            
                Vector3 relativePos = LookAtTarget.position;
                // The aim height is pinned to 1.7 whatever the node's own height.
                relativePos.y= 1.7f;
				Quaternion rotation = Quaternion.LookRotation(relativePos - transform.position);
	
				// Slerp by deltaTime*turnSpeed eases the turn: each frame covers that fraction of
				// the remaining angle, e.g. 3 * 0.02 = 6 percent at 50 fps.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * turnSpeed);
				transform.Translate(Vector3.forward * Time.deltaTime*speed);
			
				float dist = Vector3.Distance(transform.position, LookAtTarget.transform.position);
				
				
  				// Arrival within 1.5 units shifts the history and returns to state 1 for the next
  				// node; the self check keeps the starting self target from counting.
  				if(dist<1.5f && LookAtTarget != gameObject.transform){
  				lastTarget2 = lastTarget;
  				lastTarget = LookAtTarget;
			 	AIState = 1;
  				}
  		}else{
  			// No node was chosen, so the tank idles and retries after idleTimeout.
  			AIState = 0;
  			idleTimeoutTimer = Time.time;
  		}
  		break;
  		
  		case 3://has LOS to player
			if(GameObject.FindWithTag(@global.WHOAMI)){
			//line of site check!  
			Transform aimPoint = transform.Find("aimPoint1");
				RaycastHit hit1;
				RaycastHit hit2;
				RaycastHit hit3;
				RaycastHit hit4;


				Vector3 lookAtPosition = GameObject.FindWithTag(@global.WHOAMI).transform.position;
				

			// All four aim points must reach the player; one blocked line drops back to state 1,
			// where LateUpdate can spot the player again.
			if(Physics.Linecast (aimPoint.transform.position, lookAtPosition, out hit1, myLayerMask1)&&
			Physics.Linecast(transform.Find("aimPoint2").transform.position, lookAtPosition, out hit2, myLayerMask1) &&
			Physics.Linecast(transform.Find("aimPoint3").transform.position, lookAtPosition, out hit3, myLayerMask1) &&
			Physics.Linecast(transform.Find("aimPoint4").transform.position, lookAtPosition, out hit4, myLayerMask1)){
			
			if((hit1.collider.tag == @global.WHOAMI) && (hit2.collider.tag == @global.WHOAMI) && (hit3.collider.tag == @global.WHOAMI) && (hit4.collider.tag == @global.WHOAMI)){
			
				Vector3 relativePos1 = LookAtTarget.position;
                relativePos1.y= 1.7f;
				Quaternion rotation1 = Quaternion.LookRotation(relativePos1 - transform.position);
	
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation1, Time.deltaTime * turnSpeed);
				
				// Closes in at half speed but halts once within 4 units.
				if(hit1.distance > 4){
				transform.Translate(Vector3.forward * Time.deltaTime*(speed/2));	
					}
				
				RaycastHit hit_4;	
				
				// Fires only when a 120-unit ray straight ahead strikes the player, so the turn
				// has to be nearly finished first.
				if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward) * 120, out hit_4, 120, myLayerMask1)){
				
					if(rateOfFireTimer + rateOfFire < Time.time){
	
						if(hit_4.collider.tag == @global.WHOAMI){
		 					StartCoroutine(Shoot());
		 					rateOfFireTimer = Time.time;
		 					}
		 					}
		 					}
		 					
		 			
				}else{
				AIState = 1;
  				}
  			}else{
  			AIState = 1;
  			}
  			}else{
  			AIState = 1;
  			}
			break;
  		}
  		
		}
  	}

	
	public void LateUpdate() {
                // Velocity is cleared every frame so collisions never push or spin the tank;
                // movement comes only from Translate and Rotate.
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
                // States 0 to 2 look for the player; state 3 does its own checks and state 4 never
                // resumes.
                if(@global.PLAYERSPAWNED && AIState < 3){
                	CheckforPlayerLineOfSight();
                	}
            }
            
            
	//FUNCTIONS
	public void FindNearestNode(string targetString){
			// When no target is rolled yet or its tag is not in the scene the state stays at 1 and
			// the search repeats every frame.
			if(targetString != null && GameObject.FindWithTag(targetString))
			
			{
  			AIState = 0;
  			idleTimeoutTimer = Time.time;
  			
  			rigidbody.velocity = Vector3.zero;
    			rigidbody.angularVelocity = Vector3.zero;
	  		
	  		Transform nearestNode = null;
	  		Transform fartherNode = null;
	  		
	  		Transform previousNearest = null;
	  		// Only nodes closer than 120 units to the target can become nearestNode, and each
	  		// better one lowers this bound.
	  		float sightRange = 120;
	  		
			foreach (Transform node in @global.AINODES) {
			
				RaycastHit hit1;
				RaycastHit hit2;
				RaycastHit hit3;
				RaycastHit hit4;
			
				Transform aimPoint = transform.Find("aimPoint1");
  				Vector3 losFrom = aimPoint.transform.position;
  				// A node counts as visible only when all four linecasts stop on an object at the
  				// node's own position, with nothing on myLayerMask2 in between.
  				Physics.Linecast (losFrom, node.position, out hit1, myLayerMask2);
  				Physics.Linecast(transform.Find("aimPoint2").transform.position, node.position, out hit2, myLayerMask2);
  				Physics.Linecast(transform.Find("aimPoint3").transform.position, node.position, out hit3, myLayerMask2);
  				Physics.Linecast(transform.Find("aimPoint4").transform.position, node.position, out hit4, myLayerMask2);
  		
	 			if(node != lastTarget && hit1.transform && hit2.transform && hit3.transform && hit4.transform){
	 			
		 			if(hit1.transform.position == node.position
		 			 && hit2.transform.position == node.position
		 			 && hit3.transform.position == node.position
		 			 && hit4.transform.position == node.position){
		 			// Distance runs from the node to the target, not from the tank. Example:
		 			// visible nodes at 50 and then 30 from the target: 50 becomes nearest with
		 			// bound 50, then 30 replaces it and 50 moves to previousNearest.
		 			float dist = Vector3.Distance(hit1.transform.position, GameObject.FindWithTag(targetString).transform.position);
		 			
					// The nearest node to the target wins; previousNearest keeps the previous best and
					// fartherNode the last farther one, used only when no better choice exists.
					if(dist < sightRange){
							previousNearest = nearestNode;
							nearestNode = hit1.transform;
							
							sightRange = dist;
					} else{
						fartherNode = hit1.transform;
					}	
					
				}
				}
	 		}
	 	
	 		// LookAtTarget can end up null when no node passed; state 2 then sends the tank to
	 		// idle.
	 		if(nearestNode != null){
	 			LookAtTarget = nearestNode;
	 		}else if(previousNearest != null){
	 			LookAtTarget = previousNearest;
	 		}else{
	 			LookAtTarget = fartherNode;
	 		}
	 		
	 		AIState = 2;
	 		}else{
	 		//if primary target is not available
	 			AIState = 1;
	 			}
	 		}  	
	 		
	 		
	/// <summary>
	/// Each round is created through Network.Instantiate in group 1, set to ignore this tank's
	/// collider and given speed 20.
	/// </summary>
	public IEnumerator Shoot() {
		Transform bullit1;
			
			bullit1 = (Transform)Network.Instantiate (bullitPrefab, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
			Physics.IgnoreCollision(bullit1.collider, collider);
			standardRound srscript = bullit1.GetComponent(typeof(standardRound)) as standardRound;
		srscript.bullet_speed = 20;
		
		// A second barrel, when present, fires rateOfFire/8 later, 0.25 s at the default of 2.
		yield return new WaitForSeconds(rateOfFire / 8);
		
		if(transform.Find("barrelSpawnPoint2")!=null){
			Transform bullit2;
			
			bullit2 = (Transform)Network.Instantiate (bullitPrefab, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation, 1);
			Physics.IgnoreCollision(bullit2.collider, collider);
			standardRound srscript2 = bullit2.GetComponent(typeof(standardRound)) as standardRound;
		srscript2.bullet_speed = 20;
			
			}
			
	}	  		
/// <summary>
/// Runs as a coroutine so it can wait a frame. Any of the three round tags destroys the tank once.
/// Bumping another enemy starts a new roll and, one frame later, searches toward primaryTarget; a
/// roll that waits a second has not replaced it yet.
/// </summary>
public IEnumerator OnCollisionEnter (Collision hit) {

	if (( hit.gameObject.tag == "standardRound" && !IAmDestroyed) || 
	(hit.gameObject.tag == "standardround2" && !IAmDestroyed) ||
	(hit.gameObject.tag == "bouncerRound" && !IAmDestroyed)
	) {

		IAmDestroyed = true;
		Destroyed();
	}
	if(hit.gameObject.tag == "badGuy"){
		StartCoroutine(SelectPrimaryTarget());
		yield return null;
		FindNearestNode(primaryTarget);
		}
}


public void OnTriggerEnter (Collider hit) {

			// Only mines tagged with this player's id trigger destruction.
			string playerBomb = "minePrefab" + @global.PLAYERID;
			if (hit.tag == playerBomb && !IAmDestroyed) {
			IAmDestroyed = true;
			Destroyed();
		}
	}

	
	
		/// <summary>
		/// Destroy removes the object at the end of the frame, so transform.position can still be
		/// read for BONUSSPAWNPOS afterwards.
		/// </summary>
		public void Destroyed () {
		
				Transform explosionClone = (Transform)Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
				AIState = 4;
				Destroy (gameObject);
				@global.KILLCOUNT+=1;
				@global.BONUSSPAWNPOS = transform.position;
}



public void CheckforPlayerLineOfSight(){
if(GameObject.FindWithTag(@global.WHOAMI) && !@global.GAMEOVERMAN){
		RaycastHit hit1;
		RaycastHit hit2;
		RaycastHit hit3;
		RaycastHit hit4;


				Vector3 lookAtPosition = GameObject.FindWithTag(@global.WHOAMI).transform.position;
				
			Physics.Linecast(transform.Find("aimPoint1").transform.position, lookAtPosition, out hit1, myLayerMask1);
			Physics.Linecast(transform.Find("aimPoint2").transform.position, lookAtPosition, out hit2, myLayerMask1);
			Physics.Linecast(transform.Find("aimPoint3").transform.position, lookAtPosition, out hit3, myLayerMask1);
			Physics.Linecast(transform.Find("aimPoint4").transform.position, lookAtPosition, out hit4, myLayerMask1);
			
	
			if((hit1.collider.tag == @global.WHOAMI) &&
			  (hit2.collider.tag == @global.WHOAMI) &&
			  (hit3.collider.tag == @global.WHOAMI) &&
			  (hit4.collider.tag == @global.WHOAMI)){
				// The clip plays at most once per spottedDelay, though state and target are set on
				// every sighting.
				if(spottedDelay+spottedDelayTimer < Time.time){
						
							spottedDelayTimer = Time.time;
							audio.PlayOneShot(spotted);
						}
		
			AIState = 3;
			LookAtTarget = GameObject.FindWithTag(@global.WHOAMI).transform;
		}else if(@global.PLATFORM > 1){
		int headStart = @global.CURRENTLEVEL/40;
		rateOfFireTimer = Time.time - headStart;
		}
	
		}
}
public IEnumerator SelectPrimaryTarget(){

// The upper bound is exclusive, so rnd is 0, 1 or 2.
int rnd = Random.Range(0,3);
			
			// Each outcome has a one-in-three chance; without the matching guard flag, key and
			// exit rolls fall back to the player after a one-second wait, like roll 0.
			switch(rnd){
				case 0: //player
				yield return new WaitForSeconds(1);
				
				primaryTarget = @global.WHOAMI;
				break;
				
				case 1: //key
				
					if(doesGuardKey){
						primaryTarget = "orbKey";
						}else{
						yield return new WaitForSeconds(1);
				
						primaryTarget = @global.WHOAMI;
						}
				break;
				
				
				case 2: //own exit
					if(doesGuardExit){
						primaryTarget = "exit" + @global.PLAYERID;
						}else{
							yield return new WaitForSeconds(1);
				
							primaryTarget = @global.WHOAMI;
							}
				break;
			}
	}
	public void Main () {
	}
}
