/*
 * Back button for the menus: a click or the Escape key picks the scene to return to, fades
 * FadePanel in over 0.1 s, then loads the loading scene.
 */
using UnityEngine;
using System.Collections;

public class menuButtonDriver : MonoBehaviour {
	
	private GameObject fadeOutPanel;
	
	// Use this for initialization
	void Start () {
		fadeOutPanel = GameObject.Find("FadePanel");
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnClick();
        }
    }
	
	void OnClick () {
		// Only World Select and Level Select set a target; in any other scene levelToLoad keeps
		// its earlier value. Leaving Level Select also clears the last played level and the level
		// identifier.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "World Select") {
			GameManager.Instance.levelToLoad = "Main Menu";
		} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level Select") {
			GameManager.Instance.levelToLoad = "World Select";
			GameManager.Instance.lastPlayedLevel = string.Empty;
			GameManager.Instance.levelIdentifier = null;
		}
		StartCoroutine("FadeThenLoad");
	}
	
	IEnumerator FadeThenLoad () {
		TweenAlpha.Begin(fadeOutPanel, .1f, 1);
		yield return new WaitForSeconds(.1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading Scene");
	}
	
}
