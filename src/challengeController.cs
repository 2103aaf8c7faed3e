using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Prime31;

/// <summary>
/// Judges the current level's challenges (GameManager.currentLevelChallenges, saved under
/// GameManager.levelIdentifier) for the run in progress: the four skill challenges, the four
/// level-score tiers and the four trick-score tiers, and the level's own completion. Lives on the
/// player, "2. P3 Player".
/// </summary>
public class challengeController : MonoBehaviour {

	/// <summary>
	/// The layers of the rider and the bike; only these ring the bell.
	/// </summary>
	static readonly int[] riderLayers = { 15, 16, 19 };

	// Index 1 to 4 is the slot or tier; index 0 is unused.
	private bool[] skillCompleted = new bool[5];
	private bool[] skillPreviouslyCompleted = new bool[5];
	private bool[] levelScoreCompleted = new bool[5];
	private bool[] trickScoreCompleted = new bool[5];
	private bool levelCompleted;

	private bool bellRung;
	private int gapID = -1;
	private bool gapCleared;
	private int numRacers;

	private Dictionary<TrickID, int> trickDifficulties;

	bikeState bikeState;
	ScoreController scoreController;
	UIController uiController;

	public bool skillChallenge1Completed { get { return skillCompleted[1]; } }
	public bool skillChallenge2Completed { get { return skillCompleted[2]; } }
	public bool skillChallenge3Completed { get { return skillCompleted[3]; } }
	public bool skillChallenge4Completed { get { return skillCompleted[4]; } }
	public bool skillChallenge1PreviouslyCompleted { get { return skillPreviouslyCompleted[1]; } }
	public bool skillChallenge2PreviouslyCompleted { get { return skillPreviouslyCompleted[2]; } }
	public bool skillChallenge3PreviouslyCompleted { get { return skillPreviouslyCompleted[3]; } }
	public bool skillChallenge4PreviouslyCompleted { get { return skillPreviouslyCompleted[4]; } }

	/// <summary>
	/// Challenges still to complete before the next unlock, worked out by ChallengeUnlock.
	/// </summary>
	public int numChallengesTilNextUnlock { get; private set; }

	void Awake()
	{
		bikeState = GetComponent<bikeState>();
		scoreController = GetComponent<ScoreController>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		Reset();
	}

	LevelChallenge Level { get { return GameManager.Instance.currentLevelChallenges; } }

	SkillChallenge Slot(int slot)
	{
		if (Level == null) {
			return null;
		}
		switch (slot) {
			case 1: return Level.skillChallenge1;
			case 2: return Level.skillChallenge2;
			case 3: return Level.skillChallenge3;
			case 4: return Level.skillChallenge4;
			default: return null;
		}
	}

	SkillChallengeType TypeOf(int slot)
	{
		SkillChallenge challenge = Slot(slot);
		return challenge == null ? SkillChallengeType.none : challenge.skillChallenge;
	}

	/// <summary>
	/// Forgets the run and rereads what was saved before. Safe to call more than once.
	/// </summary>
	public void Reset()
	{
		for (int i = 1; i <= 4; i++) {
			skillCompleted[i] = false;
			levelScoreCompleted[i] = false;
			trickScoreCompleted[i] = false;
			skillPreviouslyCompleted[i] = P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_skillChallenge" + i) == 1;
		}
		levelCompleted = false;
		bellRung = false;
		numRacers = 0;
		ResetGapVals();
	}

	/// <summary>
	/// Completes a skill challenge slot for this run. A slot newly completed shows its challenge
	/// text, highlighted, at the top of the screen.
	/// </summary>
	void CompleteSlot(int slot)
	{
		if (skillCompleted[slot]) {
			return;
		}
		skillCompleted[slot] = true;
		if (!skillPreviouslyCompleted[slot]) {
			bikeState.hasCompletedAnyChallengeOrBeatenHighScore = true;
			GameManager.Instance.topTextShouldBeHighlighted = true;
			uiController.ChallengeTextTweenIn(I2.Loc.ScriptLocalization.Get("Level Challenges/World " + Level.levelWorld + "/Level_" + Level.levelNumber + "_Challenge_" + slot, true));
		}
	}

	/// <summary>
	/// How often the trick appears in the finished line. Spins and flips are counted in the
	/// segments rather than listed: two 180s make a 360.
	/// </summary>
	int TimesInLine(TrickID id, List<TrickSegment> line)
	{
		int count = 0;
		foreach (TrickSegment segment in line) {
			if (id == TrickID.threesixty) {
				count += segment.numSpins + segment.num180s / 2;
			} else if (id == TrickID.oppothreesixty) {
				count += segment.numOppoSpins + segment.numOppo180s / 2;
			} else if (id == TrickID.oneeighty) {
				count += segment.num180s;
			} else if (id == TrickID.oppooneeighty) {
				count += segment.numOppo180s;
			} else if (id == TrickID.backflip) {
				count += segment.numBackflips;
			} else if (id == TrickID.frontflip) {
				count += segment.numFrontflips;
			} else {
				foreach (Trick trick in segment.tricks) {
					if (trick.id == id) {
						count++;
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// The challenges judged on the finished line: a target trick landed, the target trick landed
	/// the given number of times in the line, the photo taken, the bell rung, the gap cleared.
	/// </summary>
	public void CheckTrick(int slot, SkillChallengeType type, List<TrickSegment> line)
	{
		SkillChallenge challenge = Slot(slot);
		if (challenge == null || challenge.skillChallenge != type) {
			return;
		}
		bool met = false;
		if (type == SkillChallengeType.targetTrick) {
			met = TimesInLine(challenge._2_targetTrick, line) >= 1;
		} else if (type == SkillChallengeType.doTargetTrickNumTimes) {
			met = TimesInLine(challenge._12_targetTrickNumTimesChallenge.trickType, line) >= challenge._12_targetTrickNumTimesChallenge.numOfTimes;
		} else if (type == SkillChallengeType.impressThePhotographer) {
			met = bikeState.photoShouldBeProcessed;
		} else if (type == SkillChallengeType.ringTheBell) {
			met = bellRung;
		} else if (type == SkillChallengeType.clearTheGap) {
			met = gapCleared && gapID == challenge._11_gapID;
		}
		if (met) {
			CompleteSlot(slot);
		}
	}

	/// <summary>
	/// The trick done the given number of times over the whole run.
	/// </summary>
	public void CheckTrickNumTimesChallenge(int slot)
	{
		SkillChallenge challenge = Slot(slot);
		if (challenge != null && scoreController.GetNumTimesTrickDone(challenge._4_trickNumTimesChallenge.trickType) >= challenge._4_trickNumTimesChallenge.numOfTimes) {
			CompleteSlot(slot);
		}
	}

	public void CheckNumberOfTricksInLineChallenge(int slot, int numTricksInLine)
	{
		SkillChallenge challenge = Slot(slot);
		if (challenge != null && numTricksInLine >= challenge._3_numberOfTricksInLine) {
			CompleteSlot(slot);
		}
	}

	/// <summary>
	/// The level score reaches the points while every trick in the run's register is allowed: a
	/// trick of an allowed tier always is; otherwise a whitelist allows only the listed tricks and
	/// a blacklist all but the listed ones.
	/// </summary>
	public void CheckScorePointsWithTricksChallenge(int slot, int levelScore, int[] trickRegister)
	{
		SkillChallenge challenge = Slot(slot);
		if (challenge == null) {
			return;
		}
		ScorePointsWithTheseTricksChallenge rules = challenge._6_scoreWithTheseTricksChallenge;
		if (levelScore < rules.points) {
			return;
		}
		TrickID[] listed = rules.trickList ?? new TrickID[0];
		for (int i = 0; i < trickRegister.Length; i++) {
			TrickID id = (TrickID)i;
			if (trickRegister[i] == 0 || id == TrickID.t1 || id == TrickID.t2 || id == TrickID.t3) {
				continue;
			}
			int tier = TierOf(id);
			bool tierAllowed = (tier == 1 && rules.allT1TricksAllowed) || (tier == 2 && rules.allT2TricksAllowed) || (tier == 3 && rules.allT3TricksAllowed);
			bool isListed = System.Array.IndexOf(listed, id) >= 0;
			if (!tierAllowed && isListed != rules.selectionIsWhitelist) {
				return;
			}
		}
		CompleteSlot(slot);
	}

	/// <summary>
	/// A trick's tier (its trickDifficulty) as trickController sets it up; 0 for spins, flips,
	/// grinds and manuals.
	/// </summary>
	int TierOf(TrickID id)
	{
		if (trickDifficulties == null) {
			trickDifficulties = new Dictionary<TrickID, int>();
			trickController tricks = GetComponent<trickController>();
			foreach (FieldInfo field in typeof(trickController).GetFields()) {
				Trick trick = field.FieldType == typeof(Trick) ? (Trick)field.GetValue(tricks) : null;
				if (trick != null) {
					trickDifficulties[trick.id] = trick.trickDifficulty;
				}
			}
		}
		int tier;
		return trickDifficulties.TryGetValue(id, out tier) ? tier : 0;
	}

	public void CheckTrickTime(int slot, float time)
	{
		SkillChallenge challenge = Slot(slot);
		if (challenge != null && time >= challenge._5_trickTimeChallenge.timeLengthInSeconds) {
			CompleteSlot(slot);
		}
	}

	public void CowBellRung(int layer)
	{
		if (System.Array.IndexOf(riderLayers, layer) >= 0) {
			bellRung = true;
		}
	}

	/// <summary>
	/// The rider enters a gap: a new attempt at it.
	/// </summary>
	public void SetGapID(int id)
	{
		gapID = id;
		gapCleared = false;
	}

	public void GapCleared()
	{
		gapCleared = true;
	}

	public void GapNotCleared()
	{
		gapCleared = false;
	}

	public void ResetGapVals()
	{
		gapID = -1;
		gapCleared = false;
	}

	/// <summary>
	/// A racer (boostInLevel) counts towards the two the challenge asks for; the HUD shows "n/2".
	/// </summary>
	public void SetHasRacered()
	{
		numRacers++;
		for (int slot = 1; slot <= 4; slot++) {
			if (TypeOf(slot) == SkillChallengeType.boostInLevel && !skillCompleted[slot] && !skillPreviouslyCompleted[slot]) {
				uiController.SetHasBoostRacered(numRacers);
				if (numRacers >= 2) {
					CompleteSlot(slot);
				}
			}
		}
	}

	/// <summary>
	/// Judged at the end of the level, the last of the checks there: the results then highlight
	/// the way on when all four skill challenges are done, else restart.
	/// </summary>
	public void CheckNumJumpsChallengeCompleted()
	{
		for (int slot = 1; slot <= 4; slot++) {
			if (TypeOf(slot) == SkillChallengeType.doThisNumberOfJumps && bikeState.numJumpsThisRun >= Slot(slot)._7_numberOfJumps) {
				CompleteSlot(slot);
			}
		}
		if (AllSkillChallengesDone()) {
			uiController.AllChallengesCompletedThisRun();
		} else {
			uiController.NotAllChallengesCompletedThisRun();
		}
	}

	public void SetLevelCompleted(bool completed)
	{
		levelCompleted = completed;
		if (!completed) {
			return;
		}
		for (int slot = 1; slot <= 4; slot++) {
			if (TypeOf(slot) == SkillChallengeType.completeLevel) {
				CompleteSlot(slot);
			}
		}
	}

	bool AllSkillChallengesDone()
	{
		for (int slot = 1; slot <= 4; slot++) {
			if (!skillCompleted[slot] && !skillPreviouslyCompleted[slot]) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The skip-tutorial path: every skill challenge counts as done.
	/// </summary>
	public void SetAllSkillChallengesComplete()
	{
		for (int slot = 1; slot <= 4; slot++) {
			skillCompleted[slot] = true;
		}
	}

	public void CheckTrickScore(float trickScore)
	{
		if (Level != null) {
			CheckTiers(trickScoreCompleted, trickScore, "_trickScore", Level.trickScore1, Level.trickScore2, Level.trickScore3, Level.trickScore4);
		}
	}

	public void CheckLevelScore(int levelScore)
	{
		if (Level != null) {
			CheckTiers(levelScoreCompleted, levelScore, "_levelScore", Level.levelScore1, Level.levelScore2, Level.levelScore3, Level.levelScore4);
		}
	}

	void CheckTiers(bool[] completed, float score, string key, params int[] targets)
	{
		for (int tier = 1; tier <= 4; tier++) {
			if (!completed[tier] && score >= targets[tier - 1]) {
				completed[tier] = true;
				if (P31Prefs.getInt(GameManager.Instance.levelIdentifier + key + tier) != 1) {
					bikeState.hasCompletedAnyChallengeOrBeatenHighScore = true;
				}
			}
		}
	}

	bool IsTutorialLevel(string levelIdentifier)
	{
		return levelIdentifier == "lvl_1_1" || levelIdentifier == "lvl_2_1" || levelIdentifier == "lvl_3_1" || levelIdentifier == "lvl_4_1";
	}

	/// <summary>
	/// Writes 1 for what this run completed; an earlier 1 is never cleared. A tutorial level with
	/// all four skill challenges done also stores "tutorial_&lt;world&gt;", which opens that world's
	/// levels. A tutorial opened from the tutorials menu has no level, and saves nothing here.
	/// </summary>
	public void SaveCompletedChallenges()
	{
		string id = GameManager.Instance.levelIdentifier;
		if (string.IsNullOrEmpty(id)) {
			return;
		}
		if (levelCompleted) {
			P31Prefs.setInt(id + "_levelCompleted", 1);
		}
		for (int i = 1; i <= 4; i++) {
			if (levelScoreCompleted[i]) {
				P31Prefs.setInt(id + "_levelScore" + i, 1);
			}
			if (trickScoreCompleted[i]) {
				P31Prefs.setInt(id + "_trickScore" + i, 1);
			}
			if (skillCompleted[i]) {
				P31Prefs.setInt(id + "_skillChallenge" + i, 1);
				skillPreviouslyCompleted[i] = true;
			}
		}
		if (IsTutorialLevel(id) && AllSkillChallengesDone()) {
			P31Prefs.setInt("tutorial_" + Level.levelWorld, 1);
		}
	}

	/// <summary>
	/// This run's completions that are not saved yet.
	/// </summary>
	int UnsavedCompletions()
	{
		string id = GameManager.Instance.levelIdentifier;
		int count = 0;
		for (int i = 1; i <= 4; i++) {
			count += levelScoreCompleted[i] && P31Prefs.getInt(id + "_levelScore" + i) != 1 ? 1 : 0;
			count += trickScoreCompleted[i] && P31Prefs.getInt(id + "_trickScore" + i) != 1 ? 1 : 0;
			count += skillCompleted[i] && P31Prefs.getInt(id + "_skillChallenge" + i) != 1 ? 1 : 0;
		}
		return count;
	}

	/// <summary>
	/// The first unlock that has come due and is not stored yet: a count unlock once the completed
	/// challenges, this run's unsaved ones included, reach its threshold; a tutorial_N unlock once
	/// the tutorial level of world N has all four skill challenges done. It is stored as 1 under
	/// its name. With nothing due the unlock's name is "". Also works out
	/// numChallengesTilNextUnlock.
	/// </summary>
	public GameUnlock ChallengeUnlock()
	{
		int completed = GameManager.Instance.CalculateNoCompletedChallenges() + UnsavedCompletions();
		GameUnlock due = null;
		numChallengesTilNextUnlock = 0;
		foreach (GameUnlock unlock in GameManager.Instance.gameUnlocks) {
			bool isTutorial = unlock.unlockName.StartsWith("tutorial_");
			bool reached = isTutorial ? TutorialFinished(unlock.unlockName.Substring("tutorial_".Length)) : completed >= unlock.challengesRequired;
			if (due == null && reached && P31Prefs.getInt(unlock.unlockName) != 1) {
				due = unlock;
			}
			if (!isTutorial && completed < unlock.challengesRequired && numChallengesTilNextUnlock == 0) {
				numChallengesTilNextUnlock = unlock.challengesRequired - completed;
			}
		}
		if (due == null) {
			return new GameUnlock(string.Empty, 0, string.Empty, string.Empty);
		}
		P31Prefs.setInt(due.unlockName, 1);
		return due;
	}

	bool TutorialFinished(string world)
	{
		string id = "lvl_" + world + "_1";
		bool current = GameManager.Instance.levelIdentifier == id;
		for (int i = 1; i <= 4; i++) {
			if (P31Prefs.getInt(id + "_skillChallenge" + i) != 1 && !(current && skillCompleted[i])) {
				return false;
			}
		}
		return true;
	}
}
