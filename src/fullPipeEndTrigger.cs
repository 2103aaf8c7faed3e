/*
 * Ends the linked full-pipe section when any collider enters this trigger.
 */
using UnityEngine;

public class fullPipeEndTrigger : MonoBehaviour {

	public fullPipeTrigger pipeTrigger;

	void OnTriggerEnter(Collider other)  {
		pipeTrigger.EndOfFullPipe();
	}
}
