/*
 * Trigger that shows release tutorial messages when the front wheel enters. With
 * onlyDisplayIfPumpIsHeld set, a release reminder is queued only if pump input is held on entry,
 * and LateUpdate shows it once the game is unpaused with no crash and no overlay. Without it, the
 * releasePump message is shown at once on entry, with no pause or overlay check.
 */
using UnityEngine;

public class releaseColliderController2 : MonoBehaviour
{

    private tutorialOneController tutorialOneController;
    private UIController uiController;
    private bikeState bikeState;
    private inputManager inputManager;
    private bool shouldDisplay;
    /// <summary>
    /// Set per instance, so one script type serves both behaviours.
    /// </summary>
    public bool onlyDisplayIfPumpIsHeld;

    void Start()
    {
        tutorialOneController = GameObject.Find("Tutorials").GetComponent<tutorialOneController>();
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        inputManager = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
    }

    void LateUpdate()
    {
        if (shouldDisplay && !GameManager.Instance.isPaused  && !bikeState.hasCrashed && !uiController.overlayActive)
        {
            tutorialOneController.DisplayTutorialMessage(TutorialMessage.releaseReminder);
            // Cleared after one showing; the next front wheel entry with pump held queues it
            // again.
            shouldDisplay = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //the outer bounds of the tutorial for displaying release movements
        if (other.name.Equals("front_wheel_collider") && !bikeState.hasCrashed)
        {
            if (onlyDisplayIfPumpIsHeld && inputManager.pumpCtrl)
            {
                shouldDisplay = true;
            }
            else if(!onlyDisplayIfPumpIsHeld)
            {
                tutorialOneController.DisplayTutorialMessage(TutorialMessage.releasePump);
            }
        }
    }
}
