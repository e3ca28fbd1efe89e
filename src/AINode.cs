using UnityEngine;
using System;

[Serializable]
public class AINode : MonoBehaviour
{

	public void  Awake()
	{

		if (!global.SINGLEPLAYER)
		{
			// if this is not single player then just delete it
			Destroy(gameObject);
		}
		else
		{
			// Nodes are flattened to one height so line casts between nodes and enemies run in a
			// common plane.
			float nodeHeight = 0.75f;

			// set the height of the node
			Vector3 position = transform.position;
			position.y = nodeHeight;
			transform.position = position;

			// disable the rendering of this node
			renderer.enabled = false;

			// add the node to the ai node database
			global.AINODES.Add(gameObject.transform);

			// set the tag of this node to AINode
			gameObject.tag = "AINode";
		}
	}
    public void Main(){}
}
