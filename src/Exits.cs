/*
 * Keeps one networked exit open at a time, chosen by the shared global.KEY value of 0 to 3, and
 * removes it on every peer once the key moves on. Main looks up the four spawn markers and lifts
 * them to a fixed height. Start then hides the markers, and LateUpdate spawns each exit at its
 * marker's position. GameObject.Find only returns active objects, so Main must look the markers up
 * before Start deactivates them. Each exitNopen flag makes a key change spawn or close an exit
 * only once.
 */
using UnityEngine;

[System.Serializable]
public class Exits : MonoBehaviour
{
	/// <summary>
	/// Whether this instance has spawned exit 0 and not yet closed it; the other three flags work
	/// the same way for their exits.
	/// </summary>
	private bool exit0open = false;
	private bool exit1open = false;
	private bool exit2open = false;
	private bool exit3open = false;
	public Transform exit0;
	public Transform exit1;
	public Transform exit2;
	public Transform exit3;
	private GameObject exit0location;
	private GameObject exit1location;
	private GameObject exit2location;
	private GameObject exit3location;
	
	public void  Awake (){
		// The component turns itself off in scenes whose index is LEVELSTART or lower, so
		// LateUpdate spawns no exits there.
		if ((Application.loadedLevel < (global.LEVELSTART + 1))) {
			this.enabled = false;
		}
	}
	
	public void  Start (){
		GameObject.Find("exit0spawn").active = false;
  		GameObject.Find("exit1spawn").active = false;
 		GameObject.Find("exit2spawn").active = false;
 		GameObject.Find("exit3spawn").active = false;
	}
	
	public void LateUpdate (){
		
		if (global.KEY == 0) {
			if((!exit0open)) {
				// The exit is spawned in network group 1, which RestartGame later stops receiving
				// on.
				Network.Instantiate (exit0, exit0location.transform.position, exit0location.transform.rotation, 1);
				exit0open = true;
			}
		} else if (((global.KEY != 0)) && exit0open) {
			// The close is buffered to all peers, so peers that join later also destroy the exit.
			// The string is used as a tag to find it.
			networkView.RPC("closeExit", RPCMode.AllBuffered, "exit0");
		    exit0open = false;
		}
		
		if (global.KEY == 1) {
			if ((!exit1open)) {
				Network.Instantiate (exit1, exit1location.transform.position, exit1location.transform.rotation, 1);
				exit1open = true;
			}
		} else if (((global.KEY != 1)) && exit1open) {
			networkView.RPC("closeExit", RPCMode.AllBuffered, "exit1");
		    exit1open = false;
		}
		
		if (global.KEY == 2) {
			if((!exit2open)) {
				Network.Instantiate (exit2, exit2location.transform.position, exit2location.transform.rotation, 1);
				exit2open = true;
			}
		} else if (((global.KEY != 2)) && exit2open) {
			networkView.RPC("closeExit", RPCMode.AllBuffered, "exit2");
		    exit2open = false;
		}
		
		if (global.KEY == 3) {
			if((!exit3open)) {
				Network.Instantiate (exit3, exit3location.transform.position, exit3location.transform.rotation, 1);
				exit3open = true;
			}
		} else if (((global.KEY != 3)) && exit3open) {
			networkView.RPC("closeExit", RPCMode.AllBuffered, "exit3");
		    exit3open = false;
		}
		
    }
	
	[RPC]
	public void closeExit ( string exit  ){
        // FindWithTag returns one active object with that tag, so only one exit is removed per
        // call.
        Destroy(GameObject.FindWithTag(exit));
    }
	
	public void Main (){
		exit0location = GameObject.Find("exit0spawn");
		Vector3 position0 = exit0location.transform.position;
		// Only the height changes, and x and z keep the marker's position.
		position0.y = 4.7f;
		exit0location.transform.position = position0;
		
		exit1location = GameObject.Find("exit1spawn");
		Vector3 position1 = exit1location.transform.position;
		position1.y = 4.7f;
		exit1location.transform.position = position1;
		
		exit2location = GameObject.Find("exit2spawn");
		Vector3 position2 = exit2location.transform.position;
		position2.y = 4.7f;
		exit2location.transform.position = position2;
		
		exit3location = GameObject.Find("exit3spawn");
		Vector3 position3 = exit3location.transform.position;
		position3.y = 4.7f;
		exit3location.transform.position = position3;
	}
}
