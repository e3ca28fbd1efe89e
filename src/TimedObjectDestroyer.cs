using UnityEngine;
using System;

[Serializable]
public class TimedObjectDestroyer : MonoBehaviour
{

	public float timeOut;
	public bool detachChildren;
	/// <summary>
	/// Invoke schedules DestroyNow by name, so renaming that method silently stops the timed
	/// destroy; timeOut is read only once, here.
	/// </summary>
	public void  Awake()
	{
		//This Automatically Destroys the Object after a number of Seconds if the object is assigned
		Invoke("DestroyNow", timeOut);
	}

	public void  DestroyNow()
	{
		if (detachChildren)
		{
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
    public void Main(){}
}
