/*
 * Drives one world-select button. In Start it caches its child widgets, fetches the level list for
 * its difficulty from GameManager and fills stars to match the difficulty. It then either animates
 * a completion bar and percentage, or, for a world whose unlock flag isn't 1, disables the button
 * and shows how many challenges remain. Progress is counted from per-level Prime31.P31Prefs
 * integer flags equal to 1. Clicking stores the current scene and this world's number on
 * GameManager.Instance and loads the loading scene with "Level Select" as the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class levelDifficultyController : MonoBehaviour {
	/// <summary>
	/// Set per button in the Inspector; it selects the level list, the unlock key (unlockWorld2 to
	/// unlockWorld6), the number of filled stars and the world number stored on click.
	/// </summary>
	public int difficulty = 1;
	
	private UISprite star1;
	private UISprite star2;
	private UISprite star3;
	private UISprite star4;
	private UISprite star5;
	private BoxCollider coll;
	private UISlider progressSlider;
	private UILabel percentageComplete;
	/// <summary>
	/// Filled by GetLevels in Start and read by SetProgressSlider, so it is only valid after Start
	/// has run.
	/// </summary>
	private List<string> levelNames;
	
	// Use this for initialization
	void Start () {
		// Each Find path must match the child hierarchy exactly; a missing child makes Find return
		// null and the GetComponent call throws, stopping the rest of Start.
		star1 = transform.Find ("Stars/Star 1").GetComponent<UISprite>();
		star2 = transform.Find ("Stars/Star 2").GetComponent<UISprite>();
		star3 = transform.Find ("Stars/Star 3").GetComponent<UISprite>();
		star4 = transform.Find ("Stars/Star 4").GetComponent<UISprite>();
		star5 = transform.Find ("Stars/Star 5").GetComponent<UISprite>();
		progressSlider = transform.Find ("Progress Bar").GetComponent<UISlider>();
		percentageComplete = transform.Find ("Percent Complete Text").GetComponent<UILabel>();
		coll = transform.GetComponent<BoxCollider>();
		
		// GetLevels must run before SetProgressSlider, which iterates levelNames. Stars are set
		// whether or not the world is locked.
		GetLevels();
		SetupStars();
		if (!WorldLocked()) {
			SetProgressSlider();
		} else {
			DisableWorldButton();
		}
	}
	
	void GetLevels () {
		levelNames = GameManager.Instance.ReturnLevelListForDifficulty(difficulty);
	}
	
	/// <summary>
	/// Only an unlock flag equal to exactly 1 opens a world. Difficulty 1, or any value outside 2
	/// to 6, is never locked.
	/// </summary>
	bool WorldLocked () {
		bool worldLocked = false;
		
		if (difficulty == 2 && Prime31.P31Prefs.getInt("unlockWorld2") != 1) {
			worldLocked = true;
		}
		if (difficulty == 3 && Prime31.P31Prefs.getInt("unlockWorld3") != 1) {
			worldLocked = true;
		}
		if (difficulty == 4 && Prime31.P31Prefs.getInt("unlockWorld4") != 1) {
			worldLocked = true;
		}
		if (difficulty == 5 && Prime31.P31Prefs.getInt("unlockWorld5") != 1) {
			worldLocked = true;
		}
		if (difficulty == 6 && Prime31.P31Prefs.getInt("unlockWorld6") != 1) {
			worldLocked = true;
		}
		
		return worldLocked;
	}
	
	/// <summary>
	/// Turning off the collider stops NGUI click events. For a difficulty outside 2 to 6, numUntil
	/// stays 0.
	/// </summary>
	void DisableWorldButton () {
		coll.enabled = false;
		int numUntil = 0;
		
		if (difficulty == 2) {
			numUntil = GameManager.Instance.NumOfChallengesTilUnlock("unlockWorld2");
		}
		if (difficulty == 3) {
			numUntil = GameManager.Instance.NumOfChallengesTilUnlock("unlockWorld3");
		}
		if (difficulty == 4) {
			numUntil = GameManager.Instance.NumOfChallengesTilUnlock("unlockWorld4");
		}
		if (difficulty == 5) {
			numUntil = GameManager.Instance.NumOfChallengesTilUnlock("unlockWorld5");
		}
		if (difficulty == 6) {
			numUntil = GameManager.Instance.NumOfChallengesTilUnlock("unlockWorld6");
		}
		
		// Color takes channels from 0 to 1, so dividing by 255 gives orange (1, 0.667, 0). The
		// percent label is reused for the unlock message because a locked world never runs
		// SetProgressSlider.
		percentageComplete.color = new Color (255f/255f, 170f/255f, 0f/255f);
		// Singular wording only for exactly 1; 0 or any other count uses the plural, e.g. 3 gives
		// "3 CHALLENGES TO UNLOCK!".
		if (numUntil == 1 ) {
			percentageComplete.text = numUntil+" CHALLENGE TO UNLOCK!";
		} else {
			percentageComplete.text = numUntil+" CHALLENGES TO UNLOCK!";
		}
	}
	
	/// <summary>
	/// Fills the first N stars for difficulty N from 1 to 5. Difficulty 6 and any other value match
	/// no branch, and stars past N are never assigned, so those keep their scene sprite.
	/// </summary>
	void SetupStars () {
		if (difficulty == 1) {
			star1.spriteName = "newStar_filled";
		} else if (difficulty == 2) {
			star1.spriteName = "newStar_filled";
			star2.spriteName = "newStar_filled";
		} else if (difficulty == 3) {
			star1.spriteName = "newStar_filled";
			star2.spriteName = "newStar_filled";
			star3.spriteName = "newStar_filled";
		} else if (difficulty == 4) {
			star1.spriteName = "newStar_filled";
			star2.spriteName = "newStar_filled";
			star3.spriteName = "newStar_filled";
			star4.spriteName = "newStar_filled";
		} else if (difficulty == 5) {
			star1.spriteName = "newStar_filled";
			star2.spriteName = "newStar_filled";
			star3.spriteName = "newStar_filled";
			star4.spriteName = "newStar_filled";
			star5.spriteName = "newStar_filled";
		}
	}
	
	/// <summary>
	/// Each level counts ten goals: its completion plus score, trick and skill-challenge goals 1 to 3.
	/// For example, 4 levels with 12 goals met gives 12/40 = 0.3, shown as 30%.
	/// </summary>
	void SetProgressSlider () {
		int numCompleted = 0;
		// The level count, multiplied by 10 goals per level to form the ratio's denominator.
		int numTotal = levelNames.Count;
		
		foreach (string levelIdentifier in levelNames) {
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_levelCompleted") == 1) {
				numCompleted ++;
			}
			// String plus int concatenates, so this reads "<level>_levelScore1"; only a stored
			// value of exactly 1 counts.
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_levelScore"+1) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_trickScore"+1) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_skillChallenge"+1) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_levelScore"+2) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_trickScore"+2) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_skillChallenge"+2) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_levelScore"+3) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_trickScore"+3) == 1) {
				numCompleted ++;
			}
			if (Prime31.P31Prefs.getInt(levelIdentifier+"_skillChallenge"+3) == 1) {
				numCompleted ++;
			}
		}
		
		// With no goals met, including an empty level list where numTotal is 0, this returns
		// before the division below, so it never divides by zero. The slider jumps to 0 without
		// animation and the percent label keeps its scene text.
		if (numCompleted == 0) {
			progressSlider.value = 0;
			return;
		}
		
		// Each level adds at most 10, so the ratio is at most 1. Both coroutines are started by
		// name with that ratio, so these strings must match the coroutine names.
		StartCoroutine("AnimateSlider", ((numCompleted)*1f)/(numTotal*10f));
		StartCoroutine("AnimatePercentComplete", ((numCompleted)*1f)/(numTotal*10f));
		
	}
	
	IEnumerator AnimateSlider (float target) {
		// deltaTime is sampled once, on the first frame, before the wait; the step
		// target/(60/timeMult) equals target*deltaTime. At 60 fps deltaTime is about 1/60, so
		// target 0.3 steps by 0.005 and the bar fills in about 60 frames, roughly one second.
		float timeMult = 60*Time.deltaTime;
		// The bar waits 0.7 s and the label 0.8 s, so the label starts just after the bar.
		yield return new WaitForSeconds(.7f);
		
		float i = 0;
		while (i <= target) {
			progressSlider.value = i;
			yield return null;
			i+=target/(60/timeMult);
		}
		// The loop stops once i passes target, so the last shown value is below it; this snaps the
		// bar to the exact ratio.
		progressSlider.value = target;
	}
	
	IEnumerator AnimatePercentComplete (float target) {
		float timeMult = 60*Time.deltaTime;
		float percentComplete = 0f;
		yield return new WaitForSeconds(.8f);
		
		float i = 0;
		while (i <= target) {
			percentComplete = (i*100)*1f;
			// Casting to int truncates, so a value of 0.456 shows as 45%.
			percentageComplete.text = ((int)percentComplete)+"% COMPLETE";
			yield return null;
			i+=target/(60/timeMult);
		}
		// Sets the final text from target itself, since the loop's last value falls short of it.
		percentageComplete.text = ((int)((target*100)))+"% COMPLETE";
	}
	
	/// <summary>
	/// NGUI calls OnClick on the object with the collider; a locked world disables that collider,
	/// so it gets no clicks.
	/// </summary>
	void OnClick () {
		// These GameManager fields are set before LoadScene so they are in place when the loading
		// scene starts; currentWorldNumber takes the difficulty value.
		GameManager.Instance.PreviousScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		GameManager.Instance.levelToLoad = "Level Select";
		GameManager.Instance.currentWorldNumber = difficulty;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading Scene");
	}
	
}
