/*
 * Sets isInManualArea on the bikeState of "2. P3 Player" when any collider enters this trigger,
 * and clears it on exit.
 */
using UnityEngine;

public class ManualAreaTriggerController : MonoBehaviour {

    bikeState bikeState;

    private void Start()
    {
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
    }

    private void OnTriggerEnter(Collider col)
    {
        bikeState.isInManualArea = true;
    }

    private void OnTriggerExit()
    {
        bikeState.isInManualArea = false;
    }
}
