/*
 * Moves the object in the horizontal plane from the input axes, scaled by frame time, and clears
 * the global move and fire flags every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class spectatorCamMovement : MonoBehaviour
{
	public float speed;

	public virtual void Update()
	{
		Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		transform.position += movement * speed * Time.deltaTime;
		global.CANSTRAFE = false;
		global.CANMOVEFWD = false;
		global.CANSTEER = false;
		global.CANFIRE = false;
	}

	public virtual void Main()
	{
	}
}
