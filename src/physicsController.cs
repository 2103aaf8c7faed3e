/*
 * Adjusts the player's Rigidbody every physics step from bikeState: it sets angular drag by air
 * and roller contact, and freezes the body as kinematic two seconds after the level is finished.
 * Start also makes the body kinematic two frames after it begins.
 */
using UnityEngine;
using System.Collections;

public class physicsController : MonoBehaviour {

    private bikeState bikeState;
    /// <summary>
    /// Set by makeKinematicAfterDelay itself, so FixedUpdate starts that coroutine only once per
    /// finish.
    /// </summary>
    private bool endOfLevelStateEnabled;
    private Rigidbody rb;

	// Use this for initialization
	void Start () {
        // Started before rb is assigned; the coroutine yields first, so rb is set by the time it
        // is used.
        StartCoroutine("SetKinematicAfterOneFrame");
        bikeState = gameObject.GetComponent<bikeState>();
        rb = GetComponent<Rigidbody>();
    }

    IEnumerator SetKinematicAfterOneFrame()
    {
        yield return null;
        yield return null;

        rb.isKinematic = true;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        //slow down physics 
        if ((bikeState.fwInAir || bikeState.bwInAir) && rb.angularDrag != 13)
        {
            // Order sets priority: a wheel in the air gives 13, then the roller area 15, then
            // fully grounded 8. The != checks skip rewriting a value already in place.
            rb.angularDrag = 13;
        }
        else if (bikeState.isInRollerArea && (!bikeState.fwInAir || !bikeState.bwInAir) && rb.angularDrag != 15)
        {
            rb.angularDrag = 15;
        }
        else if(!bikeState.fwInAir && !bikeState.bwInAir && !bikeState.isInRollerArea && rb.angularDrag != 8)
        {
            rb.angularDrag = 8;
        }

        //set velocity to zero after finish
        
        if (!endOfLevelStateEnabled && bikeState.hasFinishedLevel)
        {
            StartCoroutine("makeKinematicAfterDelay");
        }
        else if(endOfLevelStateEnabled && !bikeState.hasFinishedLevel)
        {
            // Clearing the finish flag during the 2 second wait stops the body from being frozen,
            // but it does not undo isKinematic if the wait has already ended.
            StopCoroutine("makeKinematicAfterDelay");
            endOfLevelStateEnabled = false;
        }
    }

    IEnumerator makeKinematicAfterDelay()
    {
        endOfLevelStateEnabled = true;
        yield return new WaitForSeconds(2f);
        rb.isKinematic = true;
    }
}
