/*
 * Each test rides a level through the Play host and drives challengeController with hand-made
 * trick lines, scores and triggers. It then reads back either slot 1's completion flag or the
 * prefs that saving wrote. Every Completes call opens and disposes its own Play, so each
 * true/false pair judges two separate runs. None of them share a flag or a pref.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The challenge rules, judged by challengeController on the player of a level scene.</summary>
public class ChallengeTests
{
	/// <summary>
	/// Returns a single populated segment holding one Trick per id, in the given order. Line() with
	/// no ids still gives a populated segment, which the gap and photo cases use because the trick
	/// content does not decide them.
	/// </summary>
	static List<TrickSegment> Line(params TrickID[] ids)
	{
		TrickSegment segment = new TrickSegment { isPopulated = true };
		foreach (TrickID id in ids) segment.tricks.Add(new Trick { id = id });
		return new List<TrickSegment> { segment };
	}

	/// <summary>A level whose first slot is the given challenge, in a level scene; the run is then judged.</summary>
	static bool Completes(SkillChallenge slot, Action<challengeController, Play> run)
	{
		// The slot is written after RideLevel has loaded the level, so it replaces that level's
		// first challenge. Only skillChallenge1Completed is returned, which is why every check
		// below passes slot 1.
		using (Play play = new Play().Stored("tutorial_1").Start().RideLevel(1, 2)) {
			GameManager.Instance.currentLevelChallenges.skillChallenge1 = slot;
			challengeController challenges = Play.Find<challengeController>("2. P3 Player");
			challenges.Reset();
			run(challenges, play);
			return challenges.skillChallenge1Completed;
		}
	}

	[Fact]
	public void TrickChallengesCompleteOnTheLineThatMeetsThemOnly()
	{
		SkillChallenge target = new SkillChallenge { skillChallenge = SkillChallengeType.targetTrick, _2_targetTrick = TrickID.tailwhip };
		// Tailwhip is the second trick of the line and still counts, so the target may sit
		// anywhere in the line. A line of barspin alone fails.
		Assert.True(Completes(target, (c, p) => c.CheckTrick(1, SkillChallengeType.targetTrick, Line(TrickID.barspin, TrickID.tailwhip))));
		Assert.False(Completes(target, (c, p) => c.CheckTrick(1, SkillChallengeType.targetTrick, Line(TrickID.barspin))));

		SkillChallenge twice = new SkillChallenge { skillChallenge = SkillChallengeType.doTargetTrickNumTimes, _12_targetTrickNumTimesChallenge = new TrickNumTimesChallenge { trickType = TrickID.threesixty, numOfTimes = 2 } };
		// This segment holds no trick ids, only spin counters, yet it meets the two-times target.
		// The next case shows that one threesixty id in a line does not.
		List<TrickSegment> spins = new List<TrickSegment> { new TrickSegment { isPopulated = true, numSpins = 1, num180s = 2 } };
		Assert.True(Completes(twice, (c, p) => c.CheckTrick(1, SkillChallengeType.doTargetTrickNumTimes, spins)));
		Assert.False(Completes(twice, (c, p) => c.CheckTrick(1, SkillChallengeType.doTargetTrickNumTimes, Line(TrickID.threesixty))));

		SkillChallenge inLine = new SkillChallenge { skillChallenge = SkillChallengeType.numberOfTricksInLine, _3_numberOfTricksInLine = 3 };
		// With a target of 3, a line of exactly 3 passes and 2 fails, so the target is a minimum
		// that is met on equality.
		Assert.True(Completes(inLine, (c, p) => c.CheckNumberOfTricksInLineChallenge(1, 3)));
		Assert.False(Completes(inLine, (c, p) => c.CheckNumberOfTricksInLineChallenge(1, 2)));

		SkillChallenge held = new SkillChallenge { skillChallenge = SkillChallengeType.trickForAmountOfTime, _5_trickTimeChallenge = new TrickForTimeChallenge { trickType = TrickID.manual, timeLengthInSeconds = 2f } };
		// Against a 2 second target, 2.1 passes and 1.9 fails; exactly 2.0 is not tried here.
		Assert.True(Completes(held, (c, p) => c.CheckTrickTime(1, 2.1f)));
		Assert.False(Completes(held, (c, p) => c.CheckTrickTime(1, 1.9f)));
	}

	[Fact]
	public void RunChallengesCountOverTheWholeRun()
	{
		SkillChallenge times = new SkillChallenge { skillChallenge = SkillChallengeType.doTrickNumTimes, _4_trickNumTimesChallenge = new TrickNumTimesChallenge { trickType = TrickID.barspin, numOfTimes = 2 } };
		// Barspins go through the player's ScoreController rather than a line, so the count builds
		// over the run. The check comes after n registrations: 2 meets numOfTimes 2, and 1 falls
		// short.
		Action<challengeController, Play, int> doBarspins = (c, p, n) => {
			ScoreController score = Play.Find<ScoreController>("2. P3 Player");
			for (int i = 0; i < n; i++) score.TrickRegister(new Trick { id = TrickID.barspin, trickDifficulty = 1 });
			c.CheckTrickNumTimesChallenge(1);
		};
		Assert.True(Completes(times, (c, p) => doBarspins(c, p, 2)));
		Assert.False(Completes(times, (c, p) => doBarspins(c, p, 1)));

		SkillChallenge racer = new SkillChallenge { skillChallenge = SkillChallengeType.boostInLevel };
		// One SetHasRacered call is not enough; two are needed to complete boostInLevel.
		Assert.True(Completes(racer, (c, p) => { c.SetHasRacered(); c.SetHasRacered(); }));
		Assert.False(Completes(racer, (c, p) => c.SetHasRacered()));

		SkillChallenge jumps = new SkillChallenge { skillChallenge = SkillChallengeType.doThisNumberOfJumps, _7_numberOfJumps = 4 };
		Action<challengeController, Play, int> jump = (c, p, n) => {
			p.StartRun();
			// Each pass is one full jump: pump for 0.5 s, take off, land, then pump 2 s toward the
			// next ramp. Four jumps meet _7_numberOfJumps 4, and three do not.
			for (int i = 0; i < n; i++) p.Do("press New Pump Button", "wait 0.5", "release New Pump Button").TakeOffFromRamp().Land().Do("press New Pump Button", "wait 2", "release New Pump Button");
			// Each landing ends the ramp's lift, so the pumped bike rides on to the next ramp.
			Assert.False(Play.Find<bikeState>("2. P3 Player").hasCrashed);
			c.CheckNumJumpsChallengeCompleted();
		};
		Assert.True(Completes(jumps, (c, p) => jump(c, p, 4)));
		Assert.False(Completes(jumps, (c, p) => jump(c, p, 3)));

		SkillChallenge finish = new SkillChallenge { skillChallenge = SkillChallengeType.completeLevel };
		// completeLevel follows exactly the flag given to SetLevelCompleted.
		Assert.True(Completes(finish, (c, p) => c.SetLevelCompleted(true)));
		Assert.False(Completes(finish, (c, p) => c.SetLevelCompleted(false)));
	}

	[Fact]
	public void BellGapAndPhotoCountOnlyWhenTheRiderDidThem()
	{
		SkillChallenge bell = new SkillChallenge { skillChallenge = SkillChallengeType.ringTheBell };
		// The bell is rung with 15 or 0 before the check. Only the 15 run completes, and the
		// result is judged when CheckTrick runs.
		Assert.True(Completes(bell, (c, p) => { c.CowBellRung(15); c.CheckTrick(1, SkillChallengeType.ringTheBell, Line(TrickID.barspin)); }));
		Assert.False(Completes(bell, (c, p) => { c.CowBellRung(0); c.CheckTrick(1, SkillChallengeType.ringTheBell, Line(TrickID.barspin)); }));

		SkillChallenge gap = new SkillChallenge { skillChallenge = SkillChallengeType.clearTheGap, _11_gapID = 1 };
		// GapCleared is called, but the gap set is 2 while the challenge names gap 1, so it does
		// not count.
		Assert.False(Completes(gap, (c, p) => { c.SetGapID(2); c.GapCleared(); c.CheckTrick(1, SkillChallengeType.clearTheGap, Line()); }));
		// Through the gap's trigger: a wheel that touches down inside fails the jump, even when it bounces off and the other wheel follows it in.
		Assert.True(Completes(gap, (c, p) => { p.StartRun().TakeOff().Do("enter front_wheel_inAir_trigger Gap", "enter back_wheel_inAir_trigger Gap", "wait 0.5", "exit front_wheel_inAir_trigger Gap", "exit back_wheel_inAir_trigger Gap"); c.CheckTrick(1, SkillChallengeType.clearTheGap, Line()); }));
		// Here the front wheel touches Ground while still inside the Gap trigger. That is enough
		// to fail, even though the back wheel enters Gap after the front wheel leaves Ground.
		Assert.False(Completes(gap, (c, p) => { p.StartRun().TakeOff().Do("enter front_wheel_inAir_trigger Gap", "enter front_wheel_inAir_trigger Ground", "wait 0.1", "exit front_wheel_inAir_trigger Ground", "wait 0.1", "enter back_wheel_inAir_trigger Gap", "wait 0.1", "exit front_wheel_inAir_trigger Gap", "exit back_wheel_inAir_trigger Gap"); c.CheckTrick(1, SkillChallengeType.clearTheGap, Line()); }));

		SkillChallenge photo = new SkillChallenge { skillChallenge = SkillChallengeType.impressThePhotographer };
		// The photo challenge passes only when bikeState.photoShouldBeProcessed is set before
		// CheckTrick. An otherwise identical run without it fails.
		Assert.True(Completes(photo, (c, p) => { Play.Find<bikeState>("2. P3 Player").photoShouldBeProcessed = true; c.CheckTrick(1, SkillChallengeType.impressThePhotographer, Line()); }));
		Assert.False(Completes(photo, (c, p) => c.CheckTrick(1, SkillChallengeType.impressThePhotographer, Line())));
	}

	[Fact]
	public void ScoreWithTheseTricksNeedsThePointsAndOnlyAllowedTricks()
	{
		// Builds the same 5000-point rule with barspin as the only listed trick. whitelist picks
		// whether the list allows or bans its tricks, and t2Allowed sets allT2TricksAllowed.
		Func<bool, bool, SkillChallenge> rules = (whitelist, t2Allowed) => new SkillChallenge {
			skillChallenge = SkillChallengeType.scoreWithTheseTricks,
			_6_scoreWithTheseTricksChallenge = new ScorePointsWithTheseTricksChallenge { points = 5000, selectionIsWhitelist = whitelist, allT2TricksAllowed = t2Allowed, trickList = new[] { TrickID.barspin } }
		};
		// The register counts uses per trick, indexed by (int)TrickID. It is sized 100, so every
		// id a run lists must cast below 100.
		Func<TrickID[], int, Action<challengeController, Play>> run = (done, score) => (c, p) => {
			int[] register = new int[100];
			foreach (TrickID id in done) register[(int)id]++;
			c.CheckScorePointsWithTricksChallenge(1, score, register);
		};
		// Whitelist of barspin: 5000 points pass on equality and 4999 fail. Adding decade fails
		// even at 6000, unless allT2TricksAllowed is set, in which case this test treats decade as
		// covered. With a blacklist, decade alone passes and barspin fails.
		Assert.True(Completes(rules(true, false), run(new[] { TrickID.barspin }, 5000)));
		Assert.False(Completes(rules(true, false), run(new[] { TrickID.barspin }, 4999)));
		Assert.False(Completes(rules(true, false), run(new[] { TrickID.barspin, TrickID.decade }, 6000)));
		Assert.True(Completes(rules(true, true), run(new[] { TrickID.barspin, TrickID.decade }, 6000)));
		Assert.True(Completes(rules(false, false), run(new[] { TrickID.decade }, 6000)));
		Assert.False(Completes(rules(false, false), run(new[] { TrickID.barspin }, 6000)));
	}

	[Fact]
	public void TheTutorialLevelsFourStepsUnlockItsWorld()
	{
		// Nothing is stored, so tutorial_1 starts unset on level 1_1. After one of the four slots
		// it saves as 0. After all four it is 1, and slot 4 is saved under
		// lvl_1_1_skillChallenge4, the world_level_kindSlot key pattern.
		using (Play play = new Play().Start().RideLevel(1, 1)) {
			challengeController challenges = Play.Find<challengeController>("2. P3 Player");
			challenges.CheckTrick(1, SkillChallengeType.targetTrick, Line(TrickID.turndown));
			challenges.SaveCompletedChallenges();
			Assert.Equal(0, play.Pref("tutorial_1"));
			challenges.CheckTrick(2, SkillChallengeType.targetTrick, Line(TrickID.onefootcan));
			challenges.CheckTrick(3, SkillChallengeType.targetTrick, Line(TrickID.nacnac));
			challenges.CheckNumberOfTricksInLineChallenge(4, 2);
			challenges.SaveCompletedChallenges();
			Assert.Equal(1, play.Pref("tutorial_1"));
			Assert.Equal(1, play.Pref("lvl_1_1_skillChallenge4"));
		}
	}

	[Fact]
	public void SavingNeverClearsAnEarlierCompletion()
	{
		// A score of 4000 earns only levelScore1 (levelScore2 stays 0). The stored skillChallenge3
		// and levelScore4 are still 1 after saving, although this run did not earn them.
		using (Play play = new Play().Stored("tutorial_1", "lvl_1_2_skillChallenge3", "lvl_1_2_levelScore4").Start().RideLevel(1, 2)) {
			challengeController challenges = Play.Find<challengeController>("2. P3 Player");
			challenges.CheckLevelScore(4000);
			challenges.SaveCompletedChallenges();
			Assert.Equal(1, play.Pref("lvl_1_2_skillChallenge3"));
			Assert.Equal(1, play.Pref("lvl_1_2_levelScore4"));
			Assert.Equal(1, play.Pref("lvl_1_2_levelScore1"));
			Assert.Equal(0, play.Pref("lvl_1_2_levelScore2"));
		}
	}

	[Fact]
	public void AnUnlockComesDueOnceItsThresholdIsCrossed()
	{
		using (Play play = new Play().Stored("tutorial_1").Start()) {
			// 38 challenges saved on other levels; this run's level-score tiers (4000, 8000) make 39, then 40.
			for (int level = 3; level <= 5; level++)
				for (int i = 1; i <= 4; i++) { PlayerPrefs.SetInt("lvl_1_" + level + "_levelScore" + i, 1); PlayerPrefs.SetInt("lvl_1_" + level + "_trickScore" + i, 1); PlayerPrefs.SetInt("lvl_1_" + level + "_skillChallenge" + i, 1); }
			PlayerPrefs.SetInt("lvl_1_6_levelScore1", 1);
			PlayerPrefs.SetInt("lvl_1_6_levelScore2", 1);
			// The prefs above are written after Start and before RideLevel, so they are in place
			// when the level is ridden.
			play.RideLevel(1, 2);
			challengeController challenges = Play.Find<challengeController>("2. P3 Player");

			challenges.CheckLevelScore(4000);
			// At 39 challenges no unlock is due yet, and numChallengesTilNextUnlock is 1, putting
			// this unlock at 40.
			Assert.Equal("", challenges.ChallengeUnlock().unlockName);
			Assert.Equal(1, challenges.numChallengesTilNextUnlock);

			challenges.CheckLevelScore(8000);
			// At 40, unlockWorld2 is returned and its pref is set to 1. The next gap becomes 60,
			// and a second call gives an empty name, so an unlock is handed out once.
			GameUnlock unlock = challenges.ChallengeUnlock();
			Assert.Equal("unlockWorld2", unlock.unlockName);
			Assert.Equal(60, challenges.numChallengesTilNextUnlock);
			Assert.Equal(1, play.Pref("unlockWorld2"));
			Assert.Equal("", challenges.ChallengeUnlock().unlockName);
		}
	}
}
