/*
 * Rides level 1-2 with the tutorial done and boost racer unlocked and checks riding: starting with
 * a pump, pumping and tilting, air tricks and their clips, spins and flips, manual pads and rails,
 * boosts, and camera, sound and trails. The helpers read the bike, its body and the trick line
 * label afresh on every call. The scoring rules are checked by calling ScoreController directly.
 * LevelFeatureTests then rides the same level into its zones one after another, checking the flag
 * or effect each zone sets.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Riding a level: the run's start, pumping and leaning, tricks, and scoring the line.</summary>
public class RidingTests
{
	/// <summary>
	/// The "boostRacerUnlock" key is what lets a tilt pulse at take-off boost; the last boost case
	/// leaves it out to show that.
	/// </summary>
	static Play Level() { return new Play().Stored("tutorial_1", "boostRacerUnlock").Start().RideLevel(1, 2); }
	static bikeState Bike { get { return Play.Find<bikeState>("2. P3 Player"); } }
	static Rigidbody Body { get { return Play.Find<Rigidbody>("2. P3 Player"); } }
	/// <summary>
	/// The line is the text of the first trick list label, which lists the tricks of the current
	/// line.
	/// </summary>
	static string Line(Play play) { return Play.Find<UILabel>("trickList1").text; }

	[Fact]
	public void HoldingPumpStartsTheRide()
	{
		using (Play play = Level()) {
			Assert.False(Bike.isActive);
			// Before the first pump the body is kinematic, so nothing moves until the run starts.
			Assert.True(Body.isKinematic);
			play.StartRun();
			Assert.True(Bike.isActive);
			Assert.False(Body.isKinematic);
			Assert.True(Body.velocity.x > 5f);
		}
	}

	[Fact]
	public void PumpingPushesTheBikeAndTiltingTurnsIt()
	{
		using (Play play = Level()) {
			play.StartRun().Do("wait 1");
			float coasting = Body.velocity.x;
			play.Do("press New Pump Button", "wait 0.5", "release New Pump Button");
			Assert.True(Body.velocity.x > coasting);
			// Pumping speeds the bike up while its height stays at 0.5, to two decimals.
			Assert.Equal(0.5f, Body.position.y, 2);

			play.TakeOff();
			float before = Body.transform.eulerAngles.z;
			play.Do("tilt 0.8", "wait 0.5", "tilt 0");
			// Euler angles wrap into 0 to 360, so a 20 degree turn reads as 20 one way and 340 the
			// other; the range accepts both and rejects a turn smaller than 20 degrees.
			float turned = Mathf.Abs(Body.transform.eulerAngles.z - before) % 360f;
			Assert.InRange(turned, 20f, 340f);
		}
	}

	[Fact]
	public void AnAirTrickPlaysItsClipsAndTheLandedLineScoresTimesItsMultiplier()
	{
		using (Play play = Level()) {
			play.StartRun().TakeOff().Do("stick 90", "wait 0.3");
			Animation rider = Play.Find<Animation>("player");
			Assert.True(rider.IsPlaying("table_start"));
			play.Do("wait 1");
			Assert.True(rider.IsPlaying("table_middle"));
			play.Do("stick off", "wait 0.2");
			// Letting go of the stick queues the end clip rather than cutting to it.
			Assert.Contains("table_end", rider.queued);
			play.Do("tap New T2 Button", "stick 90", "wait 1", "stick off", "wait 1");
			// T2 with the stick again adds a second trick to the line, shown after ">".
			Assert.Equal("table > one hand table", Line(play).Trim());
			string score = Play.Find<UILabel>("scoreText").text;
			Assert.EndsWith("X 1.2", score);
			play.Land();
			// The label reads as the line points, a space, then the multiplier, so the first word
			// is the points; for "250 X 1.2" the level score must be 299 to 301.
			int line = int.Parse(score.Split(' ')[0]);
			Assert.InRange(Play.Find<ScoreController>("2. P3 Player").GetLevelScore(), (int)(line * 1.2f) - 1, (int)(line * 1.2f) + 1);
		}
	}

	[Fact]
	public void HoldingALoopableTrickUpgradesIt()
	{
		using (Play play = Level()) {
			// Holding stick 160 for 1.2 seconds already shows "double barspin"; three more seconds
			// upgrade it to "insane barspin".
			play.StartRun().TakeOff().Do("stick 160", "wait 1.2");
			Assert.Equal("double barspin", Line(play).Trim());
			play.Do("wait 3");
			Assert.Equal("insane barspin", Line(play).Trim());
		}
	}

	[Fact]
	public void TheSpinButtonSpinsAndAFullTurnLogsAFlip()
	{
		using (Play play = Level()) {
			play.StartRun().TakeOff().Do("press New Spin Button", "wait 1.5", "release New Spin Button", "wait 0.3");
			Assert.StartsWith("720", Line(play).Trim());
			// A long negative tilt in the same air adds a backflip to the spin's line.
			play.Do("tilt -0.9", "wait 2.5", "tilt 0", "wait 0.3");
			Assert.Contains("backflip", Line(play));
		}
	}

	[Fact]
	public void ManualPadsAndRailsScoreManualsAndGrinds()
	{
		using (Play play = Level()) {
			play.StartRun().TakeOff().Do("enter back_wheel_inAir_trigger Manual Pad", "wait 1");
			Assert.Equal("manual", Line(play).Trim());
			Assert.True(Bike.isManualling);
			// Setting the front wheel down on the pad as well ends the manual, and the level score
			// is then above 0.
			play.Do("enter front_wheel_inAir_trigger Manual Pad", "wait 1");
			Assert.True(Play.Find<ScoreController>("2. P3 Player").GetLevelScore() > 0);

			play.Do("exit front_wheel_inAir_trigger Manual Pad", "exit back_wheel_inAir_trigger Manual Pad", "wait 0.5");
			// Both pegs and both wheels touching the rail make a "50-50" grind.
			play.Do("enter front_peg_inAir_trigger Rail", "enter back_peg_inAir_trigger Rail", "enter front_wheel_inAir_trigger Rail", "enter back_wheel_inAir_trigger Rail", "wait 1");
			Assert.Equal("50-50", Line(play).Trim());
			Assert.True(Bike.isPegging);
		}
	}

	[Fact]
	public void ATiltPulseAtTakeOffGivesARacer()
	{
		using (Play play = Level()) {
			// Tilt forward and release, then leave the ground right away, gives RACER!.
			play.StartRun().Do("tilt 0.6", "tilt 0", "exit front_wheel_inAir_trigger Ground", "exit back_wheel_inAir_trigger Ground", "wait 0.1");
			Assert.Contains("Top Text: RACER!", play.Shown());
			Assert.True(Bike.hasBoosted);
		}
		using (Play play = Level()) {
			// A backward tilt pulse at the ramp lip gives BOOST! instead.
			play.StartRun().TakeOffFromRamp("tilt -0.6", "tilt 0");
			Assert.Contains("Top Text: BOOST!", play.Shown());
		}
		// Mega boost pushes a racer down harder than forward.
		using (Play play = new Play().Stored("tutorial_1", "boostRacerUnlock", "megaBoostEnabled").Start().RideLevel(1, 2)) {
			play.StartRun();
			float forward = Body.velocity.x;
			play.Do("tilt 0.6", "tilt 0", "exit front_wheel_inAir_trigger Ground", "exit back_wheel_inAir_trigger Ground", "wait 0.4");
			// The bike's downward speed must exceed the forward speed it gained since the run
			// started.
			Assert.True(-Body.velocity.y > Body.velocity.x - forward);
		}
		using (Play play = new Play().Stored("tutorial_1").Start().RideLevel(1, 2)) {
			play.StartRun().Do("tilt 0.6", "tilt 0", "exit front_wheel_inAir_trigger Ground", "exit back_wheel_inAir_trigger Ground", "wait 0.1");
			// Without the unlock key the same pulse gives no boost.
			Assert.False(Bike.hasBoosted);
		}
	}

	[Fact]
	public void TheCameraFollowsZoomsAndTheSoundsAndTrailsFollowTheRide()
	{
		using (Play play = Level()) {
			Transform camera = GameObject.Find("3. In Game Camera").transform;
			float start = camera.position.x;
			play.StartRun().Do("wait 1");
			// One second into the run the camera has moved at least 3 units along x.
			Assert.True(camera.position.x > start + 3f);
			Assert.True(Play.Find<AudioSource>("wheelNoise").isPlaying);
			Assert.True(Play.Find<AudioSource>("Ambience").isPlaying);
			play.Do("press New Pump Button", "wait 0.3");
			Assert.True(Play.Find<PigeonCoopToolkit.Effects.Trails.SmokeTrail>("Ground Pump Trail").Emit);
			play.Do("release New Pump Button", "enter Zoom Boost Zone rider_collider", "wait 0.1");
			// zoomBoostAmount is private, so it is read by reflection; the zoom zone sets it to 2.
			Assert.Equal(2, (int)typeof(CameraFollowP3).GetField("zoomBoostAmount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(camera.GetComponent<CameraFollowP3>()));
		}
	}

	[Fact]
	public void TheLinesScoringRules()
	{
		using (Play play = Level()) {
			ScoreController score = Play.Find<ScoreController>("2. P3 Player");
			trickController tricks = Play.Find<trickController>("2. P3 Player");
			score.SingleTrick(tricks.turndown);
			score.SingleTrick(tricks.turndown);
			// Repeating the same trick raises its point reduction above 1.1.
			Assert.True(score.TrickPointReduction(tricks.turndown) > 1.1f);
			Assert.Equal(2, score.GetNumTimesTrickDone(TrickID.turndown));
			// Counting by TrickID.t1 gives the same 2 as turndown.
			Assert.Equal(2, score.GetNumTimesTrickDone(TrickID.t1));

			Play.Find<bikeState>("2. P3 Player").spinDirection = 1;
			score.AddToSpin(tricks.oneeighty);
			score.AddToSpin(tricks.oneeighty);
			score.AddToSpin(tricks.oneeighty);
			score.SingleTrick(tricks.barspin);
			// Three half spins in direction 1 and then a barspin leave one threesixty recorded.
			Assert.Equal(1, score.GetNumTimesTrickDone(TrickID.threesixty));
		}
	}
}

/// <summary>The level's features doing their part as the rider reaches them.</summary>
public class LevelFeatureTests
{
	[Fact]
	public void TheLevelsFeaturesActOnTheRider()
	{
		using (Play play = new Play().Stored("tutorial_1", "bigHeadModeEnabled").Start()) {
			play.Do("wait 1");
			// The rider number is written after boot and before the level loads, so the level uses
			// rider 5, "Lima".
			PlayerPrefs.SetInt("characterNumber", 5);
			play.RideLevel(1, 2).StartRun();
			bikeState bike = Play.Find<bikeState>("2. P3 Player");
			Rigidbody body = Play.Find<Rigidbody>("2. P3 Player");
			Assert.Equal("Lima", GameManager.Instance.currentCharacterName);
			// With big head mode on, the head is scaled to 1.85.
			Assert.Equal(1.85f, GameObject.Find("Head").transform.localScale.x, 2);

			play.Do("enter Rollers rider_collider");
			Assert.True(bike.isInRollerArea);
			play.Do("exit Rollers rider_collider", "enter Manual Area rider_collider");
			Assert.True(bike.isInManualArea);
			play.Do("exit Manual Area rider_collider");

			Vector3 heading = body.velocity.normalized;
			play.Do("enter Direction Zone rider_collider");
			// The direction zone turns the bike's heading by more than 5 degrees.
			Assert.True(Vector3.Angle(heading, body.velocity) > 5f);

			play.Do("enter Hip Transfer rider_collider", "wait 0.5");
			Assert.True(GameObject.Find("transferWrapper").transform.localEulerAngles.y > 1f);

			play.Do("enter fPipe Start rider_collider");
			Assert.True(bike.isInFullPipe);
			play.Do("enter Full Pipe End rider_collider");
			Assert.False(bike.isInFullPipe);

			play.Do("enter back_wheel_landing_trigger Landing");
			Assert.True(Play.Find<ParticleSystem>("LandingBackTireParticle").isPlaying);

			Transform sky = GameObject.Find("Background Camera").transform;
			play.Do("tilt 0.5", "wait 1");
			// Euler z between 180 and 359 means the background camera rolled by 1 to 180 degrees
			// in the negative direction.
			Assert.True(sky.eulerAngles.z > 180f && sky.eulerAngles.z < 359f);
		}
	}
}
