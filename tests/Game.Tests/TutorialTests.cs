/*
 * Drives the tutorial scenes through scripted Play commands and checks the panels shown, saved
 * prefs, scene changes and buttons. The trick tutorial tests ride world 1 level 1 and go through
 * Step, which clears two opening panels, starts a run, leaves a step's start zone, jumps, performs
 * the given stick moves and lands in that step's end zone. Panel reads the current section name
 * from the UIController on UI Root, so that object must exist in the running scene. Each Play
 * lives in a using block, and one test opens a second Play with a stored pref to check that
 * progress carries over.
 */
using UnityEngine;
using Xunit;

/// <summary>The riding tutorials and the trick tutorials of the first level of a world.</summary>
public class TutorialTests
{
	/// <summary>One step of a trick tutorial, from its start zone where the bike starts: its panels, then a jump doing the given stick moves.</summary>
	static void Step(Play play, int step, params string[] moves)
	{
		// Clears the step's two opening panels before riding, with a one-second wait after each
		// tap.
		play.Do("wait 1", "tap Tutorial OK Button", "wait 1", "tap Tutorial OK Button", "wait 1");
		// The step number is spliced into the zone name, so step 2 exits Trick Tutorial 2 Start.
		play.StartRun().Do("exit Trick Tutorial " + step + " Start front_wheel_collider");
		play.TakeOff();
		foreach (string move in moves) play.Do(move);
		// Allows two seconds of airtime before landing, then moves the front wheel into the
		// matching end zone; the caller reads and dismisses the panel that follows.
		play.Do("wait 2").Land().Do("wait 0.5", "enter Trick Tutorial " + step + " End front_wheel_collider", "wait 1");
	}

	/// <summary>
	/// Returns the name of the tutorial section now showing, such as tut_2_4; if UI Root is
	/// missing, the GetComponent call on null throws.
	/// </summary>
	static string Panel() { return GameObject.Find("UI Root").GetComponent<UIController>().currentTutorialSectionName; }

	[Fact]
	public void TheTrickTutorialSetsUpTheFirstUnfinishedStep()
	{
		// A stored first skill challenge makes the level open on step 2: step 1's colliders are
		// absent and only the second trickTutorialController is enabled.
		using (Play play = new Play().Stored("lvl_1_1_skillChallenge1").Start().RideLevel(1, 1)) {
			Assert.False(GameObject.Find("Tutorial 1 Colliders") != null);
			Assert.NotNull(GameObject.Find("Tutorial 2 Colliders"));
			Assert.True(GameObject.Find("Tutorials").GetComponents<trickTutorialController>()[1].enabled);
			Assert.False(GameObject.Find("Tutorials").GetComponents<trickTutorialController>()[0].enabled);
		}
	}

	[Fact]
	public void ASuccessfulStepSavesAndAdvancesAFailedOneRetriesAndTheFourthEndsTheLevel()
	{
		using (Play play = new Play().Start().RideLevel(1, 1)) {
			// A move of 90 fails step 1: the retry panel appears, the pref stays 0 and step 1's
			// colliders remain.
			Step(play, 1, "stick 90", "wait 0.5", "stick off");
			Assert.Equal("tut_2_4", Panel());
			play.Do("tap Tutorial OK Button", "wait 1");
			Assert.Equal(0, play.Pref("lvl_1_1_skillChallenge1"));
			Assert.NotNull(GameObject.Find("Tutorial 1 Colliders"));

			// A move of -90 passes step 1, which sets the pref to 1 and brings in step 2's
			// colliders.
			Step(play, 1, "stick -90", "wait 0.5", "stick off");
			Assert.Equal("tut_2_3", Panel());
			play.Do("tap Tutorial OK Button", "wait 1");
			Assert.Equal(1, play.Pref("lvl_1_1_skillChallenge1"));
			Assert.NotNull(GameObject.Find("Tutorial 2 Colliders"));

			Step(play, 2, "stick -45", "wait 0.5", "stick off");
			play.Do("tap Tutorial OK Button", "wait 1");
			// Step 3 needs its on-screen button tapped during the jump, before the stick move.
			Step(play, 3, "tap New T3 Button", "stick -90", "wait 0.5", "stick off");
			play.Do("tap Tutorial OK Button", "wait 1");
			Assert.Equal(1, play.Pref("lvl_1_1_skillChallenge3"));
			// Step 4 chains two opposite moves in one jump with two seconds between them; passing
			// it shows the final panel, and dismissing that marks tutorial_1 done and unlocks the
			// world 1 levels.
			Step(play, 4, "stick -90", "wait 0.5", "stick off", "wait 2", "stick 90", "wait 0.5", "stick off");
			Assert.Equal("tut_5_3", Panel());
			play.Do("tap Tutorial OK Button", "wait 5");
			Assert.Equal(1, play.Pref("tutorial_1"));
			Assert.Contains("Unlock Headline: UNLOCKED: WORLD 1 LEVELS", play.Shown());
			play.Do("tap Unlock OK Button", "wait 5");
			Assert.True(Play.Find<UIButton>("nextLevelButton").isEnabled);
		}
	}

	[Fact]
	public void ManualsDoNotScoreOnTheFirstTutorialLevel()
	{
		using (Play play = new Play().Start().RideLevel(1, 1)) {
			// The back wheel touches the manual pad while airborne, and the trick list must not
			// record a manual.
			play.StartRun().TakeOff().Do("enter back_wheel_inAir_trigger Manual Pad", "wait 1");
			Assert.DoesNotContain("manual", Play.Find<UILabel>("trickList1").text);
		}
	}

	[Fact]
	public void AfterFiveRetriesNextLevelSkipsTheTutorial()
	{
		using (Play play = new Play().Start().RideLevel(1, 1)) {
			// Five restarts, each after clearing the opening panels and starting a run, build up
			// the retry count; the sixth attempt is paused so the menu can be inspected.
			for (int i = 0; i < 5; i++) play.Do("tap Tutorial OK Button", "wait 1", "tap Tutorial OK Button", "wait 1").StartRun().Do("tap RestartButton", "wait 0.5");
			play.Do("tap Tutorial OK Button", "wait 1", "tap Tutorial OK Button", "wait 1").StartRun().Do("tap PauseButton", "wait 0.5");
			// After these retries the pause menu's next-level button reads SKIP TUTORIAL; taking
			// it marks tutorial_1 finished and, after the unlock panel, the fourth skill challenge
			// as well.
			Assert.Contains("nextLevelButton Label: SKIP TUTORIAL", play.Shown());
			play.Do("tap nextLevelButton", "wait 2");
			Assert.Equal(1, play.Pref("tutorial_1"));
			play.Do("tap Unlock OK Button", "wait 5");
			Assert.Equal(1, play.Pref("lvl_1_1_skillChallenge4"));
		}
	}

	[Fact]
	public void TheRidingTutorialShowsItsMessagesCompletesAndLeadsToTheNext()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "tap Tutorial 1", "wait 3");
			Assert.Equal("tutorial_1", play.Scene);
			Assert.Equal("tut_1_0", Panel());
			Assert.Contains("Welcome! Hold PUMP to start riding.", play.Shown());
			play.Do("tap Tutorial OK Button", "wait 2");
			Assert.Equal("tut_1_1", Panel());
			play.Do("tap Tutorial OK Button", "wait 1", "press New Pump Button", "wait 0.5", "exit Start Pump Zone front_wheel_collider", "enter ReleaseCollider front_wheel_collider", "wait 0.5");
			Assert.Equal("tut_1_2", Panel());
			// The game is paused while the release panel is up.
			Assert.Equal(0f, Time.timeScale);
			play.Do("tap Tutorial OK Button", "wait 1", "release New Pump Button", "exit ReleaseCollider front_wheel_collider", "wait 0.5", "enter End Of Tutorial front_wheel_collider", "wait 1");
			Assert.Equal("tut_1_5", Panel());
			play.Do("tap Tutorial OK Button", "wait 1", "tap Next Section Button", "wait 1");
			Assert.Equal(1, play.Pref("Tutorial 1"));
			// Finishing the riding tutorial stores its own pref, writes no level-completed key and
			// logs no exception.
			Assert.False(play.Logged("Exception") || PlayerPrefs.HasKey("_levelCompleted"));
			play.Do("tap PauseButton", "wait 0.5", "tap Level Select Button", "wait 3");
			Assert.Contains("Bottom Level Name: First Drop", play.Shown());
		}
		// A fresh Play with Tutorial 1 stored checks for the tick on its selection entry, then
		// checks that the pause menu's Next Tutorial button loads tutorial_2.
		using (Play play = new Play().Stored("Tutorial 1").Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2");
			Assert.True(GameObject.Find("Tutorial 1").transform.Find("Tick").GetComponent<UISprite>().enabled);
			Assert.False(GameObject.Find("Tutorial 2").transform.Find("Tick").GetComponent<UISprite>().enabled);
			play.Do("tap Tutorial 1", "wait 3", "tap PauseButton", "wait 0.5", "tap Next Tutorial Button", "wait 3");
			Assert.Equal("tutorial_2", play.Scene);
		}
	}

	[Fact]
	public void TheNextSectionButtonRestartsTheRunOnce()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "tap Tutorial 2", "wait 3", "tap Tutorial OK Button", "wait 1");
			play.StartRun().Do("wait 0.5", "tap Next Section Button", "wait 0.5");
			// Tapping Next Section stops the run, so the bike stays inactive until StartRun is
			// called again.
			Assert.False(Play.Find<bikeState>("2. P3 Player").isActive);
			play.StartRun().Do("wait 1");
			Assert.True(Play.Find<bikeState>("2. P3 Player").isActive);
		}
	}
}
