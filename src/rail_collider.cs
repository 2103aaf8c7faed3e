/*
 * Reports a crash to parent objects when a collider on layer 14 enters this trigger.
 */
using UnityEngine;

public class rail_collider : MonoBehaviour {
	void OnTriggerEnter (Collider col){
		if(col.gameObject.layer == 14){
		SendMessageUpwards("PlayerCrashed");
	}
	}
}
