/*
 * Holds game-wide state in one persistent MonoBehaviour reached through the static Instance, and
 * answers progress questions from stored challenge flags. Awake builds a dictionary from sixty
 * Inspector-assigned LevelChallenge fields keyed lvl_world_level. It then sorts those keys into
 * six per-world lists by each challenge's levelWorld, builds the unlock list with its thresholds,
 * and syncs option flags from PlayerPrefs. The counting methods read twelve 0/1 flags per level
 * from P31Prefs, under keys such as lvl_2_7_skillChallenge3, and sum them over all levels, one
 * world or one level. The many plain properties are shared state that other code sets and reads
 * across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Prime31;

//Overarching class that manages high-level data. Instance can be called from anywhere.

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Each flag ticked in the Inspector makes SetDebugUnlocks write 1 to a matching P31Prefs key
	/// on every Awake; unticking one later does not clear a value already stored.
	/// </summary>
	[Header("Unlocks For DEBUG")]
	public bool advancedGrindsUnlocked;
	public bool boostRacerUnlocked;
	public bool bigHeadModeUnlocked;
	public bool glitchModeUnlocked;
	public bool world2Unlocked;
	public bool world3Unlocked;
	public bool world4Unlocked;
	public bool world5Unlocked;
	public bool world6Unlocked;

	/// <summary>
	/// advancedGrindsEnabled, _180sEnabled and bigHeadModeEnabled are overwritten from PlayerPrefs
	/// by UpdateOptionsBools, and recordingEnabled is overwritten in Awake, so Inspector values for
	/// these four do not survive startup.
	/// </summary>
	[Header("Options")]
	public bool advancedGrindsEnabled;
	public bool _180sEnabled;
	public bool bigHeadModeEnabled;
	public bool megaBoostEnabled;
	public bool megaSpinEnabled;
	public bool megaFlipEnabled;
	public bool recordingEnabled;
	/// <summary>
	/// Both default to true, so their P31Prefs keys are written as 1 on every Awake unless they are
	/// cleared in the Inspector.
	/// </summary>
	public bool oppoSpinUnlocked = true;
	public bool t2t3tricksUnlocked = true;


	public BikeVerts bikeVerts;
	public UIColors uiColors;

	public int targetTestWorld;
	public int targetTestLevel;

	[Header("Character order")]
	public int[] characterOrder;


	[Header("Bike Colors")]
	public BikeColorway defaultBikeColor;

	[Header("Animation Curves")]
	public AnimationCurve inCurve;
	public AnimationCurve outCurve;


	/// <summary>
	/// Set by the first GameManager to run Awake; several methods below read Instance's data rather
	/// than their own, so they act on the singleton's collections even when called on another copy.
	/// </summary>
	public static GameManager Instance;

	public string currentCharacterName {get;set;}
	public bool topTextShouldBeHighlighted {get;set;}
	public int currentWorldNumber {get;set;}
	public int challengesTilNextUnlock{ get; set; }

	/// <summary>
	/// Rebuilt by CreateUnlockChallenges in Awake, so any list set in the Inspector is replaced.
	/// </summary>
	public List<GameUnlock> gameUnlocks;


	//Menu
	public bool inGameButtonsEnabled {get;set;}
	public bool tutorialDisplayInProgress {get;set;}

	//Menu Navigation
	public bool isTutorialLevel {get;set;}

	//Audio
	public bool menuMusicIsFading {get;set;}

	//Level Controller
	public int difficultyToLoad {get;set;}
	public string levelToLoad {get;set;}
	public string lastPlayedLevel {get;set;}
	public bool isPaused {get;set;}

	//Info Modal
	public bool shouldDisplayInfoAtStart {get;set;}
	[Header("Level Challenges")]
	public string PreviousScene;

	//Challenges
	private List<LevelChallenge> levelChallenges;
	private List<string> levelNames;

	public LevelChallenge currentLevelChallenges{ get; set; }
	public string levelIdentifier{ get; set; }
	/// <summary>
	/// Keyed by the lvl_world_level names that also prefix every P31Prefs flag key, so these keys
	/// are what tie a LevelChallenge to its stored progress.
	/// </summary>
	public Dictionary<string, LevelChallenge> challengeDictionary;

	/// <summary>
	/// Created empty in Awake; each entry pairs a string with a float.
	/// </summary>
	public List<KeyValuePair<string,float>> messageQueue {get;set;}

	//Public Variables
	public Vector3 panelPosition {get;set;}
	public Vector2 clippingPanelPosition {get;set;}
	public Vector3 springPanelPosition {get;set;}
	
	public bool isIpad {get;set;}


	/// <summary>
	/// All sixty must be assigned in the Inspector: PopulateDifficulties reads levelWorld from
	/// every value, and an unassigned field gives a null entry that throws there.
	/// </summary>
	public LevelChallenge lvl_1_1;
	public LevelChallenge lvl_1_2;
	public LevelChallenge lvl_1_3;
	public LevelChallenge lvl_1_4;
	public LevelChallenge lvl_1_5;
	public LevelChallenge lvl_1_6;
	public LevelChallenge lvl_1_7;
	public LevelChallenge lvl_1_8;
	public LevelChallenge lvl_1_9;
	public LevelChallenge lvl_1_10;

	public LevelChallenge lvl_2_1;
	public LevelChallenge lvl_2_2;
	public LevelChallenge lvl_2_3;
	public LevelChallenge lvl_2_4;
	public LevelChallenge lvl_2_5;
	public LevelChallenge lvl_2_6;
	public LevelChallenge lvl_2_7;
	public LevelChallenge lvl_2_8;
	public LevelChallenge lvl_2_9;
	public LevelChallenge lvl_2_10;

	public LevelChallenge lvl_3_1;
	public LevelChallenge lvl_3_2;
	public LevelChallenge lvl_3_3;
	public LevelChallenge lvl_3_4;
	public LevelChallenge lvl_3_5;
	public LevelChallenge lvl_3_6;
	public LevelChallenge lvl_3_7;
	public LevelChallenge lvl_3_8;
	public LevelChallenge lvl_3_9;
	public LevelChallenge lvl_3_10;

	public LevelChallenge lvl_4_1;
	public LevelChallenge lvl_4_2;
	public LevelChallenge lvl_4_3;
	public LevelChallenge lvl_4_4;
	public LevelChallenge lvl_4_5;
	public LevelChallenge lvl_4_6;
	public LevelChallenge lvl_4_7;
	public LevelChallenge lvl_4_8;
	public LevelChallenge lvl_4_9;
	public LevelChallenge lvl_4_10;

	public LevelChallenge lvl_5_1;
	public LevelChallenge lvl_5_2;
	public LevelChallenge lvl_5_3;
	public LevelChallenge lvl_5_4;
	public LevelChallenge lvl_5_5;
	public LevelChallenge lvl_5_6;
	public LevelChallenge lvl_5_7;
	public LevelChallenge lvl_5_8;
	public LevelChallenge lvl_5_9;
	public LevelChallenge lvl_5_10;

	public LevelChallenge lvl_6_1;
	public LevelChallenge lvl_6_2;
	public LevelChallenge lvl_6_3;
	public LevelChallenge lvl_6_4;
	public LevelChallenge lvl_6_5;
	public LevelChallenge lvl_6_6;
	public LevelChallenge lvl_6_7;
	public LevelChallenge lvl_6_8;
	public LevelChallenge lvl_6_9;
	public LevelChallenge lvl_6_10;


	/// <summary>
	/// Filled by PopulateDifficulties according to each challenge's levelWorld, not the world
	/// number in its key, so a challenge asset can place a key in another world's list.
	/// </summary>
	public List<string> difficulty1_Challenges = new List<string>();
	public List<string> difficulty2_Challenges = new List<string>();
	public List<string> difficulty3_Challenges = new List<string>();
	public List<string> difficulty4_Challenges = new List<string>();
	public List<string> difficulty5_Challenges = new List<string>();
	public List<string> difficulty6_Challenges = new List<string>();

	// Use this for initialization
	void Awake () {
	//Singleton pattern
		if(Instance){
			// Because DontDestroyOnLoad keeps the first GameManager alive across scene loads,
			// loading a scene that holds another copy would give two; the newcomer is destroyed so
			// Instance stays the first.
			DestroyImmediate(this.gameObject);
		}else {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}

		menuMusicIsFading = false;
		lastPlayedLevel = string.Empty;
		levelToLoad = string.Empty;
		difficultyToLoad = 1;
		inGameButtonsEnabled = true;
		tutorialDisplayInProgress = false;
		panelPosition = new Vector3(0F,0F,0F);
		messageQueue = new List<KeyValuePair<string, float>>();

		//Make challenge dictionary
		challengeDictionary = new Dictionary<string, LevelChallenge> ();
		// Dictionary.Add throws on a repeated key, so each name here must stay unique.
		challengeDictionary.Add("lvl_1_1", lvl_1_1);
		challengeDictionary.Add("lvl_1_2", lvl_1_2);
		challengeDictionary.Add("lvl_1_3", lvl_1_3);
		challengeDictionary.Add("lvl_1_4", lvl_1_4);
		challengeDictionary.Add("lvl_1_5", lvl_1_5);
		challengeDictionary.Add("lvl_1_6", lvl_1_6);
		challengeDictionary.Add("lvl_1_7", lvl_1_7);
		challengeDictionary.Add("lvl_1_8", lvl_1_8);
		challengeDictionary.Add("lvl_1_9", lvl_1_9);
		challengeDictionary.Add("lvl_1_10", lvl_1_10);
		challengeDictionary.Add("lvl_2_1", lvl_2_1);
		challengeDictionary.Add("lvl_2_2", lvl_2_2);
		challengeDictionary.Add("lvl_2_3", lvl_2_3);
		challengeDictionary.Add("lvl_2_4", lvl_2_4);
		challengeDictionary.Add("lvl_2_5", lvl_2_5);
		challengeDictionary.Add("lvl_2_6", lvl_2_6);
		challengeDictionary.Add("lvl_2_7", lvl_2_7);
		challengeDictionary.Add("lvl_2_8", lvl_2_8);
		challengeDictionary.Add("lvl_2_9", lvl_2_9);
		challengeDictionary.Add("lvl_2_10", lvl_2_10);
		challengeDictionary.Add("lvl_3_1", lvl_3_1);
		challengeDictionary.Add("lvl_3_2", lvl_3_2);
		challengeDictionary.Add("lvl_3_3", lvl_3_3);
		challengeDictionary.Add("lvl_3_4", lvl_3_4);
		challengeDictionary.Add("lvl_3_5", lvl_3_5);
		challengeDictionary.Add("lvl_3_6", lvl_3_6);
		challengeDictionary.Add("lvl_3_7", lvl_3_7);
		challengeDictionary.Add("lvl_3_8", lvl_3_8);
		challengeDictionary.Add("lvl_3_9", lvl_3_9);
		challengeDictionary.Add("lvl_3_10", lvl_3_10);
		challengeDictionary.Add("lvl_4_1", lvl_4_1);
		challengeDictionary.Add("lvl_4_2", lvl_4_2);
		challengeDictionary.Add("lvl_4_3", lvl_4_3);
		challengeDictionary.Add("lvl_4_4", lvl_4_4);
		challengeDictionary.Add("lvl_4_5", lvl_4_5);
		challengeDictionary.Add("lvl_4_6", lvl_4_6);
		challengeDictionary.Add("lvl_4_7", lvl_4_7);
		challengeDictionary.Add("lvl_4_8", lvl_4_8);
		challengeDictionary.Add("lvl_4_9", lvl_4_9);
		challengeDictionary.Add("lvl_4_10", lvl_4_10);
		challengeDictionary.Add("lvl_5_1", lvl_5_1);
		challengeDictionary.Add("lvl_5_2", lvl_5_2);
		challengeDictionary.Add("lvl_5_3", lvl_5_3);
		challengeDictionary.Add("lvl_5_4", lvl_5_4);
		challengeDictionary.Add("lvl_5_5", lvl_5_5);
		challengeDictionary.Add("lvl_5_6", lvl_5_6);
		challengeDictionary.Add("lvl_5_7", lvl_5_7);
		challengeDictionary.Add("lvl_5_8", lvl_5_8);
		challengeDictionary.Add("lvl_5_9", lvl_5_9);
		challengeDictionary.Add("lvl_5_10", lvl_5_10);
		challengeDictionary.Add("lvl_6_1", lvl_6_1);
		challengeDictionary.Add("lvl_6_2", lvl_6_2);
		challengeDictionary.Add("lvl_6_3", lvl_6_3);
		challengeDictionary.Add("lvl_6_4", lvl_6_4);
		challengeDictionary.Add("lvl_6_5", lvl_6_5);
		challengeDictionary.Add("lvl_6_6", lvl_6_6);
		challengeDictionary.Add("lvl_6_7", lvl_6_7);
		challengeDictionary.Add("lvl_6_8", lvl_6_8);
		challengeDictionary.Add("lvl_6_9", lvl_6_9);
		challengeDictionary.Add("lvl_6_10", lvl_6_10);

		// Must follow the dictionary build, since it walks challengeDictionary;
		// CreateUnlockChallenges has no such dependency.
		PopulateDifficulties();
		CreateUnlockChallenges();

		CheckIfIpad ();
		
		SetDebugUnlocks();
		UpdateOptionsBools();
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so recording stays off until something
		// stores 1.
		if (PlayerPrefs.GetInt("shouldRecordReplays") == 1) {
			recordingEnabled = true;
		} else {
			recordingEnabled = false;
		}

	}

	/// <summary>
	/// Always reports false; no device check is made.
	/// </summary>
	void CheckIfIpad (){
		isIpad = false;
	}

	/// <summary>
	/// Only ever writes 1 and never clears a key, so unlocks granted here persist after the flag is
	/// turned off. World unlocks use the unlockWorldN keys that CreateUnlockChallenges also names.
	/// </summary>
	void SetDebugUnlocks(){
		if(boostRacerUnlocked){
			P31Prefs.setInt("boostRacerUnlock", 1);
		}
		if(oppoSpinUnlocked){
			P31Prefs.setInt("oppoSpinUnlocked", 1);
		}
		if(t2t3tricksUnlocked){
			P31Prefs.setInt("t2t3TricksUnlocked", 1);
		}
		if(advancedGrindsUnlocked){
			P31Prefs.setInt("advancedGrindsUnlocked", 1);
		}
		if(megaBoostEnabled){
			P31Prefs.setInt("megaBoostUnlocked", 1);
		}
		if(megaFlipEnabled){
			P31Prefs.setInt("megaFlipUnlocked", 1);
		}
		if(megaSpinEnabled){
			P31Prefs.setInt("megaSpinUnlocked", 1);
		}
		if(bigHeadModeUnlocked){
			P31Prefs.setInt("bigHeadModeUnlocked", 1);
		}
		if(glitchModeUnlocked){
			P31Prefs.setInt("glitchModeUnlocked", 1);
		}
		if(world2Unlocked){
			P31Prefs.setInt("unlockWorld2", 1);
		}
		if(world3Unlocked){
			P31Prefs.setInt("unlockWorld3", 1);
		}
		if(world4Unlocked){
			P31Prefs.setInt("unlockWorld4", 1);
		}
		if(world5Unlocked){
			P31Prefs.setInt("unlockWorld5", 1);
		}
		if(world6Unlocked){
			P31Prefs.setInt("unlockWorld6", 1);
		}
		
	}

	/// <summary>
	/// Public so it can be called again after the options keys change, to bring the cached flags
	/// back in line; a missing key reads as 0 and gives false.
	/// </summary>
	public void UpdateOptionsBools(){

		if(PlayerPrefs.GetInt("advancedGrindsEnabled") == 1){
			advancedGrindsEnabled = true;
		} else {
			advancedGrindsEnabled = false;
		}

		if(PlayerPrefs.GetInt("_180sEnabled") == 1){
			_180sEnabled = true;
		} else {
			_180sEnabled = false;
		}

		if(PlayerPrefs.GetInt("bigHeadModeEnabled") == 1){
			bigHeadModeEnabled = true;
		} else {
			bigHeadModeEnabled = false;
		}
	}

	/// <summary>
	/// Each key is added to at most one list. A levelWorld outside 1–6 puts its key in none, and
	/// order within a list follows the dictionary's enumeration.
	/// </summary>
	private void PopulateDifficulties(){
		foreach(KeyValuePair<string,LevelChallenge> entry in challengeDictionary){
			if(entry.Value.levelWorld == 1){
				difficulty1_Challenges.Add(entry.Key);
			}
			if(entry.Value.levelWorld == 2){
				difficulty2_Challenges.Add(entry.Key);
			}
			if(entry.Value.levelWorld == 3){
				difficulty3_Challenges.Add(entry.Key);
			}
			if(entry.Value.levelWorld == 4){
				difficulty4_Challenges.Add(entry.Key);
			}
			if(entry.Value.levelWorld == 5){
				difficulty5_Challenges.Add(entry.Key);
			}
			if(entry.Value.levelWorld == 6){
				difficulty6_Challenges.Add(entry.Key);
			}
			
		}
	}

	/// <summary>
	/// Returns the unlock's threshold minus the total from CalculateNoCompletedChallenges. For
	/// unlockWorld3 (100) with 64 flags set this gives 36. It goes negative once the total passes
	/// the threshold, is 0 for an unknown name, and the last match wins if names repeat.
	/// </summary>
	public int NumOfChallengesTilUnlock(string unlockName){
		int result = 0;
		for(int i = 0; i < Instance.gameUnlocks.Count; i++){
			if(Instance.gameUnlocks[i].unlockName == unlockName){
				result = (Instance.gameUnlocks[i].challengesRequired - CalculateNoCompletedChallenges());
			}
		}
		return result;
	}

	//DEBUG
	private void CompleteAllChallengesButOne(){
		// Writes straight to PlayerPrefs: all twelve flags are set to 1 for every level except
		// lvl_1_1's levelScore1, which is set to 0, and then the world 2–6, boostRacerUnlock and
		// oppoSpinUnlocked keys are set.
		Debug.Log("ALL CHALLENGES BUT ONE UNLOCKED");

		foreach(KeyValuePair<string, LevelChallenge> entry in Instance.challengeDictionary){

			if(entry.Key == "lvl_1_1"){

				PlayerPrefs.SetInt(entry.Key + "_levelScore1", 0);
			} else{
				PlayerPrefs.SetInt(entry.Key + "_levelScore1", 1);
			}

			PlayerPrefs.SetInt(entry.Key + "_trickScore1", 1);
			PlayerPrefs.SetInt(entry.Key + "_trickScore2", 1);
			PlayerPrefs.SetInt(entry.Key + "_trickScore3", 1);
			PlayerPrefs.SetInt(entry.Key + "_trickScore4", 1);
			PlayerPrefs.SetInt(entry.Key + "_levelScore2", 1);
			PlayerPrefs.SetInt(entry.Key + "_levelScore3", 1);
			PlayerPrefs.SetInt(entry.Key + "_levelScore4", 1);
			PlayerPrefs.SetInt(entry.Key + "_skillChallenge1", 1);
			PlayerPrefs.SetInt(entry.Key + "_skillChallenge2", 1);
			PlayerPrefs.SetInt(entry.Key + "_skillChallenge3", 1);
			PlayerPrefs.SetInt(entry.Key + "_skillChallenge4", 1);
		}

		PlayerPrefs.SetInt("unlockWorld2", 1);
		PlayerPrefs.SetInt("unlockWorld3", 1);
		PlayerPrefs.SetInt("unlockWorld4", 1);
		PlayerPrefs.SetInt("unlockWorld5", 1);
		PlayerPrefs.SetInt("unlockWorld6", 1);

		PlayerPrefs.SetInt("boostRacerUnlock", 1);
		PlayerPrefs.SetInt("oppoSpinUnlocked", 1);
	}

	/// <summary>
	/// Counts every flag equal to exactly 1 across the twelve keys of each dictionary level.
	/// Missing keys and any other value are not counted. With sixty levels the maximum is 720, the
	/// highest real unlock threshold below.
	/// </summary>
	public int CalculateNoCompletedChallenges(){
		int result = 0;

		foreach(KeyValuePair<string, LevelChallenge> entry in Instance.challengeDictionary){
			if(P31Prefs.getInt(entry.Key + "_trickScore1") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_trickScore2") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_trickScore3") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_trickScore4") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_levelScore1") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_levelScore2") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_levelScore3") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_levelScore4") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_skillChallenge1") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_skillChallenge2") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_skillChallenge3") == 1){
				result++;
			}
			if(P31Prefs.getInt(entry.Key + "_skillChallenge4") == 1){
				result++;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Builds keys from worldNum and level numbers 1–10, such as lvl_3_7_levelScore2, so it assumes
	/// ten levels per world whatever the dictionary holds. A worldNum with no stored keys gives 0.
	/// </summary>
	public int ReturnPercentageCompletionForWorld(int worldNum){
		int completedChallenges = 0;
			
			for(int i = 1; i <= 10; i ++){
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore1") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore2") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore3") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore4") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore1") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore2") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore3") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore4") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge1") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge2") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge3") == 1){
					completedChallenges++;
				}
				if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge4") == 1){
					completedChallenges++;
				}
			}
		// A world holds 10 levels of 12 challenges, so completedChallenges/120*100 reduces to
		// completedChallenges/12*10. The cast truncates: 61 done gives 50.83, returned as 50.
		return (int)((completedChallenges/12f) * 10);
	}

	/// <summary>
	/// Same key scheme and counting as ReturnPercentageCompletionForWorld but returns the raw
	/// count, 0 to 120 for one world.
	/// </summary>
	public int ReturnNumChallengesCompletedForWorld(int worldNum){
		
		int completedChallenges = 0;
		
		for(int i = 1; i <= 10; i ++){
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore1") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore2") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore3") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_trickScore4") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore1") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore2") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore3") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_levelScore4") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge1") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge2") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge3") == 1){
				completedChallenges++;
			}
			if(P31Prefs.getInt("lvl_" + worldNum + "_" + i + "_skillChallenge4") == 1){
				completedChallenges++;
			}
		}
		return completedChallenges;
	}

	/// <summary>
	/// levelName must be a dictionary key such as lvl_1_4. The count of its twelve flags is scaled
	/// to a percentage and truncated, so 7 done gives 58.33, returned as 58.
	/// </summary>
	public int ReturnPercentageCompletionForLevel(string levelName){
		int completedChallenges = 0;
		if(P31Prefs.getInt(levelName + "_trickScore1") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_trickScore2") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_trickScore3") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_trickScore4") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_levelScore1") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_levelScore2") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_levelScore3") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_levelScore4") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_skillChallenge1") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_skillChallenge2") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_skillChallenge3") == 1){
			completedChallenges++;
		}
		if(P31Prefs.getInt(levelName + "_skillChallenge4") == 1){
			completedChallenges++;
		}
		
		return (int)((completedChallenges/12f) * 100);
	}

	/// <summary>
	/// Thresholds are compared with the completed-challenge total by NumOfChallengesTilUnlock. The
	/// four tutorial entries use 9999, above the 720 maximum, so their remaining count never
	/// reaches zero through that method.
	/// </summary>
	private void CreateUnlockChallenges(){

		gameUnlocks = new List<GameUnlock>();

		gameUnlocks.Add(new GameUnlock("unlockWorld2", 40, "Unlocks/unlock_W2_header", "Unlocks/unlock_W2_details"));
		gameUnlocks.Add(new GameUnlock("unlockWorld3", 100, "Unlocks/unlock_W3_header", "Unlocks/unlock_W3_details"));
		gameUnlocks.Add(new GameUnlock("bikecustomisation", 150, "Unlocks/unlock_customisation_header", "Unlocks/unlock_customisation_details"));
		gameUnlocks.Add(new GameUnlock("unlockWorld4", 200, "Unlocks/unlock_W4_header", "Unlocks/unlock_W4_details"));
		gameUnlocks.Add(new GameUnlock("slowMoUnlocked", 275, "Unlocks/unlock_slowmo_header", "Unlocks/unlock_slowmo_details"));
		gameUnlocks.Add(new GameUnlock("unlockWorld5", 350, "Unlocks/unlock_W5_header", "Unlocks/unlock_W5_details"));
		gameUnlocks.Add(new GameUnlock("bigHeadModeUnlocked", 390, "Unlocks/unlock_bigheadmode_header", "Unlocks/unlock_bigheadmode_details"));
		gameUnlocks.Add(new GameUnlock("unlockWorld6", 450, "Unlocks/unlock_W6_header", "Unlocks/unlock_W6_details"));
		gameUnlocks.Add(new GameUnlock("_180sUnlocked", 550, "Unlocks/unlock_180_header", "Unlocks/unlock_180_details"));
		gameUnlocks.Add(new GameUnlock("megaSpinUnlocked", 600, "Unlocks/unlock_megaspin_header", "Unlocks/unlock_megaspin_details"));
		gameUnlocks.Add(new GameUnlock("megaFlipUnlocked", 650, "Unlocks/unlock_megaflip_header", "Unlocks/unlock_megaflip_details"));
		gameUnlocks.Add(new GameUnlock("megaBoostUnlocked", 700, "Unlocks/unlock_megaboost_header", "Unlocks/unlock_megaboost_details"));
		gameUnlocks.Add(new GameUnlock("specialCharacterUnlocked", 720, "Unlocks/unlock_character_header", "Unlocks/unlock_character_details"));
		
		gameUnlocks.Add(new GameUnlock("tutorial_1", 9999, "Unlocks/unlock_tutorial1_header", "Unlocks/unlock_tutorial1_details"));
		gameUnlocks.Add(new GameUnlock("tutorial_2", 9999, "Unlocks/unlock_tutorial2_header", "Unlocks/unlock_tutorial2_details"));
		gameUnlocks.Add(new GameUnlock("tutorial_3", 9999, "Unlocks/unlock_tutorial3_header", "Unlocks/unlock_tutorial3_details"));
		gameUnlocks.Add(new GameUnlock("tutorial_4", 9999, "Unlocks/unlock_tutorial4_header", "Unlocks/unlock_tutorial4_details"));

	}

	/// <summary>
	/// Any world number other than 1–5, including the default 0, falls through to the world 6 list.
	/// The list itself is returned, so a caller that changes it changes GameManager's copy.
	/// </summary>
	public List<string> ReturnCurrentLevelList(){
		if(currentWorldNumber == 1){
			return difficulty1_Challenges;
		} else if(currentWorldNumber == 2){
			return difficulty2_Challenges;
		} else if(currentWorldNumber == 3){
			return difficulty3_Challenges;
		} else if(currentWorldNumber == 4){
			return difficulty4_Challenges;
		} else if(currentWorldNumber == 5){
			return difficulty5_Challenges;
		} else 
			return difficulty6_Challenges;
	
	}

	/// <summary>
	/// Same mapping as ReturnCurrentLevelList but driven by the argument: any diff other than 1–5
	/// returns the world 6 list.
	/// </summary>
	public List<string> ReturnLevelListForDifficulty(int diff){
		if(diff == 1){
			return difficulty1_Challenges;
		} else if(diff == 2){
			return difficulty2_Challenges;
		} else if(diff == 3){
			return difficulty3_Challenges;
		} else if(diff == 4){
			return difficulty4_Challenges;
		} else if(diff == 5){
			return difficulty5_Challenges;
		} else 
			return difficulty6_Challenges;
		
	}

	/// <summary>
	/// levelNum is a dictionary key such as lvl_2_5, not a bare number.
	/// </summary>
	public LevelChallenge ReturnChallengesForLevel(string levelNum){
		LevelChallenge challenges;
		// On a miss TryGetValue sets challenges to null.
		challengeDictionary.TryGetValue (levelNum, out challenges);
		return challenges;

	}

	/// <summary>
	/// An unknown key leaves currentLevelChallenges null.
	/// </summary>
	public void SetCurrentChallenges(string levelNum){
		currentLevelChallenges = ReturnChallengesForLevel (levelNum);
	}

	/// <summary>
	/// Needs SetCurrentChallenges to have found a level first; with currentLevelChallenges null
	/// this throws.
	/// </summary>
	public int ReturnWorldNumber(){
		return currentLevelChallenges.levelWorld;
	}
}
