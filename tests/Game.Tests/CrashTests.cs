/*
 * Checks what the player sees and what is stored when a run crashes, is restarted or paused, when
 * the trick list opens, when stick codes are entered and when a level is left. Each case builds a
 * fresh Play, which boots the game with its own prefs file and rides into a level through the
 * menus. It then types commands into the host and reads the scene objects by name.
 */
using UnityEngine;
using Xunit;

/// <summary>Crashing, restarting, pausing, the trick list, the cheat codes and leaving a level.</summary>
public class CrashTests
{
	/// <summary>
	/// Every ride stores "tutorial_1" on top of the given keys and defaults to world 1, level 2, so
	/// all cases start on the same level unless they pass another.
	/// </summary>
	static Play Ride(int world = 1, int level = 2, params string[] stored)
	{
		return new Play().Stored(stored).Stored("tutorial_1").Start().RideLevel(world, level);
	}
	/// <summary>
	/// The bike is looked up again on every read rather than cached, so after a restart the state
	/// is read from whatever object carries the name at that moment.
	/// </summary>
	static bikeState Bike { get { return Play.Find<bikeState>("2. P3 Player"); } }

	[Fact]
	public void ABodyPartHittingTheGroundCrashesIntoRagdollAndLosesTheLine()
	{
		using (Play play = Ride()) {
			play.StartRun().TakeOff().Do("stick 0", "wait 0.3");
			// The speed is captured before the crash because the ragdoll's hip speed is checked
			// against it afterwards.
			Vector3 velocity = Play.Find<Rigidbody>("2. P3 Player").velocity;
			play.Do("enter head_collider Ground", "wait 0.5");
			Assert.True(Bike.hasCrashed);
			Assert.True(Bike.isRagdoll);
			// Once the rider goes to ragdoll, no object named "player" can be found; the restart
			// case checks that it comes back.
			Assert.False(GameObject.Find("player") != null);
			// The hip body's horizontal speed should be three times the bike's speed from before
			// the crash, compared to one decimal place.
			Assert.Equal(velocity.x * 3f, Play.Find<Rigidbody>("HipControl_").velocity.x, 1);
			Assert.True(Play.Find<ParticleSystem>("CFXM4 Drill Ground Hit (NO COLLISION)").isPlaying);
			play.Do("wait 1.5");
			// After the crash and a further wait, the level score is 0, so the unlanded line is
			// not added.
			Assert.Equal(0, Play.Find<ScoreController>("2. P3 Player").GetLevelScore());
			Assert.Contains("Restart Button Large Label: RESTART", play.Shown());
		}
		using (Play play = Ride()) {
			// A wheel or peg touching the rail is not a crash by itself; the crash comes from the
			// foot, and it is recorded as a grind crash.
			play.StartRun().Do("wait 1").TakeOff().Do("enter front_peg_inAir_trigger Rail", "enter back_peg_inAir_trigger Rail", "wait 0.3", "enter Left_Foot Rail", "wait 0.5");
			Assert.True(Bike.hasCrashed);
			Assert.Equal(CrashSurface.grind, Bike.crashSurface);
			Assert.True(Play.Find<ParticleSystem>("CFXM4 Sparks Explosion").isPlaying);
		}
		using (Play play = Ride()) {
			// Running the rider's own collider into the crash side of the rail crashes without any
			// take-off.
			play.StartRun().Do("wait 1", "enter rider_collider Rail Crash Side", "wait 0.3");
			Assert.True(Bike.hasCrashed);
		}
	}

	[Fact]
	public void RestartPutsTheRunBackAtItsStart()
	{
		using (Play play = Ride()) {
			Vector3 start = GameObject.Find("2. P3 Player").transform.position;
			// This is the same tailwhip line the skill-challenge tests use, so a score and
			// completed challenge 2 exist for the restart to clear.
			play.StartRun().TakeOff().Do("stick 0", "wait 0.5", "stick off", "wait 2").Land();
			Assert.True(Play.Find<ScoreController>("2. P3 Player").GetLevelScore() > 0);
			Assert.True(Play.Find<challengeController>("2. P3 Player").skillChallenge2Completed);
			play.Do("tap RestartButton", "wait 0.5");
			Assert.False(Bike.isActive);
			Assert.True(Play.Find<Rigidbody>("2. P3 Player").isKinematic);
			// The restart button returns the bike to the exact spot read before the run, inactive
			// and kinematic, until the next pump.
			Assert.Equal(start, GameObject.Find("2. P3 Player").transform.position);
			Assert.Equal(0, Play.Find<ScoreController>("2. P3 Player").GetLevelScore());
			Assert.False(Play.Find<challengeController>("2. P3 Player").skillChallenge2Completed);
			play.StartRun();
			Assert.True(Bike.isActive);

			play.TakeOff().Do("enter head_collider Ground", "wait 2", "key Q", "wait 0.5");
			Assert.True(Bike.hasCrashed);
			play.Do("tap Restart Button Large", "wait 0.5");
			// The large button on the crash screen brings back a whole rider, not just the bike,
			// so neither the crash nor the ragdoll state survives it.
			Assert.False(Bike.hasCrashed || Bike.isRagdoll);
			Assert.NotNull(GameObject.Find("player"));
			play.StartRun();
			Assert.False(Bike.fwInAir || Bike.bwInAir);
		}
	}

	[Fact]
	public void PausingStopsTimeAndResumeCarriesOn()
	{
		using (Play play = Ride()) {
			play.StartRun();
			play.Do("tap PauseButton", "wait 0.5");
			// With timeScale at 0, the position read before the wait must be unchanged after it.
			Assert.Equal(0f, Time.timeScale);
			Vector3 at = GameObject.Find("2. P3 Player").transform.position;
			play.Do("wait 1");
			Assert.Equal(at, GameObject.Find("2. P3 Player").transform.position);
			Assert.Contains("1. Resume Button Label: RESUME", play.Shown());
			play.Do("tap 1. Resume Button", "wait 1");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameObject.Find("2. P3 Player").transform.position.x > at.x);
			Assert.DoesNotContain("Level Name:", play.Shown());
			play.Do("press New Pump Button", "release New Pump Button");
			// Logged searches all output since the host was created, so any earlier "does not
			// respond" line would also fail this check.
			Assert.False(play.Logged("does not respond"));

			play.Do("key Escape", "wait 0.2");
			// Escape pauses like the pause button does.
			Assert.True(GameManager.Instance.isPaused);
			play.Do("tap 1. Resume Button", "wait 1");
			// Losing application focus pauses too, seen as timeScale going back to 0 right after a
			// resume.
			Play.Find<UIController>("UI Root").SendMessage("OnApplicationFocus", false);
			Assert.Equal(0f, Time.timeScale);
		}
	}

	[Fact]
	public void TheTrickListOpensSwitchesTabsHighlightsTheStickAndCloses()
	{
		using (Play play = Ride(1, 2)) {
			play.Do("tap HelpButton", "wait 0.5");
			Assert.Equal(BackButtonState.trickDisplay, Play.Find<UIController>("UI Root").backButtonState);
			play.Do("tap T2 Tab", "stick 90", "wait 0.2");
			HowToController howTo = Play.Find<HowToController>("Trick List Panel");
			Assert.Equal(howTo.highlightedLabel, howTo.labels[2].color);
			Assert.Equal(howTo.normalLabel, howTo.labels[1].color);
			// The count is taken over the whole "show" output, so eight entries must be on screen
			// for the second tab.
			Assert.Equal(8, System.Text.RegularExpressions.Regex.Matches(play.Shown(), "Trick List Entry").Count);
			play.Do("stick off", "tap BackButtonSolo", "wait 0.5");
			Assert.Equal(BackButtonState.none, Play.Find<UIController>("UI Root").backButtonState);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void TheStickCodesUnlockWhenTheBikeWaits()
	{
		// Each angle is followed by "stick off", so each is a separate flick; the T3 then T2
		// buttons close the code.
		string[] flicks = { "90", "90", "-90", "-90", "180", "0", "180", "0" };
		using (Play play = Ride()) {
			foreach (string angle in flicks) play.Do("stick " + angle, "stick off");
			play.Do("press New T3 Button", "release New T3 Button", "press New T2 Button", "release New T2 Button");
			// The code is only applied when the run starts, so the pref stays 0 while the bike
			// waits and becomes 1 after StartRun.
			Assert.Equal(0, play.Pref("unlockWorld6"));
			play.StartRun();
			Assert.Equal(1, play.Pref("unlockWorld6"));
			Assert.Equal(1, play.Pref("megaSpinUnlocked"));
		}
		// The same flicks with each angle swapped for its mirror, followed by a different button
		// order, unlock the special rider instead.
		string[] aFlicks = { "-90", "-90", "90", "90", "0", "180", "0", "180" };
		using (Play play = Ride()) {
			foreach (string angle in aFlicks) play.Do("stick " + angle, "stick off");
			play.Do("press New T2 Button", "release New T2 Button", "press New T2 Button", "release New T2 Button", "press New T3 Button", "release New T3 Button", "press New T3 Button", "release New T3 Button");
			play.StartRun();
			Assert.Equal(1, play.Pref("specialCharacterUnlocked"));
		}
	}

	[Fact]
	public void LeavingGoesThroughTheLoadingSceneAndNextLevelIsLockedWhereItShouldBe()
	{
		using (Play play = Ride()) {
			AudioSource ambience = Play.Find<AudioSource>("Ambience");
			Assert.True(ambience.isPlaying);
			play.Do("tap PauseButton", "tap Level Select Button");
			// The ambience stops as soon as Level Select is tapped, before the scene change the
			// wait lets finish.
			Assert.False(ambience.isPlaying);
			play.Do("wait 2");
			Assert.Equal("Level Select", play.Scene);
		}
		using (Play play = Ride()) {
			play.Do("tap PauseButton", "tap Main Menu Button", "wait 3");
			Assert.Equal("Main Menu", play.Scene);
		}
		using (Play play = Ride()) {
			play.Do("tap PauseButton", "tap nextLevelButton", "wait 3");
			Assert.Equal("1_3", play.Scene);
			Assert.Equal("lvl_1_3", GameManager.Instance.levelIdentifier);
			// Unlike RideLevel, going on with the next level button leaves its details panel up,
			// waiting for "TAP TO RIDE".
			Assert.Contains("Dismiss Details Button Label: TAP TO RIDE", play.Shown());
		}
		// At level 10 of world 1 the next level button is disabled.
		using (Play play = Ride(1, 10)) {
			play.Do("tap PauseButton");
			Assert.False(Play.Find<UIButton>("nextLevelButton").isEnabled);
		}
		// This ride stores no tutorial and enters level 1 with a single tap; the next level button
		// is disabled there as well.
		using (Play play = new Play().Start().RideLevel(1, 1)) {
			play.Do("tap PauseButton");
			Assert.False(Play.Find<UIButton>("nextLevelButton").isEnabled);
		}
	}
}
