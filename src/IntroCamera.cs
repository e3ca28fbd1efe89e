/*
 * Turns the object's yaw through four fixed headings, 90, 0, -90 and 180 degrees, moving to the
 * next every transitionDelay seconds and wrapping back to the first. Each Update sets the yaw for
 * the current step and keeps the x and z angles.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IntroCamera : MonoBehaviour
{
	private int cameraDirection;

	public float transitionDelay;

	public float transitionTimer;

	public IntroCamera()
	{
		transitionDelay = 4f;
	}

	public override void Awake()
	{
		transitionTimer = Time.time;
	}

	public override void Update()
	{
		int direction = cameraDirection;
		if (direction == 0)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90f, transform.eulerAngles.z);
		}
		else
		{
			if (direction == 1)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0f, transform.eulerAngles.z);
			}
			else
			{
				if (direction == 2)
				{
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, -90f, transform.eulerAngles.z);
				}
				else
				{
					if (direction == 3)
					{
						transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180f, transform.eulerAngles.z);
					}
				}
			}
		}
		// Example: Awake at time 0 with a delay of 4; the first frame after 4 seconds moves the
		// step from 0 to 1 and restarts the timer. The new yaw shows on the next frame because it
		// is applied before this check.
		if (!(transitionTimer + transitionDelay >= Time.time))
		{
			cameraDirection++;
			if (cameraDirection > 3)
			{
				cameraDirection = 0;
			}
			transitionTimer = Time.time;
		}
	}

	public override void Main()
	{
	}
}
