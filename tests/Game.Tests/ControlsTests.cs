using UnityEngine;
using Xunit;

/// <summary>The held buttons, the wheel and peg contacts, the sound option, the music hand-over and the recording toggle.</summary>
public class ControlsTests
{
	[Fact]
	public void APumpPressBeginsHoldsAndEndsOverFramesAndForceReleaseDropsIt()
	{
		using (Play play = new Play().Stored("tutorial_1").Start().RideLevel(1, 2)) {
			GameObject pump = GameObject.Find("New Pump Button");
			ButtonController button = pump.GetComponent<ButtonController>();

			UICamera.Press(pump);
			// The began and ended flags last only until the next EngineLoop.Frame, while Pressed
			// lasts for the whole hold.
			Assert.True(button.PressBeganThisFrame && button.Pressed);
			EngineLoop.Frame();
			Assert.False(button.PressBeganThisFrame);
			Assert.True(button.Pressed);
			UICamera.Release(pump, false);
			Assert.True(button.PressEndedThisFrame);
			Assert.False(button.Pressed);
			EngineLoop.Frame();
			Assert.False(button.PressEndedThisFrame);

			UICamera.Press(pump);
			EngineLoop.Frame();
			// ForceRelease ends a held press at once, just as a release would.
			button.ForceRelease();
			Assert.False(button.Pressed);
			Assert.True(button.PressEndedThisFrame);
			button.enabled = false;
			UICamera.Release(pump, false);
			UICamera.Press(pump);
			// While the button is disabled, presses are ignored. Enabling it again does not bring
			// back a press made while it was off.
			Assert.False(button.Pressed || button.PressBeganThisFrame);
			button.enabled = true;
			Assert.False(button.Pressed || button.PressBeganThisFrame);
		}
	}

	[Fact]
	public void TwoQuickTapsOnTheStickTurnOppositeSpinsOnAndOff()
	{
		using (Play play = new Play().Stored("tutorial_1", "oppoSpinUnlocked").Start().RideLevel(1, 2)) {
			bikeState bike = Play.Find<bikeState>("2. P3 Player");
			// Taps 0.5 s apart do not count as a double tap. Back-to-back taps toggle opposite
			// spins on, and the next pair toggles them off. This needs oppoSpinUnlocked stored
			// first.
			play.Do("tap Joystick", "wait 0.5", "tap Joystick");
			Assert.False(bike.oppoSpinEnabled);
			play.Do("tap Joystick", "tap Joystick");
			Assert.True(bike.oppoSpinEnabled);
			play.Do("wait 0.5", "tap Joystick", "tap Joystick");
			Assert.False(bike.oppoSpinEnabled);
		}
	}

	[Fact]
	public void AWheelLeavesAndTouchesTheGroundAsContactsComeAndGo()
	{
		using (Play play = new Play().Stored("tutorial_1").Start().RideLevel(1, 2)) {
			WheelCollision front = Play.Find<WheelCollision>("front_wheel_inAir_trigger");
			PegCollision peg = Play.Find<PegCollision>("front_peg_inAir_trigger");
			Assert.True(front.onGround);

			// The wheel stays on the ground while any ground contact remains: leaving Ground while
			// still in Jump keeps onGround true, and leaving Jump as well clears it.
			play.Do("enter front_wheel_inAir_trigger Jump", "exit front_wheel_inAir_trigger Ground");
			Assert.True(front.onGround);
			play.Do("exit front_wheel_inAir_trigger Jump");
			Assert.False(front.onGround);

			play.Do("enter front_wheel_inAir_trigger Manual Pad");
			Assert.True(front.onGround && front.isOnManualPad);
			// A rail sets isOverRail but leaves the wheel off the ground. The peg, by contrast,
			// counts a rail as ground.
			play.Do("exit front_wheel_inAir_trigger Manual Pad", "enter front_wheel_inAir_trigger Rail");
			Assert.True(front.isOverRail);
			Assert.False(front.onGround);
			Assert.Equal(9, front.lastCollisionLayer);

			play.Do("enter front_peg_inAir_trigger Rail");
			Assert.True(peg.onGround);
			play.Do("exit front_peg_inAir_trigger Rail");
			Assert.False(peg.onGround);
		}
	}

	[Fact]
	public void TheSoundOptionCyclesWritesThePrefAndBringsTheSoundBack()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Settings Button", "wait 1");
			Assert.Contains("SOUND: MUSIC AND EFFECTS", play.Shown());
			// The option cycles 1, 2, 3 and back to 1: 2 stops the menu music, 3 sets the listener
			// volume to 0, and 1 restores full volume and the music.
			play.Do("tap Sound Button");
			Assert.Equal(2, play.Pref("SFX_settings"));
			Assert.False(Play.Find<MusicManager>("MusicManager").menuMusic.isPlaying);
			play.Do("tap Sound Button");
			Assert.Equal(3, play.Pref("SFX_settings"));
			Assert.Equal(0f, AudioListener.volume);
			play.Do("tap Sound Button");
			Assert.Equal(1, play.Pref("SFX_settings"));
			Assert.Equal(1f, AudioListener.volume);
			Assert.True(Play.Find<MusicManager>("MusicManager").menuMusic.isPlaying);
			Assert.Contains("SOUND: MUSIC AND EFFECTS", play.Shown());
		}
	}

	[Fact]
	public void TheRecordingToggleStaysDisabledWhereNoDeviceCanRecord()
	{
		using (Play play = new Play().Start()) {
			// Tapping the toggle writes no shouldRecordReplays pref; it only shows the locked
			// label.
			play.Do("wait 1", "tap Settings Button", "wait 1", "tap Record Replays Toggle");
			Assert.Contains("RECORD REPLAYS: LOCKED", play.Shown());
			Assert.False(PlayerPrefs.HasKey("shouldRecordReplays"));
		}
	}
}
