/*
 * Calls TriggerDetectionDepth on any GuestOut whose collider is named "GuestOutParrent(Clone)"
 * when it enters this trigger.
 */
using UnityEngine;

public class InShopLine : MonoBehaviour {

	private bool isTrigger = false;

	void OnTriggerEnter (Collider collider) {
		if (collider.name == "GuestOutParrent(Clone)") {
			collider.GetComponent<GuestOut>().TriggerDetectionDepth();
		}
	}				

}
