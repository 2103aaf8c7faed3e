using UnityEngine;

public class okayButtonController : MonoBehaviour
{
    private UIController uiController;

    // Use this for initialization
    void Start()
    {
        // Requires an object named "UI Root" carrying a UIController, or the lookup fails here.
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
    }

    // Update is called once per frame
    void Update()
    {
	
    }

    void OnClick()
    {
        uiController.DismissUnlockMessage();
    }
}
