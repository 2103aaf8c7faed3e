/*
 * Trigger volume for the pump tutorial, where the trigger callbacks only raise flags and
 * LateUpdate shows at most one pending message per frame. A message is shown only when the game is
 * unpaused, the bike hasn't crashed, no overlay is up and pump input is not held. A non-reminder
 * volume queues the intro and then the pump message, and a reminder volume queues the pump
 * reminder when the front wheel enters with both wheels on the ground. The other components are
 * looked up by scene object name in OnEnable.
 */
using UnityEngine;

public class pumpColliderController : MonoBehaviour {

    private tutorialOneController tutorialOneController;
	private UIController uiController;
	private bikeState bikeState;
    private inputManager inputManager;
    public bool isAReminder;
    private bool shouldDisplayMessageTwo, shouldDisplayMessageOne, shouldDisplayMessageZero;
    private bool messageZeroShownOnStart;

	void OnEnable () {
		tutorialOneController = GameObject.Find("Tutorials").GetComponent<tutorialOneController>();
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        inputManager = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
    }

    void LateUpdate()
    {
        // Branch order sets priority: reminder, then pump, then intro. The first two clear their
        // flag after showing; the intro flag stays set, and messageZeroShownOnStart keeps it from
        // showing again.
        if (shouldDisplayMessageTwo && !GameManager.Instance.isPaused && !bikeState.hasCrashed && !uiController.overlayActive && !inputManager.pumpCtrl)
        {
            tutorialOneController.DisplayTutorialMessage(TutorialMessage.pumpReminder);
            shouldDisplayMessageTwo = false;
        }
        else if (shouldDisplayMessageOne && !GameManager.Instance.isPaused && !bikeState.hasCrashed && !uiController.overlayActive && !inputManager.pumpCtrl)
        {
            // Setting shouldBePumping first stops OnTriggerStay from queuing the intro or pump
            // message again until the front wheel leaves.
            tutorialOneController.shouldBePumping = true;
            tutorialOneController.DisplayTutorialMessage(TutorialMessage.pump);
            shouldDisplayMessageOne = false;
        }
        else if (shouldDisplayMessageZero && !GameManager.Instance.isPaused && !bikeState.hasCrashed && !uiController.overlayActive && !inputManager.pumpCtrl && !messageZeroShownOnStart)
        {
            tutorialOneController.DisplayTutorialMessage(TutorialMessage.intro);
            messageZeroShownOnStart = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("front_wheel_collider") && !bikeState.hasCrashed && !inputManager.pumpCtrl && isAReminder && !shouldDisplayMessageTwo
            && !bikeState.fwInAir && !bikeState.bwInAir)
        {
            shouldDisplayMessageTwo = true;
        }
        
    }

    void OnTriggerStay(Collider other)
    {
        // Reacts to any collider, not only the front wheel, and only while the bike is inactive.
        // The intro is queued until it has been shown; after that, the pump message waits until
        // the tutorial panel is hidden.
        if (!bikeState.hasCrashed && !tutorialOneController.shouldBePumping && !isAReminder && !shouldDisplayMessageZero
            && !bikeState.isActive && !messageZeroShownOnStart)
        {
            shouldDisplayMessageZero = true;
        }
        else if (!bikeState.hasCrashed && !tutorialOneController.shouldBePumping && !isAReminder && !shouldDisplayMessageOne
            && !bikeState.isActive && messageZeroShownOnStart && !uiController.tutorialPanelIsVisible)
        {
            shouldDisplayMessageOne = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Clearing this when the front wheel leaves lets a later stay queue the pump message
        // again.
        if (other.name.Equals("front_wheel_collider") && !bikeState.hasCrashed && tutorialOneController.shouldBePumping)
        {
            tutorialOneController.shouldBePumping = false;
        }
    }
}
