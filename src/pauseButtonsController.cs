/*
 * Greys out the next-level button when the current level is the last entry in the current level
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class pauseButtonsController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		List<string> levelList = GameManager.Instance.ReturnCurrentLevelList();
		if(gameObject.name == "nextLevelButton" && levelList[levelList.Count-1] == GameManager.Instance.levelIdentifier){
			gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	
	}
}
