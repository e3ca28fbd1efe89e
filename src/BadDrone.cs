using UnityEngine;
using System;

[Serializable]
public class badDrone : MonoBehaviour
{

	public Transform explosion;
	bool IAmDestroyed;

	public void  Awake()
	{
		IAmDestroyed = false;
	}

	public void OnCollisionEnter(Collision hit)
	{
		// if hit by player sounds
		if (hit.gameObject.tag == "standardRound" && IAmDestroyed == false ||
			hit.gameObject.tag == "standardround2" && IAmDestroyed == false ||
			hit.gameObject.tag == "bouncerRound" && IAmDestroyed == false )
		{
			IAmDestroyed = true;
			
			// increment drone counter -> one means destroyed
			training.DRONES ++;

			Destroyed();
		}
	}
	
	public void Destroyed()
	{
	
		// show the fire
		Transform spawnedFX = (Transform) Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
	
		// destroy this object
		Destroy ( gameObject );
	}
	
	
    public void Main(){}
}
