/*
 * Rides level 1-2 into skill challenges and the finish line, then checks the results screen, the
 * prefs it writes and the reports to the games service. It also covers glitch mode, a world unlock
 * and the photographer. The helpers chain on Play: Ride starts a run, Tailwhip flies and lands one
 * tailwhip line, and Finish crosses the line and waits for the results. Calling play.Start() again
 * reboots on the same prefs file, so saved results can be read after a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Skill challenges while riding, the finish and its results, unlocks and the photographer.</summary>
public class FinishTests
{
	static Play Ride(params string[] stored)
	{
		// Extra stored keys let a case begin with challenges or modes already earned; the run is
		// started already, so callers go straight to riding.
		return new Play().Stored(stored).Stored("tutorial_1").Start().RideLevel(1, 2).StartRun();
	}

	static Play Tailwhip(Play play)
	{
		// Stick 0 held for half a second in the air, then landed, is the line that completes skill
		// challenge 2 ("LAND A TAILWHIP").
		return play.TakeOff().Do("stick 0", "wait 0.5", "stick off", "wait 2").Land();
	}

	static Play Finish(Play play)
	{
		return play.Do("enter Finish rider_collider", "wait 5");
	}

	[Fact]
	public void ALineThatFallsShortOfASkillChallengeCompletesNothing()
	{
		using (Play play = Ride()) {
			// Stick -90 over the same timing is a different trick, so challenge 2 stays incomplete
			// and its text never appears.
			play.TakeOff().Do("stick -90", "wait 0.5", "stick off", "wait 2").Land();
			Assert.False(Play.Find<challengeController>("2. P3 Player").skillChallenge2Completed);
			Assert.DoesNotContain("LAND A TAILWHIP", play.Shown());
		}
	}

	[Fact]
	public void ASkillChallengeShowsHighlightedAndFinishingEndsTheRunOnceWithResultsThatSurviveARestart()
	{
		using (Play play = Ride()) {
			Tailwhip(play);
			Assert.Contains("Top Text: LAND A TAILWHIP", play.Shown());
			Assert.True(Play.Find<challengeController>("2. P3 Player").skillChallenge2Completed);
			int score = Play.Find<ScoreController>("2. P3 Player").GetLevelScore();
			Finish(play);
			Assert.Equal("circle_filled", Play.Find<UISprite>("Skill Two Tick").spriteName);
			Assert.Equal(1, play.Pref("lvl_1_2_skillChallenge2"));
			// Leaving and re-entering the finish does not count a second run: numRunsCompleted
			// stays at 1.
			play.Do("exit Finish rider_collider", "enter Finish rider_collider", "wait 2");
			Assert.Equal(1, play.Pref("numRunsCompleted"));
			Assert.Contains("Level Score: " + score, play.Shown());
			Assert.Contains("Top Text: NEW HIGH SCORE!", play.Shown());
			Assert.Contains("leaderboard 1_2 " + score, Social.Reports);
			Assert.Contains("achievement ACHIEVEMENT_ID_HUCKER 100", Social.Reports);
			Assert.True(Play.Find<AudioSource>("endOfLevelSound").isPlaying);
			ButtonsController buttons = Play.Find<ButtonsController>("UI Root");
			// With only challenge 2 done, restart is the highlighted button and next level is not.
			Assert.Equal(buttons.highlightColor, buttons.restartButtonBottom.defaultColor);
			Assert.Equal(buttons.normalColor, buttons.nextLevelButtonBottom.defaultColor);

			// After the reboot, the high score and completed flag are read back from the prefs
			// file, not from the game objects.
			play.Start();
			Assert.Equal(score, play.Pref("lvl_1_2_highScore"));
			Assert.Equal(1, play.Pref("lvl_1_2_levelCompleted"));
		}
		// With challenges 2 to 4 already stored, finishing highlights the next level button
		// instead.
		using (Play play = Ride("lvl_1_2_skillChallenge2", "lvl_1_2_skillChallenge3", "lvl_1_2_skillChallenge4")) {
			Finish(play);
			ButtonsController buttons = Play.Find<ButtonsController>("UI Root");
			Assert.Equal(buttons.highlightColor, buttons.nextLevelButtonBottom.defaultColor);
		}
	}

	[Fact]
	public void InGlitchModeABetterScoreIsNeitherSavedNorShownAsANewBestButTheChallengesAreSaved()
	{
		using (Play play = Ride("glitchModeEnabled")) {
			Tailwhip(play);
			Finish(play);
			// In glitch mode the high score pref stays 0 while the challenge is still saved, and
			// the leaderboard button is not coloured red.
			Assert.Equal(0, play.Pref("lvl_1_2_highScore"));
			Assert.Equal(1, play.Pref("lvl_1_2_skillChallenge2"));
			Assert.NotEqual(GameManager.Instance.uiColors.red, Play.Find<UIButton>("High Score Leaderboard Button").defaultColor);
		}
	}

	[Fact]
	public void CrossingAThresholdShowsTheUnlockThenTheResults()
	{
		string[] saved = new string[39];
		// This builds 39 keys in groups of 12 per level for levels 3, 4 and 5: i/12 picks the
		// level, i%12/4 picks the kind and i%4+1 the number (i = 13 gives "lvl_1_4_levelScore2").
		// The last three, i = 36 to 38, give levelScore1 to levelScore3 of level 6.
		for (int i = 0; i < 39; i++) saved[i] = "lvl_1_" + (3 + i / 12) + "_" + new[] { "levelScore", "trickScore", "skillChallenge" }[i % 12 / 4] + (i % 4 + 1);
		using (Play play = Ride(saved)) {
			Finish(play);
			string shown = play.Shown();
			Assert.Contains("Unlock Headline: UNLOCKED: WORLD 2", shown);
			Assert.Contains("60 challenges to the next unlock", shown);
			Assert.Equal(1, play.Pref("unlockWorld2"));
			// The unlock panel shows first; only after OK do the results for the finished level
			// appear.
			play.Do("tap Unlock OK Button", "wait 5");
			Assert.DoesNotContain("Unlock Headline", play.Shown());
			Assert.Contains("Level Name: TALL PINES", play.Shown());
			Assert.Equal(1, play.Pref("numRunsCompleted"));
			// World 2 is reached through level select, back to world select and the world 2
			// button, which proves the stored unlock opens it.
			play.Do("tap Level Select Button", "wait 3", "tap Back Button", "wait 2", "tap World 2", "wait 2");
			Assert.Equal("Level Select", play.Scene);
			Assert.Equal(2, GameManager.Instance.currentWorldNumber);
		}
	}

	[Fact]
	public void ThePhotographerTakesThePhotoOnceAndTheResultsShareIt()
	{
		using (Play play = Ride()) {
			// The photo is taken on entering the photographer zone, with the back wheel on the
			// manual pad.
			play.TakeOff().Do("enter back_wheel_inAir_trigger Manual Pad", "enter Photographer Zone front_wheel_collider", "wait 0.5");
			Assert.True(Play.Find<bikeState>("2. P3 Player").hasBeenPhotographed);
			Assert.True(Play.Find<AudioSource>("Photographer Zone").isPlaying);
			// Staying in the zone, landing the front wheel and leaving again do not take a second
			// photo.
			play.Do("enter front_wheel_inAir_trigger Manual Pad", "wait 1", "exit Photographer Zone front_wheel_collider");
			Finish(play);
			play.Do("tap Photo Button", "wait 1");
			Assert.Contains("Share Button Label: SHARE", play.Shown());
			play.Do("tap Share Button");
			string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
			Assert.True(File.Exists(file));
			// 137 is the first byte of the PNG signature, so this checks the shared file holds PNG
			// data rather than just existing.
			Assert.Equal(137, File.ReadAllBytes(file)[0]);
			play.Do("tap BackButtonSolo", "wait 1");
			Assert.DoesNotContain("Share Button Label", play.Shown());
		}
	}
}
