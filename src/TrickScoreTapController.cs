/*
 * Forwards a click on this object, via NGUI's OnClick message, to the level details panel's
 * controller.
 */
using UnityEngine;

public class TrickScoreTapController : MonoBehaviour {

	private detailsController detailsController;
	
	// Use this for initialization
	void Start () {
		detailsController = GameObject.Find("Level Details Panel").GetComponent<detailsController>();
	}
	
	private void OnClick()
	{
		detailsController.TrickScoreTapped();
	}
}
