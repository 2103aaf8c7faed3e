/*
 * Trigger volume that keeps asking tutorialOneController to show release messages while the front
 * wheel is inside, until that controller reports all of them shown. OnTriggerStay raises
 * shouldDisplay, LateUpdate calls DisplayReleaseMessages on every frame the flag is up with no
 * crash and no tutorial panel visible, and leaving the volume clears both the flag and
 * GameManager's tutorialDisplayInProgress.
 */
using UnityEngine;

public class releaseColliderController : MonoBehaviour {

    private tutorialOneController tutorialOneController;
    private bikeState bikeState;
    private UIController uiController;
    public bool shouldDisplay;

    void Start()
    {
        tutorialOneController = GameObject.Find("Tutorials").GetComponent<tutorialOneController>();
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
    }

    void LateUpdate()
    {
        // Checked first so the display call below is skipped in the same frame the last message is
        // reported.
        if (shouldDisplay && tutorialOneController.allReleaseMessagesShown)
        {
            shouldDisplay = false;
        }

        if (shouldDisplay && !bikeState.hasCrashed && !uiController.tutorialPanelIsVisible)
        {
            // The flag is not cleared here, so this call repeats every frame while the conditions
            // hold.
            tutorialOneController.DisplayReleaseMessages();
        }
    }

    void OnTriggerStay(Collider other)
    {
        //the outer bounds of the tutorial for displaying release movements
        if (other.name.Equals("front_wheel_collider") && !shouldDisplay && !bikeState.hasCrashed && !uiController.tutorialPanelIsVisible 
            && !tutorialOneController.allReleaseMessagesShown)
        {
            shouldDisplay = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name.Equals("front_wheel_collider"))
        {
            shouldDisplay = false;
            GameManager.Instance.tutorialDisplayInProgress = false;
        }
    }
}
