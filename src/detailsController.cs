/*
 * Drives a level details panel: it shows a level's name, high score, four skill challenges and two
 * four-tier score targets (level score and trick score), and at the end of a run it animates
 * whatever progress that run added. Awake caches the UI components by object name;
 * UpdateDisplayedLevel loads a level's challenge data from GameManager and restores the ticks from
 * per-level P31Prefs keys; the tap handlers cycle the shown targets; PlayLevelClicked starts the
 * level; and EndOfLevelSequence saves the run and starts count-up and reveal coroutines.
 * levelData, levelName and the two current-displayed counters are shared by all of these, so
 * UpdateDisplayedLevel has to run before the tier setters, the tap handlers or PlayLevelClicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Prime31;

public class detailsController : MonoBehaviour
{
	
	//Store the level data
	LevelChallenge levelData;
	/// <summary>
	/// Prefix for every progress key read here, for example lName + "_highScore" or lName +
	/// "_trickScore3".
	/// </summary>
	string levelName;	//Used when jumping to next level
	
	//Score stuff
	int currentHighScore;
	/// <summary>
	/// Both controllers are assigned only outside the "Level Select" scene, and EndOfLevelSequence
	/// calls both of them.
	/// </summary>
	ScoreController scoreController;
	challengeController challengeController;
	
	//Level and high scores
	UILabel levelNameLabel;
	UILabel highScoreLabel;
	UILabel scoreLabel;
	UIButton highScoreLeaderboardButton;
	TweenScale highScoreLeaderboardTweenScale;

	//Tick stuff
	TweenScale levelScoreOneTickScale;
	TweenScale levelScoreTwoTickScale;
	TweenScale levelScoreThreeTickScale;
	TweenScale levelScoreFourTickScale;
	TweenScale trickScoreOneTickScale;
	TweenScale trickScoreTwoTickScale;
	TweenScale trickScoreThreeTickScale;
	TweenScale trickScoreFourTickScale;
	UISprite skillTickOne;
	UISprite skillTickTwo;
	UISprite skillTickThree;
	UISprite skillTickFour;
	UILabel levelScoreLabel;		//Cycle score labels
	UILabel trickScoreLabel;
	UILabel skillLabelOne;
	UILabel skillLabelTwo;
	UILabel skillLabelThree;
	UILabel skillLabelFour;
	public Color highlightColor;
	public Color whiteColor;
	public AudioSource updateSoundSource1;
	public AudioSource updateSoundSource2;
	public AudioSource updateSoundSource3;
	public AudioSource updateSoundSource4;
	public ParticleSystem levelScoreParticle1;
	public ParticleSystem levelScoreParticle2;
	public ParticleSystem levelScoreParticle3;
	public ParticleSystem levelScoreParticle4;
	public ParticleSystem trickScoreParticle1;
	public ParticleSystem trickScoreParticle2;
	public ParticleSystem trickScoreParticle3;
	public ParticleSystem trickScoreParticle4;
	public ParticleSystem skillParticle1;
	public ParticleSystem skillParticle2;
	public ParticleSystem skillParticle3;
	public ParticleSystem skillParticle4;

	//End of level spacer
	float endOfLevelUpdateSpacer = 0.5f;

	/// <summary>
	/// Index 1–4 of the trick target the label shows. 0 means tier 4 is complete, and in that state
	/// TrickScoreTapped does nothing. The level counter below works the same way.
	/// </summary>
	int currentTrickScoreDisplayed = 1;
	int currentLevelScoreDisplayed = 1;
	
	void Awake()
	{
		// GameObject.Find only matches active objects with the exact name. If a name is missing,
		// GetComponent is called on null and Awake throws, so these names must match the scene
		// hierarchy. Only "Level Score" is checked and may be absent.
		levelNameLabel = GameObject.Find("Level Name").GetComponent<UILabel>();
		GameObject sl = GameObject.Find("Level Score");
		if (sl != null) {
			scoreLabel = sl.GetComponent<UILabel>();
		}
		highScoreLabel = GameObject.Find("High Score").GetComponent<UILabel>();
		highScoreLeaderboardButton = GameObject.Find("High Score Leaderboard Button").GetComponent<UIButton>();
		// The button and its scale tween live on the same object.
		highScoreLeaderboardTweenScale = GameObject.Find("High Score Leaderboard Button").GetComponent<TweenScale>();
		levelScoreOneTickScale = GameObject.Find("Level Score Tick1_on").GetComponent<TweenScale>();
		levelScoreTwoTickScale = GameObject.Find("Level Score Tick2_on").GetComponent<TweenScale>();
		levelScoreThreeTickScale = GameObject.Find("Level Score Tick3_on").GetComponent<TweenScale>();
		levelScoreFourTickScale = GameObject.Find("Level Score Tick4_on").GetComponent<TweenScale>();
		trickScoreOneTickScale = GameObject.Find("Trick Score Tick1_on").GetComponent<TweenScale>();
		trickScoreTwoTickScale = GameObject.Find("Trick Score Tick2_on").GetComponent<TweenScale>();
		trickScoreThreeTickScale = GameObject.Find("Trick Score Tick3_on").GetComponent<TweenScale>();
		trickScoreFourTickScale = GameObject.Find("Trick Score Tick4_on").GetComponent<TweenScale>();
		skillTickOne = GameObject.Find("Skill One Tick").GetComponent<UISprite>();
		skillTickTwo = GameObject.Find("Skill Two Tick").GetComponent<UISprite>();
		skillTickThree = GameObject.Find("Skill Three Tick").GetComponent<UISprite>();
		skillTickFour = GameObject.Find("Skill Four Tick").GetComponent<UISprite>();
		levelScoreLabel = GameObject.Find("4. Level Score").GetComponent<UILabel>();
		trickScoreLabel = GameObject.Find("5. Trick Score").GetComponent<UILabel>();
		skillLabelOne = GameObject.Find("3. Skill One Text").GetComponent<UILabel>();
		skillLabelTwo = GameObject.Find("3. Skill Two Text").GetComponent<UILabel>();
		skillLabelThree = GameObject.Find("3. Skill Three Text").GetComponent<UILabel>();
		skillLabelFour = GameObject.Find("3. Skill Four Text").GetComponent<UILabel>();	
		// This key is built from GameManager.Instance.levelIdentifier because levelName is not set
		// yet. EndOfLevelSequence reads the value again using levelName.
		currentHighScore = P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_highScore");
		
		//Only get this if we're in game scene
		if (SceneManager.GetActiveScene().name != "Level Select") {
			scoreController = GameObject.Find("2. P3 Player").GetComponent<ScoreController>();
			challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
		}
	}
	
	/// <summary>
	/// Switches the panel to level lName and publishes its challenges to GameManager. With
	/// shouldUpdateText false, the challenge texts and their layout are kept and only the name, the
	/// high score and the ticks are refreshed.
	/// </summary>
	public void UpdateDisplayedLevel(string lName, bool shouldUpdateText)
	{
		//Reset the high score button
		ResetHighScoreButton();
		// Stops any count-up or reveal coroutine from an earlier level so it can't keep writing
		// into the labels after the switch.
		StopAllCoroutines();

		//Reset score label
		if (scoreLabel != null) {
			scoreLabel.text = string.Empty;
		}
		
		levelData = GameManager.Instance.ReturnChallengesForLevel(lName);
		// This is assigned even when the lookup returns null, so GameManager also holds no
		// challenges for an unknown name.
		GameManager.Instance.currentLevelChallenges = levelData;
		levelName = lName;

		// On an unknown name the method returns here, and the labels and ticks keep showing the
		// previous level.
		if(levelData == null)
		{
			Debug.Log("Level name not recognised");
			return;
		}
		
		levelNameLabel.text = I2.Loc.ScriptLocalization.Get("Level Names/lvl_" + levelData.levelWorld + "_" + levelData.levelNumber + "_name").ToUpper();
		string hsText = I2.Loc.ScriptLocalization.Get("Level Details/high_score");
		// The localized text holds a "{score}" placeholder, and the stored high score is
		// substituted into it.
		hsText = hsText.Replace("{score}", P31Prefs.getInt(lName + "_highScore").ToString());
		highScoreLabel.text = hsText; 
		
		//Only update the text when changing level
		if (shouldUpdateText) {

			skillLabelOne.text = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + levelData.levelWorld + "/Level_" + levelData.levelNumber + "_Challenge_1", true);
			skillLabelTwo.text = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + levelData.levelWorld + "/Level_" + levelData.levelNumber + "_Challenge_2", true);
			skillLabelThree.text = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + levelData.levelWorld + "/Level_" + levelData.levelNumber + "_Challenge_3", true);
			skillLabelFour.text = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + levelData.levelWorld + "/Level_" + levelData.levelNumber + "_Challenge_4", true);

			//Work out the height of the labels
			skillLabelOne.height = (int)NGUIText.CalculatePrintedSize(skillLabelOne.processedText).y;
			skillLabelTwo.height = (int)NGUIText.CalculatePrintedSize(skillLabelTwo.processedText).y;
			skillLabelThree.height = (int)NGUIText.CalculatePrintedSize(skillLabelThree.processedText).y;
			skillLabelFour.height = (int)NGUIText.CalculatePrintedSize(skillLabelFour.processedText).y;

			//Set the other labels positions
			int padding = ((310 - (skillLabelOne.height + skillLabelTwo.height + skillLabelThree.height + skillLabelFour.height))/4);
			skillLabelOne.height = skillLabelOne.height + padding;
			skillLabelTwo.height = skillLabelTwo.height + padding;
			skillLabelThree.height = skillLabelThree.height + padding;
			skillLabelFour.height = skillLabelFour.height + padding;
			// Only label one keeps its position. Each later label goes below the previous one by
			// that label's padded height plus 35. Example: label one at y = 0 with height 75 puts
			// label two at y = -110.
			skillLabelTwo.transform.localPosition = new Vector3(skillLabelTwo.transform.localPosition.x, skillLabelOne.transform.localPosition.y - skillLabelOne.height - 35, skillLabelTwo.transform.localPosition.z);
			skillLabelThree.transform.localPosition = new Vector3(skillLabelThree.transform.localPosition.x, skillLabelTwo.transform.localPosition.y - skillLabelTwo.height - 35, skillLabelThree.transform.localPosition.z);
			skillLabelFour.transform.localPosition = new Vector3(skillLabelFour.transform.localPosition.x, skillLabelThree.transform.localPosition.y - skillLabelThree.height - 35, skillLabelFour.transform.localPosition.z);
		}
		
		//Tick the sections as necessary
		TurnOnTick(skillTickOne, P31Prefs.getInt(lName + "_skillChallenge1"));
		TurnOnTick(skillTickTwo, P31Prefs.getInt(lName + "_skillChallenge2"));
		TurnOnTick(skillTickThree, P31Prefs.getInt(lName + "_skillChallenge3"));
		TurnOnTick(skillTickFour, P31Prefs.getInt(lName + "_skillChallenge4"));
		
		// Resets to tier 0 first, then applies each stored tier in ascending order without
		// animation, so the last tier applied decides the label. Example: with tiers 1 and 2
		// stored, the label ends on trickScore3 and currentTrickScoreDisplayed is 3.
		SetTrickScoreCompleted(0, false);
		if (P31Prefs.getInt(lName + "_trickScore" + 1) == 1) { SetTrickScoreCompleted(1, false); }
		if (P31Prefs.getInt(lName + "_trickScore" + 2) == 1) { SetTrickScoreCompleted(2, false); }
		if (P31Prefs.getInt(lName + "_trickScore" + 3) == 1) { SetTrickScoreCompleted(3, false); }
		if (P31Prefs.getInt(lName + "_trickScore" + 4) == 1) { SetTrickScoreCompleted(4, false); }
		
		SetLevelScoreCompleted(0, false);
		if (P31Prefs.getInt(lName + "_levelScore" + 1) == 1) { SetLevelScoreCompleted(1, false);}
		if (P31Prefs.getInt(lName + "_levelScore" + 2) == 1) { SetLevelScoreCompleted(2, false);}
		if (P31Prefs.getInt(lName + "_levelScore" + 3) == 1) { SetLevelScoreCompleted(3, false);}
		if (P31Prefs.getInt(lName + "_levelScore" + 4) == 1) { SetLevelScoreCompleted(4, false);}
	}
	
	/// <summary>
	/// Any value other than 0 or 1 leaves the sprite as it was.
	/// </summary>
	void TurnOnTick(UISprite sprite, int on)
	{
		if(on == 1)
		{
			sprite.spriteName = "circle_filled";
		}
		else if(on == 0)
		{
			sprite.spriteName = "circle_empty";
		}
	}
	
	/// <summary>
	/// Activates the particle's GameObject before Play, because a particle system on an inactive
	/// object doesn't run.
	/// </summary>
	void AnimateTick(ParticleSystem anim)
	{
		anim.gameObject.SetActive(true);
		anim.Play();
	}	
	
	/// <summary>
	/// Uses the levelName set by the last UpdateDisplayedLevel call and fetches its challenges
	/// again. That name has to be recognised, because levelFileName is read from the result without
	/// a null check.
	/// </summary>
	public void PlayLevelClicked()
	{	
		GameManager.Instance.lastPlayedLevel = levelName;
		GameManager.Instance.PreviousScene = SceneManager.GetActiveScene().name;
		GameManager.Instance.currentLevelChallenges = GameManager.Instance.ReturnChallengesForLevel(levelName);
		GameManager.Instance.levelIdentifier = levelName;
		GameManager.Instance.levelToLoad = GameManager.Instance.currentLevelChallenges.levelFileName;
		// All the GameManager fields above are set before the scene load, because this component
		// goes away with the current scene.
		SceneManager.LoadScene("Loading Scene");
	}

	/// <summary>
	/// tier is how many tiers are reached. 0 resets the ticks. For a tier of 1 to 3, that tier's
	/// tick is shown and the label moves on to the target of tier + 1. For 4, tick 4 is shown, the
	/// label loses its target and taps stop cycling. withAnim plays the tween and particles.
	/// Without it the scale is snapped to 0 or 1.
	/// </summary>
	void SetLevelScoreCompleted(int tier, bool withAnim)
	{
		// Tier 0 shows the first target. Without animation it snaps all four ticks to scale zero;
		// with animation it rewinds their tweens instead.
		if (tier == 0) {
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([f18729] ★ [-]" + levelData.levelScore1.ToString() + ")";
			currentLevelScoreDisplayed = 1;
			
			if (!withAnim) {
				levelScoreOneTickScale.transform.localScale = Vector3.zero;
				levelScoreTwoTickScale.transform.localScale = Vector3.zero;
				levelScoreThreeTickScale.transform.localScale = Vector3.zero;
				levelScoreFourTickScale.transform.localScale = Vector3.zero;
			}
			else {
				levelScoreOneTickScale.ResetToBeginning();
				levelScoreTwoTickScale.ResetToBeginning();
				levelScoreThreeTickScale.ResetToBeginning();
				levelScoreFourTickScale.ResetToBeginning();
			}
		}
		
		else if (tier == 1) {
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([A7A7A7] ★ [-]" + levelData.levelScore2.ToString() + ")";
			currentLevelScoreDisplayed = 2;

			if (!withAnim) {
				levelScoreOneTickScale.transform.localScale = Vector3.one;
			}
			else {
				levelScoreOneTickScale.PlayForward();
				levelScoreParticle1.gameObject.SetActive(true);
				levelScoreParticle1.Play();
			}
		}
		
		else if (tier == 2) {
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([f1d229] ★ [-]" + levelData.levelScore3.ToString() + ")";
			currentLevelScoreDisplayed = 3;

			if (!withAnim) {
				levelScoreTwoTickScale.transform.localScale = Vector3.one;
			}
			else {
				levelScoreTwoTickScale.PlayForward();
				levelScoreParticle2.gameObject.SetActive(true);
				levelScoreParticle2.Play();
			}
		}
		
		else if (tier == 3) {
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([74C4D4] ★ [-]" + levelData.levelScore4.ToString() + ")";
			currentLevelScoreDisplayed = 4;

			if (!withAnim) {
				levelScoreThreeTickScale.transform.localScale = Vector3.one;
			}
			else {
				levelScoreThreeTickScale.PlayForward();
				levelScoreParticle3.gameObject.SetActive(true);
				levelScoreParticle3.Play();
			}
		}
		else if (tier == 4) {
			//Enter complete label text
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score");
			currentLevelScoreDisplayed = 0;
			
			//Enter last section complete
			if (!withAnim) {
				levelScoreFourTickScale.transform.localScale = Vector3.one;
			}
			else {
				levelScoreFourTickScale.PlayForward();
				levelScoreParticle4.gameObject.SetActive(true);
				levelScoreParticle4.Play();
			}
		}
	}

	/// <summary>
	/// Cycles the label through the four targets, 1→2→3→4→1, whether or not they have been reached.
	/// When the counter is 0, after tier 4, taps have no effect.
	/// </summary>
	public void LevelScoreTapped()
	{
		if (currentLevelScoreDisplayed == 1) {
			//Update label text
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([A7A7A7] ★ [-]" + levelData.levelScore2.ToString() + ")";
			currentLevelScoreDisplayed = 2;
		}
		else if (currentLevelScoreDisplayed == 2) {
			//Update label text
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([f1d229] ★ [-]" + levelData.levelScore3.ToString() + ")";
			currentLevelScoreDisplayed = 3;
		} 
		else if (currentLevelScoreDisplayed == 3) {
			//Update label text
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([74C4D4] ★ [-]" + levelData.levelScore4.ToString() + ")";
			currentLevelScoreDisplayed = 4;
		}
		else if (currentLevelScoreDisplayed == 4) {
			//Update label text
			levelScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/level_score") + " ([f18729] ★ [-]" + levelData.levelScore1.ToString() + ")";
			currentLevelScoreDisplayed = 1;
		}
	}
	
	/// <summary>
	/// Uses the same tier scheme as SetLevelScoreCompleted, applied to the trick targets, the trick
	/// tick tweens and the trick particles.
	/// </summary>
	void SetTrickScoreCompleted(int tier, bool withAnim)
	{
		if (tier == 0) {
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([f18729] ★ [-]" + levelData.trickScore1.ToString() + ")";
			currentTrickScoreDisplayed = 1;
			
			if (!withAnim) {
				trickScoreOneTickScale.transform.localScale = Vector3.zero;
				trickScoreTwoTickScale.transform.localScale = Vector3.zero;
				trickScoreThreeTickScale.transform.localScale = Vector3.zero;
				trickScoreFourTickScale.transform.localScale = Vector3.zero;
			}
			else {
				trickScoreOneTickScale.ResetToBeginning();
				trickScoreTwoTickScale.ResetToBeginning();
				trickScoreThreeTickScale.ResetToBeginning();
				trickScoreFourTickScale.ResetToBeginning();
			}
		}
		
		else if (tier == 1) {
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([A7A7A7] ★ [-]" + levelData.trickScore2.ToString() + ")";
			currentTrickScoreDisplayed = 2;

			if (!withAnim) {
				trickScoreOneTickScale.transform.localScale = Vector3.one;
			}
			else {
				trickScoreOneTickScale.PlayForward();
				trickScoreParticle1.gameObject.SetActive(true);
				trickScoreParticle1.Play();
			}
		}
		
		else if (tier == 2) {
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([f1d229] ★ [-]" + levelData.trickScore3.ToString() + ")";
			currentTrickScoreDisplayed = 3;

			if (!withAnim) {
				trickScoreTwoTickScale.transform.localScale = Vector3.one;
			}
			else {
				trickScoreTwoTickScale.PlayForward();
				trickScoreParticle2.gameObject.SetActive(true);
				trickScoreParticle2.Play();
			}
		}

		else if (tier == 3) {
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([74C4D4] ★ [-]" + levelData.trickScore4.ToString() + ")";
			currentTrickScoreDisplayed = 4;

			if (!withAnim) {
				trickScoreThreeTickScale.transform.localScale = Vector3.one;
			}
			else {
				trickScoreThreeTickScale.PlayForward();
				trickScoreParticle3.gameObject.SetActive(true);
				trickScoreParticle3.Play();
			}
		}
		else if (tier == 4) {
			//Enter complete label text
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score");
			currentTrickScoreDisplayed = 0;
			
			//Enter last section complete
			if (!withAnim) {
				trickScoreFourTickScale.transform.localScale = Vector3.one;
			}
			else {
				trickScoreFourTickScale.PlayForward();
				trickScoreParticle4.gameObject.SetActive(true);
				trickScoreParticle4.Play();
			}
		}
	}

	/// <summary>
	/// Works like LevelScoreTapped, cycling the trick targets instead.
	/// </summary>
	public void TrickScoreTapped()
	{
		if (currentTrickScoreDisplayed == 1) {
			//Update label text
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([A7A7A7] ★ [-]" + levelData.trickScore2.ToString() + ")";
			currentTrickScoreDisplayed = 2;
		}
		else if (currentTrickScoreDisplayed == 2) {
			//Update label text
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([f1d229] ★ [-]" + levelData.trickScore3.ToString() + ")";
			currentTrickScoreDisplayed = 3;
		} 
		else if (currentTrickScoreDisplayed == 3) {
			//Update label text
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([74C4D4] ★ [-]" + levelData.trickScore4.ToString() + ")";
			currentTrickScoreDisplayed = 4;
		}
		else if (currentTrickScoreDisplayed == 4) {
			//Update label text
			trickScoreLabel.text = I2.Loc.ScriptLocalization.Get("Level Details/trick_score") + " ([f18729] ★ [-]" + levelData.trickScore1.ToString() + ")";
			currentTrickScoreDisplayed = 1;
		}
	}

	/// <summary>
	/// Marks a new high score by recolouring the leaderboard button and playing its scale tween
	/// forward.
	/// </summary>
	void HighlightHighScoreButton()
	{
		highScoreLeaderboardButton.defaultColor = GameManager.Instance.uiColors.red;
		highScoreLeaderboardTweenScale.PlayForward();
	}

	/// <summary>
	/// Reverts the button colour, rewinds its tween and disables it, so it doesn't replay on its
	/// own. The null checks let this run even when those objects weren't found.
	/// </summary>
	void ResetHighScoreButton()
	{
		if (highScoreLeaderboardButton != null) {
			highScoreLeaderboardButton.defaultColor = GameManager.Instance.uiColors.offWhite;
		}
		
		if (highScoreLeaderboardTweenScale != null) {
			highScoreLeaderboardTweenScale.ResetToBeginning();
			highScoreLeaderboardTweenScale.enabled = false;
		}
	}

	/// <summary>
	/// Counts the high score label up from near 0 to the run's score in 120 steps, filling the
	/// localized template each step.
	/// </summary>
	IEnumerator UpdateHighScore()
	{
		string highscoreLabelText = I2.Loc.ScriptLocalization.Get("Level Details/high_score");
		int highScore = scoreController.GetLevelScore();
		int displayedScore = 0;
		for (int i = 1; i <= 120; i++) {

			// The float division makes each step a fraction of the score, truncated to an int.
			// Example with a score of 1000: i = 1 gives 8, i = 60 gives 500, and i = 120 gives
			// exactly 1000, so the count always ends on the real score.
			displayedScore = (int) (highScore * (i/120f) );
			highScoreLabel.text = highscoreLabelText.Replace("{score}", displayedScore.ToString());

			// Waits two fixed updates per step, so the count takes 240 fixed steps and its speed
			// follows the physics timestep.
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Runs the same 120-step count-up into scoreLabel as plain digits, without a template.
	/// </summary>
	IEnumerator UpdateLevelScore()
	{
		int highScore = scoreController.GetLevelScore();
		int displayedScore = 0;
		for (int i = 1; i <= 120; i++) {
			
			displayedScore = (int) (highScore * (i/120f) );
			scoreLabel.text = displayedScore.ToString();
			
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Called when a run ends. It saves the score, may celebrate a new high score, starts the score
	/// count-up, and then animates only the challenge keys that saving the challenges changed.
	/// </summary>
	public void EndOfLevelSequence()
	{
		// Read before SaveHighScore, so the comparison below uses the value stored before this
		// run.
		currentHighScore = P31Prefs.getInt(levelName + "_highScore");
		scoreController.SaveHighScore();
		
		bool megaPowerUsed = false;
		
		//Check to see if megaPower is used - if it's been activated
		if (PlayerPrefs.GetInt("glitchModeEnabled") == 1 || PlayerPrefs.GetInt("megaSpinEnabled") == 1 || PlayerPrefs.GetInt("megaFlipEnabled") == 1 || PlayerPrefs.GetInt("megaBoostEnabled") == 1)
			megaPowerUsed = true;
		
		//Is this a highscore, and have mega power up been used
		if (scoreController.GetLevelScore() > currentHighScore && !megaPowerUsed)
		{
			HighlightHighScoreButton();
			
			// The count-ups are started by name and run at the same time as the reveal coroutine.
			StartCoroutine("UpdateHighScore");
		}
		
		StartCoroutine("UpdateLevelScore");

		//Get current completion data
		int prevLevelCompleted = P31Prefs.getInt(levelName + "_levelCompleted");
		int prevlevelScore1Completed = P31Prefs.getInt(levelName + "_levelScore1");
		int prevlevelScore2Completed = P31Prefs.getInt(levelName + "_levelScore2");
		int prevlevelScore3Completed = P31Prefs.getInt(levelName + "_levelScore3");
		int prevlevelScore4Completed = P31Prefs.getInt(levelName + "_levelScore4");
		int prevtrickScore1Completed = P31Prefs.getInt(levelName + "_trickScore1");
		int prevtrickScore2Completed = P31Prefs.getInt(levelName + "_trickScore2");
		int prevtrickScore3Completed = P31Prefs.getInt(levelName + "_trickScore3");
		int prevtrickScore4Completed = P31Prefs.getInt(levelName + "_trickScore4");
		int prevskillchallenge1Completed = P31Prefs.getInt(levelName + "_skillChallenge1");
		int prevskillchallenge2Completed = P31Prefs.getInt(levelName + "_skillChallenge2");
		int prevskillchallenge3Completed = P31Prefs.getInt(levelName + "_skillChallenge3");
		int prevskillchallenge4Completed = P31Prefs.getInt(levelName + "_skillChallenge4");

		challengeController.SaveCompletedChallenges();
		
		//Get new completion data
		int postLevelCompleted = P31Prefs.getInt(levelName + "_levelCompleted");
		int postlevelScore1Completed = P31Prefs.getInt(levelName + "_levelScore1");
		int postlevelScore2Completed = P31Prefs.getInt(levelName + "_levelScore2");
		int postlevelScore3Completed = P31Prefs.getInt(levelName + "_levelScore3");
		int postlevelScore4Completed = P31Prefs.getInt(levelName + "_levelScore4");
		int posttrickScore1Completed = P31Prefs.getInt(levelName + "_trickScore1");
		int posttrickScore2Completed = P31Prefs.getInt(levelName + "_trickScore2");
		int posttrickScore3Completed = P31Prefs.getInt(levelName + "_trickScore3");
		int posttrickScore4Completed = P31Prefs.getInt(levelName + "_trickScore4");
		int postskillchallenge1Completed = P31Prefs.getInt(levelName + "_skillChallenge1");
		int postskillchallenge2Completed = P31Prefs.getInt(levelName + "_skillChallenge2");
		int postskillchallenge3Completed = P31Prefs.getInt(levelName + "_skillChallenge3");
		int postskillchallenge4Completed = P31Prefs.getInt(levelName + "_skillChallenge4");
		
		//Compare the previous and post completions and update accordingly
		bool levelCompleted = false;
		bool levelScore1Completed = false;
		bool levelScore2Completed = false;
		bool levelScore3Completed = false;
		bool levelScore4Completed = false;
		bool trickScore1Completed = false;
		bool trickScore2Completed = false;
		bool trickScore3Completed = false;
		bool trickScore4Completed = false;
		bool skillchallenge1Completed = false;
		bool skillchallenge2Completed = false;
		bool skillchallenge3Completed = false;
		bool skillchallenge4Completed = false;

		// A key counts as changed if its value differs in either direction.
		if (prevLevelCompleted != postLevelCompleted) { levelCompleted = true; }
		if (prevlevelScore1Completed != postlevelScore1Completed) { levelScore1Completed = true; }
		if (prevlevelScore2Completed != postlevelScore2Completed) { levelScore2Completed = true; }
		if (prevlevelScore3Completed != postlevelScore3Completed) { levelScore3Completed = true; }
		if (prevlevelScore4Completed != postlevelScore4Completed) { levelScore4Completed = true; }
		if (prevtrickScore1Completed != posttrickScore1Completed) { trickScore1Completed = true; }
		if (prevtrickScore2Completed != posttrickScore2Completed) { trickScore2Completed = true; }
		if (prevtrickScore3Completed != posttrickScore3Completed) { trickScore3Completed = true; }
		if (prevtrickScore4Completed != posttrickScore4Completed) { trickScore4Completed = true; }
		if (prevskillchallenge1Completed != postskillchallenge1Completed) { skillchallenge1Completed = true; }
		if (prevskillchallenge2Completed != postskillchallenge2Completed) { skillchallenge2Completed = true; }
		if (prevskillchallenge3Completed != postskillchallenge3Completed) { skillchallenge3Completed = true; }
		if (prevskillchallenge4Completed != postskillchallenge4Completed) { skillchallenge4Completed = true; }

		StartCoroutine(UpdateProgress(levelCompleted, levelScore1Completed, levelScore2Completed, levelScore3Completed, levelScore4Completed, trickScore1Completed, trickScore2Completed, trickScore3Completed, trickScore4Completed, skillchallenge1Completed, skillchallenge2Completed, skillchallenge3Completed, skillchallenge4Completed));
	}

	/// <summary>
	/// Reveals the changes one step at a time, waiting endOfLevelUpdateSpacer before each step.
	/// Example: if level tier 1 and trick tier 2 changed, it waits 0.5 s, shows level tick 1, waits
	/// again, then shows trick tick 2.
	/// </summary>
	IEnumerator UpdateProgress(bool levelCompleted, bool levelScore1Completed, bool levelScore2Completed, bool levelScore3Completed, bool levelScore4Completed, bool trickScore1Completed, bool trickScore2Completed, bool trickScore3Completed, bool trickScore4Completed, bool skillchallenge1Completed, bool skillchallenge2Completed, bool skillchallenge3Completed, bool skillchallenge4Completed)
	{
		//Level scores
		if (levelScore1Completed || trickScore1Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			if (levelScore1Completed) {
				updateSoundSource1.Play();
				SetLevelScoreCompleted(1, true); 
			}
			if (trickScore1Completed) {
				updateSoundSource1.Play();
				SetTrickScoreCompleted(1, true); 
			}
		}
		if (levelScore2Completed || trickScore2Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			if (levelScore2Completed) {
				updateSoundSource2.Play();
				SetLevelScoreCompleted(2, true); 
			}
			if (trickScore2Completed) {
				updateSoundSource2.Play();
				SetTrickScoreCompleted(2, true); 
			}
		}
		if (levelScore3Completed || trickScore3Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			if (levelScore3Completed) {
				updateSoundSource3.Play();
				SetLevelScoreCompleted(3, true); 
			}
			if (trickScore3Completed) {
				updateSoundSource3.Play();
				SetTrickScoreCompleted(3, true); 
			}
		}
		if (levelScore4Completed || trickScore4Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			if (levelScore4Completed) {
				updateSoundSource4.Play();
				SetLevelScoreCompleted(4, true);
			}
			if (trickScore4Completed) {
				updateSoundSource4.Play();
				SetTrickScoreCompleted(4, true);
			}
		}
		//Skill challenges 
		if (skillchallenge1Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			updateSoundSource4.Play();
			TurnOnTick(skillTickOne, 1);
			AnimateTick(skillParticle1);
		}
		if (skillchallenge2Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			updateSoundSource4.Play();
			TurnOnTick(skillTickTwo, 1);
			AnimateTick(skillParticle2);
		}
		if (skillchallenge3Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			updateSoundSource4.Play();
			TurnOnTick(skillTickThree, 1);
			AnimateTick(skillParticle3);
		}
		if (skillchallenge4Completed) {
			yield return new WaitForSeconds(endOfLevelUpdateSpacer);
			updateSoundSource4.Play();
			TurnOnTick(skillTickFour, 1);
			AnimateTick(skillParticle4);
		}
	}
}
