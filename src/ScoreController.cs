/*
 * Scores bike tricks in lines. The trick controller calls the log and Start/End methods as tricks
 * begin and finish. Each adds base points to a running line score, and LateUpdate grows timers
 * that turn held tricks, grinds, manuals and spins into per-second points. Tricks are grouped into
 * segments, and finished segments collect in currentTrick, which forms the line. A line ends in
 * LateUpdate when both wheels are down or the level finishes. A coroutine then waits one more
 * frame and either scores the line with its multiplier and checks the level's skill challenges, or
 * throws the line away after a crash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour {

	bikeState bikeState;
	
	/// <summary>
	/// The segment being built now; CreateNewSegment moves it into currentTrick once it holds
	/// something.
	/// </summary>
	TrickSegment currentSegment = new TrickSegment();
	/// <summary>
	/// The finished segments of the line in progress. They are passed to the UI for the trick text
	/// and to the challenge and achievement checks, and cleared when a line ends or crashes.
	/// </summary>
	List<TrickSegment> currentTrick = new List<TrickSegment>();
	
	/// <summary>
	/// Seconds spent in each challenge slot's target trick, summed across every line of the run and
	/// cleared only by Reset; slot n belongs to skill challenge n.
	/// </summary>
	float targetTrickTime1;
    float targetTrickTime2;
	float targetTrickTime3;
	float targetTrickTime4;
    /// <summary>
    /// The trick each trick-time slot times; Start sets one only for slots of that challenge type.
    /// </summary>
    TrickID trickTimerTargetID1;
    TrickID trickTimerTargetID2;
    TrickID trickTimerTargetID3;
	TrickID trickTimerTargetID4;
	
	/// <summary>
	/// Set while a trick-time label is shown, so LateUpdate clears the label once when the trick
	/// stops.
	/// </summary>
	bool trickTimeActive;
	/// <summary>
	/// Set while the tricks-in-line label is shown, so it is cleared once after the line ends.
	/// </summary>
	bool numTricksInLineInProgress;
	
	/// <summary>
	/// Seconds the current held trick, grind or manual has lasted, not counting paused frames;
	/// multiplied by currentTrickValue for time-based points.
	/// </summary>
	float trickTimer;
	bool trickInProgress; 
	bool lineInProgress; 
	float spinTimer;
	bool spinInProgress;
	
	float currentTrickScore;
	TrickID currentTrickID;
	/// <summary>
	/// Points per second for the current held trick, grind or manual.
	/// </summary>
	int currentTrickValue;
	int currentLevelScore;
	int numTricksInLine;
	/// <summary>
	/// Points per second of spinning: 3300 for normal spins and 4000 for the two oppo spins, chosen
	/// in StartSpin.
	/// </summary>
	float spinMultiplier = 3300;
	/// <summary>
	/// Line multiplier. It starts at 1 and grows by 0.2 for tricks after the first in a line, so
	/// four counted tricks give 1.6.
	/// </summary>
	float trickMultiplier = 1;
	
	/// <summary>
	/// Indexed by (int)TrickID, so every TrickID value must stay below 100 or the increment throws.
	/// It holds per-trick counts plus the t1-t3 buckets.
	/// </summary>
	int[] trickRegister = new int[100];
	
	int previousHighScore;
	
	bool clearTrickScoreWithDelayRunning;
	int highestTricksScoreThisRun;
	
	/// <summary>
	/// The previous trick, whose type decides whether the next trick opens a new segment. Start
	/// sets it to an empty Trick so the first comparison has an object.
	/// </summary>
	Trick lastTrick;
	
	UIController uiController;
	challengeController challengeController;
	string levelNumber;
	
	SkillChallengeType skillChallengeType1;
	SkillChallengeType skillChallengeType2;
	SkillChallengeType skillChallengeType3;
	SkillChallengeType skillChallengeType4;
	
	/// <summary>
	/// The level's four skill challenge types in slot order; left at the enum default when the
	/// level has no challenges.
	/// </summary>
	SkillChallengeType[] skillChallengeTypes;
	
	/// <summary>
	/// Start must run before any trick method, since those use the references and lastTrick set
	/// here.
	/// </summary>
	void Start(){
		bikeState = transform.GetComponent<bikeState>();
		
		uiController = GameObject.Find ("UI Root").GetComponent<UIController>();
		challengeController = transform.GetComponent<challengeController>();
		
		levelNumber = GameManager.Instance.levelIdentifier;
		currentSegment.tricks = new List<Trick>();
		
		lastTrick = new Trick();
		// The stored best for this level, compared in SaveHighScore.
		previousHighScore = Prime31.P31Prefs.getInt(levelNumber + "_highScore");
		skillChallengeTypes = new SkillChallengeType[4];
		
		if (GameManager.Instance.currentLevelChallenges != null){
			skillChallengeTypes[0] = GameManager.Instance.currentLevelChallenges.skillChallenge1.skillChallenge;
			skillChallengeTypes[1] = GameManager.Instance.currentLevelChallenges.skillChallenge2.skillChallenge;
			skillChallengeTypes[2] = GameManager.Instance.currentLevelChallenges.skillChallenge3.skillChallenge;
			skillChallengeTypes[3] = GameManager.Instance.currentLevelChallenges.skillChallenge4.skillChallenge;
		}
		
		if (skillChallengeTypes[0] == SkillChallengeType.trickForAmountOfTime){
			trickTimerTargetID1 = GameManager.Instance.currentLevelChallenges.skillChallenge1._5_trickTimeChallenge.trickType;
		}
		if (skillChallengeTypes[1] == SkillChallengeType.trickForAmountOfTime){
			trickTimerTargetID2 = GameManager.Instance.currentLevelChallenges.skillChallenge2._5_trickTimeChallenge.trickType;
		}
		if (skillChallengeTypes[2] == SkillChallengeType.trickForAmountOfTime){
			trickTimerTargetID3 = GameManager.Instance.currentLevelChallenges.skillChallenge3._5_trickTimeChallenge.trickType;
		}
		if (skillChallengeTypes[3] == SkillChallengeType.trickForAmountOfTime){
			trickTimerTargetID4 = GameManager.Instance.currentLevelChallenges.skillChallenge4._5_trickTimeChallenge.trickType;
		}
	}
	
	//Called by the bikeController script
	public void Reset(){
		// Clears per-trick counts and the t1-t3 buckets, so challenge counts start over for the
		// run.
		System.Array.Clear(trickRegister, 0, trickRegister.Length);
		targetTrickTime1 = 0f;
        targetTrickTime2 = 0f;
		targetTrickTime3 = 0f;
		targetTrickTime4 = 0f;
		highestTricksScoreThisRun = 0;
		trickTimer = 0f;
		trickInProgress = false;
		spinTimer = 0f;
		spinInProgress = false;
		currentTrickScore = 0;
		currentTrickID = TrickID.none;
		currentLevelScore = 0;
		currentTrickValue = 0;
		trickMultiplier = 1;
		numTricksInLine =0;
		uiController.SetTrickScore(0, true);
		uiController.SetLevelScore(0);
		uiController.setTrickMultiplier(1f);
		currentTrick.Clear();
		// Replaces the open segment with an empty one, after folding its 180 pairs into the
		// register.
		CreateNewSegment();
		clearTrickScoreWithDelayRunning = false;
	}
	
	/// <summary>
	/// Counts one more execution of the trick's ID, plus one in the t1, t2 or t3 bucket for
	/// difficulty 1 to 3; any other difficulty is counted by ID only.
	/// </summary>
	public void TrickRegister(Trick trick){
		
		trickRegister[(int)trick.id] ++;
		if (trick.trickDifficulty == 1){
			trickRegister[(int)TrickID.t1] ++;
		}
		
		else if (trick.trickDifficulty == 2){
			trickRegister[(int)TrickID.t2] ++;
		}
		
		else if (trick.trickDifficulty == 3){
			trickRegister[(int)TrickID.t3] ++;
		}
	}
	
	/// <summary>
	/// The count includes the t1-t3 buckets and the 360s that CreateNewSegment derives from 180
	/// pairs.
	/// </summary>
	public int GetNumTimesTrickDone(TrickID trick){
		return trickRegister[(int)trick];
	}
	
	/// <summary>
	/// Divisor for repeated tricks: 1 plus a tenth of the times the ID was done before. A 300-point
	/// trick done 5 times before is worth 300 / 1.5 = 200.
	/// </summary>
	public float TrickPointReduction(Trick trick){
		return 1 + trickRegister[(int)trick.id]/10f;
	}
	
	
	//Called by the trickBoostController script	
	public void logFlip(Trick trick){
		// A populated segment is closed unless the previous trick was a grind, so a flip after a
		// grind joins the grind's segment.
		if (currentSegment.isPopulated && lastTrick.trickType != TrickType.Grind){
			CreateNewSegment();
		}
		
		lastTrick = trick;
		AddToFlips(trick);
		// The reduction is taken before TrickRegister below, so this execution is not counted
		// against itself; the first time the divisor is 1.
		currentTrickScore += trick.trickScore/TrickPointReduction(trick);
		uiController.SetTrickScore((int)(currentTrickScore), true);
		TrickRegister(trick);
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.
		if (clearTrickScoreWithDelayRunning){
			// A trick landing during the one-second clear keeps its score on screen instead of
			// letting it drop to zero.
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	void CreateNewSegment(){
		// Two 180s in one direction count as one 360 in the register, and integer division drops
		// an odd one: three 180s add one threesixty.
		int num180s = currentSegment.num180s/2;
		int numOppo180s = currentSegment.numOppo180s/2;
		trickRegister[(int)TrickID.threesixty] += num180s;
		trickRegister[(int)TrickID.oppothreesixty] += numOppo180s;
		// Empty segments are dropped, so currentTrick holds only segments with content.
		if (currentSegment.isPopulated){
			currentTrick.Add(currentSegment);
		}
		
		currentSegment = new TrickSegment();
		// A fresh segment needs its own tricks list, since AddToTrick appends to it.
		currentSegment.tricks = new List<Trick>();
	}
	
	//Called by the trickBoostController script	
	public void SingleTrick(Trick trick){
		if (lastTrick.trickType != TrickType.Grind && currentSegment.isPopulated){
			CreateNewSegment();
		}
		
		lastTrick = trick;
		// Unlike logFlip, the trick goes into the segment's trick list and counts toward
		// numTricksInLine.
		AddToTrick(trick);
		currentTrickScore += trick.trickScore/TrickPointReduction(trick);
		uiController.SetTrickScore((int)currentTrickScore, true);
		TrickRegister(trick);
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.
		if (clearTrickScoreWithDelayRunning){
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	//Called by the trickBoostController script
	public void StartHoldableTrick(Trick trick){
		if (lastTrick.trickType != TrickType.Grind && currentSegment.isPopulated){
			CreateNewSegment();
		}
		
		lastTrick = trick;
		// Starts trickTimer growing in LateUpdate; EndHoldableTrick adds the points for the hold.
		trickInProgress = true;
		AddToTrick(trick);
		// The reduced base value is both the immediate points and the per-second rate, and both
		// are truncated to whole points.
		currentTrickValue = (int) (trick.trickScore/TrickPointReduction(trick));
		currentTrickScore += (int) (trick.trickScore/TrickPointReduction(trick));
		TrickRegister(trick);
		
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.
		if (clearTrickScoreWithDelayRunning){
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	//Called by the trickBoostController script
	public void EndHoldableTrick(){
		// Shows the total including hold time before banking it; a value of 200 held for 1.5 s
		// adds 300. Pending spin time is shown but is added only by EndSpin.
		uiController.SetTrickScore((int)(currentTrickScore + (currentTrickValue * trickTimer) + (spinTimer * spinMultiplier)), true);
		currentTrickScore += (currentTrickValue * trickTimer); 
		trickInProgress = false;	
		trickTimer = 0f;
	}
	
	//Called by the trickBoostController script
	public void StartGrind(Trick trick){
		//Check if the grind is the first trick and begin a new segment
		if (lastTrick.trickType == TrickType.Grind && currentSegment.isPopulated){
			CreateNewSegment();
		}
		
		lastTrick = trick;
		
		trickInProgress = true;
		
		AddToTrick(trick);
		// Grinds use the full trick score as the per-second rate with no repeat reduction, and add
		// a tenth of it at once: a 500-point grind gives 50 now plus 500 per second.
		currentTrickValue = trick.trickScore;
		currentTrickScore += (trick.trickScore/10f);
		uiController.SetTrickScore((int)(currentTrickScore + (currentTrickValue * trickTimer) + (spinTimer * spinMultiplier)), false);
			
		TrickRegister(trick);
		
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.

		if (clearTrickScoreWithDelayRunning){
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	//Called by the trickBoostController script
	public void EndGrind(){
		  
		// Banks the grind's time-based points; unlike EndHoldableTrick, the display is not
		// refreshed here.
		currentTrickScore += (currentTrickValue * trickTimer);
		
		trickInProgress = false;	
		trickTimer = 0f;
	}
	
	//Called by the trickBoostController script
	public void StartManual(Trick trick){
		// Same segment rule and scoring as StartGrind.
		if (lastTrick.trickType == TrickType.Grind && currentSegment.isPopulated){
			CreateNewSegment();
		}
		
		lastTrick = trick;
		
		trickInProgress = true;
		
		AddToTrick(trick);
		currentTrickValue = trick.trickScore;
		currentTrickScore += (trick.trickScore/10f);
		uiController.SetTrickScore((int)(currentTrickScore + (currentTrickValue * trickTimer) + (spinTimer * spinMultiplier)), false);
		TrickRegister(trick);
		
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.

		if (clearTrickScoreWithDelayRunning){
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	//Called by the trickBoostController script
	public void EndManual(){
		// EndCurrentLine also calls this when the bike is still manualling, so the held time is
		// banked before the line is scored.
		currentTrickScore += (currentTrickValue * trickTimer);
		trickInProgress = false;	
		trickTimer = 0f;
	}
	
	//Called by the trickBoostController script
	public void StartSpin(Trick trick){
		if (lastTrick.trickType != TrickType.Grind && currentSegment.isPopulated){
			CreateNewSegment();
		}
		lastTrick = trick;
		
		// A spin adds one to the line's trick count only when the segment has no spins or 180s
		// yet, so further rotations in the same segment do not.
		if (currentSegment.numSpins == 0 && currentSegment.numOppoSpins == 0 && currentSegment.num180s == 0 && currentSegment.numOppo180s == 0){
			numTricksInLine += 1;
		}
		
		spinInProgress = true;
		AddToSpins(trick);
		// EndSpin banks spinMultiplier times spinTimer, so 0.5 s of a normal spin adds 1650.
		if ((trick.id == TrickID.oppothreesixty) || (trick.id == TrickID.oppooneeighty)){
			spinMultiplier = 4000f;
		}
		else {
			spinMultiplier = 3300f;
		}
		// The spin's base score is added without the repeat reduction.
		currentTrickScore += trick.trickScore;
		TrickRegister(trick);
		
		//If currently clearing the trick score with a delay as the result of a previous line/trick, cancel and start scoring again.
		if (clearTrickScoreWithDelayRunning){
			StopCoroutine("ClearTrickScoreWithDelay");
		}
	}
	
	/// <summary>
	/// Extends a running spin with another rotation. It counts and registers the rotation but adds
	/// no base score and leaves spinMultiplier and spinTimer as they are.
	/// </summary>
	public void AddToSpin(Trick trick){
		AddToSpins(trick);
		TrickRegister(trick);
	}
	
	//Called by the trickBoostController script
	public void EndSpin(){
		  
		currentTrickScore += spinMultiplier * spinTimer;
		
		// Zeroing spinTimer removes the spin term from LateUpdate's displayed total.
		spinInProgress = false;	
		spinTimer = 0f;
	}
	
	
	/// <summary>
	/// Swaps the segment's last trick for the given one, so the segment must hold at least one
	/// trick or RemoveAt(-1) throws. Points already given for the replaced trick stay. The new
	/// trick's reduced score is added on top and becomes the hold rate, and the new trick is not
	/// registered here.
	/// </summary>
	public void ReplaceLoopableTrick(Trick trick){
		currentSegment.tricks.RemoveAt(currentSegment.tricks.Count-1);
		currentSegment.tricks.Add(trick);
		currentSegment.isPopulated = true;
		currentTrickValue = (int) (trick.trickScore/TrickPointReduction(trick));
		currentTrickScore += (int) (trick.trickScore/TrickPointReduction(trick));
		
		uiController.SetTrickScore((int)(currentTrickScore), true);
		uiController.CreateCurrentTrickText(currentSegment, currentTrick);

	}
	
	void AddToTrick(Trick trick){ //To a currentSegment
		// The first trick of a line brings the trick UI in and leaves the multiplier at 1; each
		// later trick adds 0.2.
		if (lineInProgress == false){
			uiController.TrickTweenIn();
			lineInProgress = true;
		} else {
			trickMultiplier += 0.2f;
			uiController.setTrickMultiplier(trickMultiplier);
		}
        
		currentTrickID = trick.id;
		currentSegment.tricks.Add(trick);
		numTricksInLine += 1;
		currentSegment.isPopulated = true;
		// Rebuilds the trick text from the open segment and the finished ones.
		uiController.CreateCurrentTrickText(currentSegment, currentTrick);
	}
	
	void AddToSpins(Trick trick){
		if (lineInProgress == false){
			uiController.TrickTweenIn();
			lineInProgress = true;
		} else {
			// A 180 raises the multiplier only when its direction's count is even before adding
			// it, so a pair of 180s raises it once, like a 360: the first and third 180 count and
			// the second does not.
			if (trick.id == TrickID.oneeighty && ((currentSegment.num180s == 0) || (currentSegment.num180s % 2 == 0))){
				trickMultiplier += 0.2f;
			} else if (trick.id == TrickID.oppooneeighty && ((currentSegment.numOppo180s == 0) || (currentSegment.numOppo180s % 2 == 0))){
				trickMultiplier += 0.2f;
			} else if (trick.id == TrickID.threesixty || trick.id == TrickID.oppothreesixty){
				trickMultiplier += 0.2f;
			}
			
			uiController.setTrickMultiplier(trickMultiplier);
		}
		
		
		// Rotations are counted by the bike's spinDirection, not by the trick ID: 1 counts as
		// normal and -1 as oppo, and any other value counts nowhere.
		if (trick.id == TrickID.threesixty || trick.id == TrickID.oppothreesixty){
			if (bikeState.spinDirection == 1){
				currentSegment.numSpins += 1;
			} else if (bikeState.spinDirection == -1){
				currentSegment.numOppoSpins += 1;
			} 
		} 
		
		if (trick.id == TrickID.oneeighty || trick.id == TrickID.oppooneeighty){
			if (bikeState.spinDirection == 1){
				currentSegment.num180s += 1;
			} else if (bikeState.spinDirection == -1){
				currentSegment.numOppo180s += 1;
			} 
		} 
		currentSegment.isPopulated = true;
		
		uiController.CreateCurrentTrickText(currentSegment, currentTrick);
	}
	
	void AddToFlips(Trick trick){
		if (lineInProgress == false){
			uiController.TrickTweenIn();
			lineInProgress = true;
		} else {
			trickMultiplier += 0.2f;
			// Here only flips after the first trick of a line add to numTricksInLine.
			numTricksInLine += 1;
			uiController.setTrickMultiplier(trickMultiplier);
		}
		
		// Flips other than backflip and frontflip only mark the segment populated.
		if (trick.id == TrickID.backflip){
			currentSegment.numBackflips += 1;
		} else if (trick.id == TrickID.frontflip){
			currentSegment.numFrontflips += 1;
		}
		currentSegment.isPopulated = true;
		
		uiController.CreateCurrentTrickText(currentSegment, currentTrick);
	}
	
	//Called by the trickBoostController script
	public void EndCurrentLine(){
		
		// Banks a running manual first, so its held time is part of the scored total.
		if (bikeState.isManualling || bikeState.isNoseManualling){
			EndManual();
		}
		
		// The line is worth its raw sum times the multiplier, truncated: 1250 at 1.4 adds 1750.
		currentLevelScore += (int)(currentTrickScore * trickMultiplier);
		if ((int)(currentTrickScore * trickMultiplier) > highestTricksScoreThisRun ){
			highestTricksScoreThisRun = (int)(currentTrickScore * trickMultiplier);
		}
		uiController.SetLevelScore(currentLevelScore);
		
		//When ending the line, check if the final trick is completing a challenge. 
		
		CreateNewSegment();
		
		// Challenges run after CreateNewSegment, so the final segment is in currentTrick. They run
		// before the reset below because they read the line's score and multiplier.
		if (bikeState.isActive && GameManager.Instance.currentLevelChallenges != null){
			CheckChallenges();
		}
		
		trickMultiplier = 1;
		numTricksInLine = 0;
		uiController.setTrickMultiplier(1f);
		
		currentTrickScore = 0;
		currentTrickID = TrickID.none;
		// Keeps the final line score on screen for one second before the display is zeroed.
		StartCoroutine("ClearTrickScoreWithDelay");
		
		currentSegment = new TrickSegment();
		currentSegment.tricks = new List<Trick>();
		currentTrick.Clear();
		
		uiController.TrickTweenOut();
		
	}
	
	void CheckChallenges(){
		bikeState.challengesCheckedThisFrame = true;
		
		// Slots are checked in order, and their numbers are passed to challengeController 1-based.
		for (int i = 0; i < skillChallengeTypes.Length; i++)
		{	
			
			// In a tutorial, a slot is checked only after the slot before it was completed in an
			// earlier play. The first unmet slot ends the whole method, which skips the clean-up
			// and score checks below.
			if (GameManager.Instance.isTutorialLevel){
				if (i+1 ==2 && challengeController.skillChallenge1PreviouslyCompleted == false){
					return;
				} else if (i+1 ==3 && challengeController.skillChallenge2PreviouslyCompleted == false){
					return;
				} else if (i+1 ==4 && challengeController.skillChallenge3PreviouslyCompleted == false){
					return;
				} 
				
			}
			
			if (skillChallengeTypes[i] == SkillChallengeType.targetTrick)
			{
				challengeController.CheckTrick((i + 1), SkillChallengeType.targetTrick, currentTrick);
			}
			
			else if (skillChallengeTypes[i] == SkillChallengeType.impressThePhotographer)
			{
				challengeController.CheckTrick((i + 1), SkillChallengeType.impressThePhotographer, currentTrick);
			}
			else if (skillChallengeTypes[i] == SkillChallengeType.ringTheBell)
			{
				challengeController.CheckTrick((i + 1), SkillChallengeType.ringTheBell, currentTrick);
			}
			else if (skillChallengeTypes[i] == SkillChallengeType.clearTheGap)
			{
				challengeController.CheckTrick((i + 1), SkillChallengeType.clearTheGap, currentTrick);
			}
			
			else if (skillChallengeTypes[i] == SkillChallengeType.doTrickNumTimes)
			{
				challengeController.CheckTrickNumTimesChallenge(i + 1);
			}
			else if (skillChallengeTypes[i] == SkillChallengeType.numberOfTricksInLine)
			{
				challengeController.CheckNumberOfTricksInLineChallenge(i + 1, numTricksInLine);
			}
			
			else if (skillChallengeTypes[i] == SkillChallengeType.scoreWithTheseTricks)
			{
				challengeController.CheckScorePointsWithTricksChallenge(i + 1, currentLevelScore , trickRegister);
			}
			
			else if (skillChallengeTypes[i] == SkillChallengeType.trickForAmountOfTime)
			{
				// Each trick-time slot passes its own accumulated seconds.
				if (i == 0){
					challengeController.CheckTrickTime(i + 1, targetTrickTime1);
				} else if (i == 1){
					challengeController.CheckTrickTime(i + 1, targetTrickTime2);
				} else if (i == 2){
					challengeController.CheckTrickTime(i + 1, targetTrickTime3);
				} else if (i == 3){
					challengeController.CheckTrickTime(i + 1, targetTrickTime4);
				}
				
			}
			
			else if (skillChallengeTypes[i] == SkillChallengeType.doTargetTrickNumTimes)
			{
				challengeController.CheckTrick((i + 1), SkillChallengeType.doTargetTrickNumTimes, currentTrick);
			}
		}
		
		// Gap and photographer state are cleared after the slots, so the next line starts without
		// them.
		challengeController.ResetGapVals();
		if (bikeState.inPhotographerZone == true){
			bikeState.inPhotographerZone = false;
		}
		bikeState.photoShouldBeProcessed = false;
		
		AchievementManager.Instance.CheckTrick(currentTrick);
		
		// In a tutorial, trick-score and level-score challenges wait until slot 4 was completed
		// before.
		if (!GameManager.Instance.isTutorialLevel || challengeController.skillChallenge4PreviouslyCompleted){
			challengeController.CheckTrickScore(currentTrickScore * trickMultiplier);
			challengeController.CheckLevelScore(currentLevelScore);
		}
		 
		
		
	}
	
	/// <summary>
	/// Discards the line: nothing is added to the level score and no challenges are checked, though
	/// the tricks stay counted in trickRegister. The open segment is replaced without
	/// CreateNewSegment, so its 180 pairs are not counted as 360s.
	/// </summary>
	public void CrashCurrentLine(){
		trickMultiplier = 1;
		numTricksInLine = 0;
		uiController.setTrickMultiplier(1f);
		currentTrickScore = 0;
		currentTrickID = TrickID.none;
		currentSegment = new TrickSegment();
		currentSegment.tricks = new List<Trick>();
		currentTrick.Clear();
		StartCoroutine("ClearTrickScoreWithDelay");
		
		uiController.TrickTweenOut();
	}
	
	/// <summary>
	/// Started by name, so the trick starters can stop it with StopCoroutine using the same name.
	/// </summary>
	IEnumerator ClearTrickScoreWithDelay(){
		clearTrickScoreWithDelayRunning = true;
		yield return new WaitForSeconds(1f);
		uiController.SetTrickScore(0, true);
		uiController.setTrickMultiplier(1f);
		clearTrickScoreWithDelayRunning = false;
	}
	
	public void SaveHighScore(){
		if (currentLevelScore > previousHighScore){
			
			// Everything after the first four characters of the identifier is the leaderboard key;
			// the identifier needs at least four characters or Substring throws.
			var chapterLevelNumber = GameManager.Instance.levelIdentifier.Substring(4);
			
			// Any enabled mode blocks both the leaderboard submission and the local save.
			if (PlayerPrefs.GetInt("glitchModeEnabled") == 0
				&& PlayerPrefs.GetInt("megaSpinEnabled") == 0
				&& PlayerPrefs.GetInt("megaFlipEnabled") == 0
				&& PlayerPrefs.GetInt("megaBoostEnabled") == 0){
				
				GPGSHelper.SubmitLeaderboard(currentLevelScore, chapterLevelNumber);
				
				uiController.TopTextTweenIn("New high score!", 0.4f);
				Prime31.P31Prefs.setInt(GameManager.Instance.levelIdentifier +"_highScore", currentLevelScore);
				// Updating the cached best stops a later call with the same score from submitting
				// again.
				previousHighScore = currentLevelScore;
				bikeState.hasCompletedAnyChallengeOrBeatenHighScore = true;
			}
		}
	}
	
	public int GetLevelScore(){
		return currentLevelScore;
	}
	
	public int HighestTrickScoreThisRun(){
		return highestTricksScoreThisRun;
	} 
	
	void LateUpdate(){ //Only last frame of trick should be scored if the trick is currently ending. 
		
		if (trickInProgress && !bikeState.manualPaused && !bikeState.grindingPaused){
			// A slot's timer runs only while the current trick is that slot's target and the
			// challenge is not done in this play or an earlier one. Every matching slot adds the
			// frame time, and the label shows the last one updated.
			if (currentTrickID == trickTimerTargetID1 && !challengeController.skillChallenge1PreviouslyCompleted && !challengeController.skillChallenge1Completed)
			{
				trickTimeActive = true;
				targetTrickTime1 = targetTrickTime1 + Time.deltaTime;	
				uiController.UpdateTrickTimeLabel(targetTrickTime1);
			}
			
			if (currentTrickID == trickTimerTargetID2 && !challengeController.skillChallenge2PreviouslyCompleted && !challengeController.skillChallenge2Completed)
			{
			trickTimeActive = true;
			targetTrickTime2 = targetTrickTime2 + Time.deltaTime;	
			uiController.UpdateTrickTimeLabel(targetTrickTime2);
			}
			
			if (currentTrickID == trickTimerTargetID3 && !challengeController.skillChallenge3PreviouslyCompleted && !challengeController.skillChallenge3Completed)
			{
			trickTimeActive = true;
			targetTrickTime3 = targetTrickTime3 + Time.deltaTime;	
			uiController.UpdateTrickTimeLabel(targetTrickTime3);
			}
			
			if (currentTrickID == trickTimerTargetID4 && !challengeController.skillChallenge4PreviouslyCompleted && !challengeController.skillChallenge4Completed)
			{
				trickTimeActive = true;
				targetTrickTime4 = targetTrickTime4 + Time.deltaTime;	
				uiController.UpdateTrickTimeLabel(targetTrickTime4);
			}
		}
		
		if (!trickInProgress && trickTimeActive){
			uiController.ClearTrickTimeLabel();
			trickTimeActive = false;
		}
		
		
		
		//Keeping track of the time a relevant trick is happening
		if (trickInProgress && !bikeState.manualPaused && !bikeState.grindingPaused){
			// Paused manuals and grinds earn no time-based points.
			trickTimer += Time.deltaTime;
		}
		
		//Logging time for loopable (spins) tricks
		if (spinInProgress){
			spinTimer += Time.deltaTime;
		}
		
		//Once the line ends, display the total amount of tricks done for a challenge. 
		if (lineInProgress){
			// Only the first unfinished tricks-in-line slot drives the label.
			if (skillChallengeTypes[0] == SkillChallengeType.numberOfTricksInLine && !challengeController.skillChallenge1PreviouslyCompleted && !challengeController.skillChallenge1Completed)
			{
				uiController.UpdateNumTricksInLineLabel(numTricksInLine);
				numTricksInLineInProgress = true;
			}
			else if (skillChallengeTypes[1] == SkillChallengeType.numberOfTricksInLine && !challengeController.skillChallenge2PreviouslyCompleted  && !challengeController.skillChallenge2Completed)
			{
				uiController.UpdateNumTricksInLineLabel(numTricksInLine);
				numTricksInLineInProgress = true;
			} 
			
			else if (skillChallengeTypes[2] == SkillChallengeType.numberOfTricksInLine && !challengeController.skillChallenge3PreviouslyCompleted && !challengeController.skillChallenge3Completed)
			{
				uiController.UpdateNumTricksInLineLabel(numTricksInLine);
				numTricksInLineInProgress = true;
			}
			
			else if (skillChallengeTypes[3] == SkillChallengeType.numberOfTricksInLine && !challengeController.skillChallenge4PreviouslyCompleted && !challengeController.skillChallenge4Completed)
			{
				uiController.UpdateNumTricksInLineLabel(numTricksInLine);
				numTricksInLineInProgress = true;
			}
		} else if (!lineInProgress && numTricksInLineInProgress){
			numTricksInLineInProgress = false;
			uiController.ClearTrickTimeLabel();
		}
		
		
		
		
		//Continuously update the trick score value while the trick takes place.
		if (trickInProgress || spinInProgress){
			if (!bikeState.grindingPaused){
				// While grinding is paused, the display holds its last value.
				uiController.SetTrickScore((int)(currentTrickScore + (currentTrickValue * trickTimer) + (spinTimer * spinMultiplier)), false);
			}
		}
		
		// EndLineAfterOneMoreFrame sets lineInProgress to false at once, so only one such
		// coroutine starts per line.
		if (lineInProgress && bikeState.hasFinishedLevel){
			StartCoroutine("EndLineAfterOneMoreFrame");
		}
		
		if (lineInProgress && !bikeState.fwInAir && !bikeState.bwInAir && !bikeState.hasFinishedLevel){ //If the line is in progress but the player isn't flipping, then the line has ended. 
			StartCoroutine("EndLineAfterOneMoreFrame");
		}
		
		
		// A crash while the line is still open discards it immediately instead of waiting for the
		// delayed check.
		if (bikeState.hasCrashed && lineInProgress){
			
			lineInProgress = false;	
			trickInProgress = false;
			spinInProgress = false;	
			trickTimer = 0f;
			spinTimer = 0f;
			currentTrickValue = 0;
			CrashCurrentLine();
		}
	}
		
	
	IEnumerator EndLineAfterOneMoreFrame(){
		
		lineInProgress = false;	
		
		//Wait until the next frame has been reached to assess if the player has crashed, the trick completed (ending the line), or the player has done another line.
		
		yield return null;
		// Waits past the next frame's rendering, so a crash registered in that frame is seen
		// before the line is scored.
		yield return new WaitForEndOfFrame();
		
		if (bikeState.hasCrashed){
					trickInProgress = false;
					spinInProgress = false;
					trickTimer = 0f;
					spinTimer = 0f;
					currentTrickValue = 0;
					CrashCurrentLine();
		} else {
		
			//If the player has not crashed, score the line. 
			EndCurrentLine();
		
			trickInProgress = false;	
			spinInProgress = false;
			trickTimer = 0f;
			spinTimer = 0f;
			currentTrickValue = 0;
		}
	}
}
