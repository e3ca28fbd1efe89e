/*
 * Drives an enemy that wanders between AI nodes toward a rolled target, using a state machine in
 * Update. State 0 spins for one frame, state 1 picks the next node and state 2 drives to it.
 * FindNearestNode skips the last four nodes reached and falls back to the previous node when
 * nothing else is visible. Update has no step that looks for the player; hits from rounds or this
 * player's mines end in Destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class exitTrolls : MonoBehaviour {


	Transform LookAtTarget;
	Transform lastTarget;
	Transform lastTarget2;
	Transform lastTarget3;
	Transform lastTarget4;

	Vector3 spawnPos;
	
		
	public AudioClip spotted;
	private float spottedDelay = 2;
	private float spottedDelayTimer;
	
	public bool debugGUI = false;
	public bool doesGuardKey = false;
	public bool doesGuardExit = false;
	
	
	/// <summary>
	/// Integer division in both initializers: on level 13 turnSpeed is 3 + 2 = 5, and speed below
	/// is 3 + 1 = 4.
	/// </summary>
	float turnSpeed = 3 + Application.loadedLevel/6;

	
	public Transform bullitPrefab;
	public float rateOfFire = 2;
	float rateOfFireTimer;
	
	bool damaged;

	float speed = 3 + Application.loadedLevel/8;
	 
	public Transform explosion;
	

	bool IAmDestroyed;

	int AIState = 0;

	string primaryTarget;


	public void Awake(){
	
		IAmDestroyed = false;
		spawnPos = transform.position;
		rateOfFireTimer = Time.time;
		spottedDelayTimer = Time.time;

		
		damaged = false;

		// Every history slot starts at the exitTrollSpawn object, so the first search skips it;
		// lastTarget4 starts null.
		LookAtTarget = GameObject.FindWithTag("exitTrollSpawn").transform;
		lastTarget = GameObject.FindWithTag("exitTrollSpawn").transform;
		lastTarget2 = GameObject.FindWithTag("exitTrollSpawn").transform;
		lastTarget3 = GameObject.FindWithTag("exitTrollSpawn").transform;
		
		AIState = 0;

		StartCoroutine(SelectPrimaryTarget());
	}

	
	public void Update () {
	
	if(!@global.GAMEOVERMAN){
		switch(AIState){
		

  			case 0:
				// Spins for a single frame and then searches at once.
				transform.Rotate(new Vector3(0, Time.deltaTime * 10, 0));
				int delayTimer = Random.Range(1, 500);
				AIState = 1;
			break;
			

  			case 1:
  				int state = 1;
  				switch(state){
					case 1:
					// primaryTarget stays null until the roll from Awake finishes, which can take
					// a second.
					FindNearestNode(primaryTarget);
					break;
				}
  			break;

  			case 2:
  			if(LookAtTarget!=null){

                Vector3 relativePos = LookAtTarget.position;
                relativePos.y= 1.7f;
				Quaternion rotation = Quaternion.LookRotation(relativePos - transform.position);

				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * turnSpeed);
				transform.Translate(Vector3.forward * Time.deltaTime*speed);			

				float dist = Vector3.Distance(transform.position, LookAtTarget.transform.position);

  				// Arrival within 2 units shifts the four-slot history and asks for the next node.
  				if(dist<2 && LookAtTarget != gameObject.transform){
					lastTarget4 = lastTarget3;
  					lastTarget3 = lastTarget2;
					lastTarget2 = lastTarget;
  					lastTarget = LookAtTarget;
			 		AIState = 1;
  				}			
  		}else{
  			// With no target it searches again next frame instead of idling.
  			AIState = 1;
  		}
  		break;


  		case 3:
  		break;

  		case 4:
  		// State 4 comes from Destroyed and pins the object at its spawn point.
  		transform.position = spawnPos;
  			break;

  		case 5:
  			break;
  		}
  	}

}

	public void LateUpdate() {
                // Clearing velocity every frame keeps collisions from pushing or spinning the
                // walker.
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
	//FUNCTIONS
	public void FindNearestNode(string targetString){
		if(GameObject.FindWithTag(targetString))

			{
	  		Transform nearestNode = null;
	  		Transform previousNearest = null;
	  		Transform fartherNode = null;
	  		float sightRange = 120;

	 		foreach (Transform node in @global.AINODES) {
	 			RaycastHit hit1;
	 			RaycastHit hit2;
	 			RaycastHit hit3;
	 			RaycastHit hit4;
	 			// Lines start from four corners one unit out in x and z, with no layer mask.
	 			Physics.Linecast (transform.position + new Vector3(1,0,1), node.position, out hit1);
	 			Physics.Linecast (transform.position + new Vector3(-1,0,1), node.position, out hit2);
	 			Physics.Linecast (transform.position + new Vector3(1,0,-1), node.position, out hit3);
	 			Physics.Linecast (transform.position + new Vector3(-1,0,-1), node.position, out hit4);

	 			// A node counts only if it is none of the last four reached and all four lines
	 			// stop on an object at its position.
	 			if(node != lastTarget
	 			&& node != lastTarget2
	 			&& node != lastTarget3
	 			&& node != lastTarget4
	 			&& hit1.transform && hit2.transform && hit3.transform && hit4.transform
	 			&& hit1.transform.position == node.position
	 			&& hit2.transform.position == node.position
	 			&& hit3.transform.position == node.position
	 			&& hit4.transform.position == node.position)
	 			{
	 			

					float dist = Vector3.Distance(hit1.transform.position, GameObject.FindWithTag(targetString).transform.position);
					if(dist < sightRange){
								previousNearest = nearestNode;
								nearestNode = hit1.transform;
								sightRange = dist;
					} else{
						fartherNode = hit1.transform;

					}
						
				}
	 		}
	 		
	 		if(nearestNode != null){
	 			LookAtTarget = nearestNode;
	 		}else if(previousNearest != null){
	 			LookAtTarget = previousNearest;
	 		}else if(fartherNode != null){
	 			LookAtTarget = fartherNode;
	 		}else{
		 		// When nothing qualifies it turns back to the node it came from and fills the
		 		// whole history with the node it was heading for, so that one is skipped next
		 		// time.
		 		Transform holdingPlace = LookAtTarget;
	 			
	 			LookAtTarget = lastTarget;
	 			lastTarget = holdingPlace;
	 			lastTarget2 = holdingPlace;
	 			lastTarget3 = holdingPlace;
	 			lastTarget4 = holdingPlace;
	 		}
	 		
	 		AIState = 2;
	 		}
	 	}

	
	public void Shoot() {
		Transform bullit1;
			
			// The first round is created over the network in group 1, the second with a local
			// Instantiate; neither ignores this collider.
			bullit1 = (Transform)Network.Instantiate (bullitPrefab, transform.Find("barrelSpawnPoint").transform.position, transform.rotation, 1);
			standardRound srscript = bullit1.GetComponent(typeof(standardRound)) as standardRound;
		srscript.bullet_speed = 20;
		
		if(transform.Find("barrelSpawnPoint2")!=null){
			Transform bullit2;
			
			bullit2 = (Transform)Instantiate (bullitPrefab, transform.Find("barrelSpawnPoint2").transform.position, transform.rotation);
			standardRound srscript2 = bullit2.GetComponent(typeof(standardRound)) as standardRound;
		srscript2.bullet_speed = 20;
			}
	}

public void OnCollisionEnter (Collision hit) {
	

	if (( hit.gameObject.tag == "standardRound" && !IAmDestroyed) || 
	(hit.gameObject.tag == "standardround2" && !IAmDestroyed) ||
	(hit.gameObject.tag == "bouncerRound" && !IAmDestroyed)) {
		
		IAmDestroyed = true;
		Destroyed();
	}
	if(hit.gameObject.tag == "badGuy"){
		// Bumping another enemy restarts at state 0, which re-searches on the next frame.
		AIState = 0;
		}
}

public void OnTriggerEnter (Collider hit) {

		string playerBomb = "minePrefab" + @global.PLAYERID;
			if (hit.tag == playerBomb && !IAmDestroyed) {
			IAmDestroyed = true;
			Destroyed();
		}
	}

	public void Destroyed () {
		
				Transform explosionClone = (Transform)Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
				AIState = 4;
				Destroy (gameObject);
				@global.KILLCOUNT+=1;
				// Destroy takes effect at the end of the frame, so the position read here is still
				// valid.
				@global.BONUSSPAWNPOS = transform.position;
	}

public IEnumerator SelectPrimaryTarget(){
// The upper bound is exclusive, so 0, 1 or 2 is rolled.
int rndNumber = Random.Range(0,3);


			// Same one-in-three roll as the tank, with key and exit falling back to the player
			// after a second when their guard flag is off.
			switch(rndNumber){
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
				
				case 2:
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
