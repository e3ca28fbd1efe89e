using UnityEngine;


[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour {
	
	public Transform target;
	float distance = 0.0f;
	float height = 0.0f;
	public float heightDamping = 2.0f;
	public Texture vignetteTex;
	public Transform spectatorCam;
	Vector3 originalPos;
	Quaternion originalRot;
	
	public Font myFont;
	public Quaternion rotation = Quaternion.identity;	
	
	public void SetTarget(Transform tankToFollow)
	{
		target = tankToFollow;
	}
	
	public void Awake() 
	{ 
		originalPos = new Vector3(0,62,-63); 
		originalRot = transform.rotation;
		if (!global.DEDICATED_SERVER_RENDER_ON && global.DEDICATED == true)
			this.camera.enabled = false;
	} 
	
	
	public void LateUpdate ()
	{
		// With no target or a dead player, the camera only snaps back to the overview in
		// deathmatch. Otherwise it stays where it was.
		if(!target || global.DEAD>0)
		{
			if(global.DEATHMATCH==1){
				transform.position = originalPos; 
				transform.rotation = originalRot;
			}
		}
		else
      	{
			this.camera.fieldOfView = global.FOV;
			
			if(!global.FPS){
			
				// Calculate the current rotation angles
				var wantedYRotation = target.eulerAngles.y;
				var wantedHeight = target.position.y + height;
				
				var currentYRotation = transform.eulerAngles.y;
				var currentHeight = transform.position.y;
				
				// Damp the rotation around the y-axis
				currentYRotation = Mathf.LerpAngle (currentYRotation, wantedYRotation, global.CAMERASPEED * Time.deltaTime);
			
				// Damp the height
				currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
				// Convert the angle into a rotation
				var currentRotation = Quaternion.Euler (0, currentYRotation, 0);
			
				// Set the position of the camera on the x-z plane to:
				// distance meters behind the target
				transform.position = target.position;
				// distance starts at 0, so until PLAYERSPAWNED copies global.CAMERA in, the camera
				// sits straight above the target at height 115.
				transform.position -= currentRotation * Vector3.forward * distance;
			
				// Set the height of the camera
				Vector3 cameraPos = transform.position;
				cameraPos.y = currentHeight;
				transform.position = cameraPos;
				
				// Always look at the target
				transform.LookAt (target);
				if(global.PLAYERSPAWNED)
				{
					distance = global.CAMERA;
					// Height follows distance: with CAMERA 10 the camera trails 10 units back and
					// about 6.67 up. The new values take effect on the next frame.
					height = distance/1.5f;
				}
				else
					height = 115;
			}
			else if(global.FPS){
				transform.position = target.position + new Vector3(0.0f, 1.0f, 0.0f);
				// First person view is one unit above the tank, pitched 10 degrees down.
				transform.eulerAngles = target.eulerAngles + new Vector3(10.0f, 0.0f, 0.0f); //headtilt
			}	
		}
	}
	
	
	public void Main () {
		rotation.eulerAngles = new Vector3(0,30,0);
	}
}	
