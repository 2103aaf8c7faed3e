/*
 * Tutorial menu button: Start shows the tick when the preference keyed by the object's own name is
 * 1, and a click maps that name to a level name, stops menu music and loads the loading scene.
 */
using UnityEngine;

public class tutorialButtonDriver : MonoBehaviour {

	private UISprite tickSprite;
		
	private void Start(){
		tickSprite = transform.Find("Tick").GetComponent<UISprite>();
		EnableTickSprite();
	}
	
	private void EnableTickSprite(){
		if(Prime31.P31Prefs.getInt(gameObject.name) == 1){
			tickSprite.enabled = true;
		}
	}
	
	public void OnClick(){
		// Names other than these five leave levelToLoad unchanged, but the loading scene still
		// loads.
		if(gameObject.name == "Tutorial 1"){
			GameManager.Instance.levelToLoad = "tutorial_1";
		}else if(gameObject.name == "Tutorial 2"){
			GameManager.Instance.levelToLoad = "tutorial_2";
		}else if(gameObject.name == "Tutorial 3"){
			GameManager.Instance.levelToLoad = "tutorial_3";
		}else if(gameObject.name == "Tutorial 4"){
			GameManager.Instance.levelToLoad = "tutorial_4";
		}else if(gameObject.name == "Tutorial 5"){
			GameManager.Instance.levelToLoad = "tutorial_5";
		}
		MusicManager.Instance.StopMenuMusic();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading Scene");
	}
}
