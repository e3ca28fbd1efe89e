using UnityEngine;
using System;

[Serializable]
public class ExitTrollSpawn : MonoBehaviour
{

	public float spawnDelay;
	float spawnDelayTimer;
	public Transform troll;
	public Transform trollFX;
	int maxTrolls;
	int trollCount;
	bool trollFXon;

	public ExitTrollSpawn()
	{
		this.spawnDelay = 3.0f;
	}

	public void  Awake()
	{
		// Counted into NUMBEROFENEMIES before any troll exists, so the level's enemy total
		// includes the troll still to come.
		maxTrolls = 1;

		// disable meshrenderer
		renderer.enabled = false;

		if( !global.SINGLEPLAYER || Application.loadedLevel < global.LEVELSTART + 1 )
		{
			// disable this script
			Destroy(gameObject);
		}
		else
		{
			spawnDelayTimer = Time.time;
			trollCount = 0;

			// increment the number of enemies in this level
			global.NUMBEROFENEMIES += maxTrolls;
		}
	}
	
	public void LateUpdate()
	{

		if(global.PLAYERSPAWNED)
		{
			// The first frame after the key is taken usually falls to the effects branch below;
			// the troll appears only once spawnDelay has run since the timer was last reset.
			if(global.LOCALPLAYERKEY && !(spawnDelay + spawnDelayTimer >= Time.time) && trollCount < maxTrolls && !global.GAMEOVERMAN )
			{  // spawn delay has passed so spawn the troll

				// instantiate a troll
				Instantiate(troll, transform.position + new Vector3(0.0f, 1.0f, 0.0f) , transform.rotation  );
				
				// increment the troll counter
				trollCount++;
				
				// reset the spawn delay
				spawnDelayTimer = Time.time;
			}
			else if(global.LOCALPLAYERKEY && trollFXon == false && trollCount < maxTrolls && !global.GAMEOVERMAN)
			{  // show the spawn FX once

				Instantiate(trollFX, transform.position + new Vector3(0.0f, 1.5f, 0.0f) , transform.rotation  );
				renderer.enabled = true;
				trollFXon = true;
			}
			else if(!global.LOCALPLAYERKEY)
			{  // keep resetting the troll timer for the client
				// Holding the timer at now while the key is not held makes the delay start
				// counting from the moment the key is picked up.
				spawnDelayTimer = Time.time;
			}
		}
	}
    public void Main(){}
}
