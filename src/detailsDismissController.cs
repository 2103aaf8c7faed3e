/*
 * Forwards a click on this object to the UIController on the same object to dismiss the level
 * details.
 */
using UnityEngine;

public class detailsDismissController : MonoBehaviour
{

	UIController uiController;
	
	// Use this for initialization
	void Start () {
		uiController = gameObject.GetComponent<UIController>();
	}
	
	void OnClick()
	{
		uiController.DismissLevelDetails();
	}
}
