/*
 * Sets up one level button, keyed by its GameObject's name, which is both the challengeDictionary
 * key and the prefix of its saved progress keys. Start shows the level name and builds the colour
 * palette. It unlocks the button if it is the world's first level or the previous level's
 * completion flag is 1; otherwise it greys the progress sprite and shows a lock. An unlocked
 * button sums saved goal flags into a percentage, shows it, and colours the progress sprite by
 * band.
 */
using UnityEngine;

public class levelNameSetter : MonoBehaviour {
	
	private float percentageComplete;
	private UILabel levelNameLabel;
	private UILabel levelPercentageLabel;
	private BoxCollider buttonCollider;
	private UISprite lockSprite;
	private UISprite percentageSprite;
	
	private Color red;
	private Color orange;
	private Color yellow;
	private Color green;
	private Color grey;

	// Use this for initialization
	void Start () {
		levelNameLabel = transform.Find ("Label").GetComponent<UILabel>();
		levelPercentageLabel = transform.Find ("Percent").GetComponent<UILabel>();
		percentageSprite = transform.Find ("Progress Sprite").GetComponent<UISprite>();
		lockSprite = transform.Find ("Lock Sprite").GetComponent<UISprite>();
		buttonCollider = transform.Find ("Button").GetComponent<BoxCollider>();
		
		LevelChallenge curChal;
		// On a missing key, TryGetValue sets curChal to null.
		GameManager.Instance.challengeDictionary.TryGetValue(gameObject.name, out curChal);
		levelNameLabel.text = curChal.levelName;
		// Must run before either branch below, since DisableButton and SetLabelColor read these
		// fields; unset Color fields are all zeros.
		SetupColors();
		
		//If it's the first level in the World, then the button is enabled
		if (curChal.levelNumber == 1) {
			SetupButton();
		//if the previous level is completed, then the button is enabled
		} else if (Prime31.P31Prefs.getInt("lvl_"+curChal.levelWorld+"_"+(curChal.levelNumber-1)+"_levelCompleted", 0) == 1) {
			SetupButton();
		//otherwise, the button is disabled
		} else {
			DisableButton();
		}
		
	}
	
	void DisableButton () {
		levelPercentageLabel.enabled = false;
		buttonCollider.enabled = false;
		percentageSprite.color = grey;
		lockSprite.enabled = true;
	}
	
	void SetupButton () {
		// SetPercentage must run first because SetLabelColor picks the colour from
		// percentageComplete.
		SetPercentage ();
		SetLabelColor ();
	}
	
	void SetPercentage () {
		int completed = Prime31.P31Prefs.getInt(this.gameObject.name+"_levelCompleted", 0);
		int levelScore1 = Prime31.P31Prefs.getInt(this.gameObject.name+"_levelScore1", 0);
		int levelScore2 = Prime31.P31Prefs.getInt(this.gameObject.name+"_levelScore2", 0);
		int levelScore3 = Prime31.P31Prefs.getInt(this.gameObject.name+"_levelScore3", 0);
		int levelScore4 = Prime31.P31Prefs.getInt(this.gameObject.name+"_levelScore4", 0);
		int trickScore1 = Prime31.P31Prefs.getInt(this.gameObject.name+"_trickScore1", 0);
		int trickScore2 = Prime31.P31Prefs.getInt(this.gameObject.name+"_trickScore2", 0);
		int trickScore3 = Prime31.P31Prefs.getInt(this.gameObject.name+"_trickScore3", 0);
		int trickScore4 = Prime31.P31Prefs.getInt(this.gameObject.name+"_trickScore4", 0);
		int skillChallenge1 = Prime31.P31Prefs.getInt(this.gameObject.name+"_skillChallenge1", 0);
		int skillChallenge2 = Prime31.P31Prefs.getInt(this.gameObject.name+"_skillChallenge2", 0);
		int skillChallenge3 = Prime31.P31Prefs.getInt(this.gameObject.name+"_skillChallenge3", 0);
		
		// Twelve stored values are summed as they are, so the sum counts goals only if each is 0
		// or 1; missing keys default to 0.
		int numComplete = completed + levelScore1 + levelScore2 + levelScore3 + levelScore4 + trickScore1 + trickScore2 + trickScore3 + trickScore4 + skillChallenge1 + skillChallenge2 + skillChallenge3;
		// Divides by 10 goals per level, e.g. 5 flags set gives 50.
		percentageComplete = (numComplete/10f) * 100f;
		
		// Prints the float with no percent sign, e.g. "50".
		levelPercentageLabel.text = percentageComplete.ToString();
	}
	
	void SetupColors () {
		red = new Color (221/255f, 91/255f,77/255f);
		orange = new Color (218/255f, 144/255f, 78/255f);
		yellow = new Color (218/255f, 208/255f, 78/255f);
		green = new Color (74/255f, 177/255f, 157/255f);
		grey = new Color (140/255f, 140/255f, 140/255f);
	}
	
	void SetLabelColor () {
		// Bands include their lower bound: 24.9 is red, 25 orange, 50 yellow, 75 and above green.
		if (percentageComplete < 25) {
			percentageSprite.color = red;
		} else if (percentageComplete < 50) {
			percentageSprite.color = orange;
		} else if (percentageComplete < 75) {
			percentageSprite.color = yellow;
		} else {
			percentageSprite.color = green;
		}
	}
	
}
