/*
 * Caches objects tagged Highlight when enabled and hides each one's UISprite on demand.
 */
using UnityEngine;

public class HighlightController : MonoBehaviour {

	GameObject[] highlights;
	
	void OnEnable(){
		highlights = GameObject.FindGameObjectsWithTag("Highlight");
	}

	public void TurnOffAllHighlights(){

		foreach (GameObject h in highlights){
			h.GetComponent<UISprite>().enabled = false;
		}
	}

}
