/*
 * Writes this object's name and local position to the console log every frame.
 */
using UnityEngine;

public class DebugTransform : MonoBehaviour {
	
	void Update () {
		Debug.Log(gameObject.name + " Position : " + transform.localPosition.x + "," + transform.localPosition.y + "," + transform.localPosition.z);
	}
	
}
