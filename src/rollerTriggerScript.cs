using UnityEngine;

public class rollerTriggerScript : MonoBehaviour {

	private bikeState bikeState;

	// Use this for initialization
	void Start () {
		bikeState = GameObject.Find ("2. P3 Player").GetComponent<bikeState> ();
	}

	void OnTriggerEnter(Collider other){
		// There is no name check, so each wheel enters and exits separately; the first exit clears
		// this even if another collider is still inside.
		bikeState.isInRollerArea = true;
	}

	void OnTriggerExit(Collider other){
		bikeState.isInRollerArea = false;
		//it's a little sneaky, but setting this here makes it possible to check for a change in 
		//the inputManager, even after the object check has been passed.
		bikeState.justLeftRollerArea = true;

        //fix for rollers array bug (moving the front wheel and back wheel colliders up 5cm also
        //helped)
        bikeState.rollerStateActive = false;
    }

}
