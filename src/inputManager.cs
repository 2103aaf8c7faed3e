/*
 * Turns touch buttons, an on-screen joystick, accelerometer tilt, keyboard keys and joypad axes
 * into control values that other components read through public properties. It also shows and
 * hides the in-game buttons. Update polls each input in a fixed order every frame. Coroutines,
 * started and stopped by name so StopCoroutine can find them, turn presses into timed pulses:
 * double taps, a held-for-time flag, boost and racer pulses and a 0.2 s pump release delay. The
 * bool fields that track those timers are shared between the polling methods and the coroutines,
 * and ResetInputs returns them to rest.
 */
using UnityEngine;
using System.Collections;
using Prime31;

/// <summary>
/// Needs a bikeState component on the same GameObject, which Start fetches with GetComponent.
/// </summary>
public class inputManager : MonoBehaviour
{

	// Scripts
	UIController uiController;

	// UI
	GameObject InGameUIPanel;
	GameObject JoystickPanel;
	TweenAlpha InGameUIPanelAlphaTween;
	TweenAlpha JoystickAlpha;


	// Variables
	float joystickDeadZone = 0.5f;

	public bool pumpDelayTimerActive { get; set; }  // Used to stop double-tap detection while in pump delay
	public bool pumpHeldForTime { get; set; }		// Stores if the pump button was held for 0.3s or more, important for MtB level
	public float pumpHeldTime { get; set; }			// How long is the pump button being held for atm (affected by framerate)

	/// <summary>
	/// False until the 360 axis first reads something other than its centred value; until then
	/// spinInput forces spinCtrl to 0.
	/// </summary>
	bool spinInitialised;
	public bool spinDoubleTapped { get; set; }

	bool pumpHeldForTimeActive;		// Stops time being calculated for pressing pump too early
	bool pumpTapTimerActive;		// Start a timer whenever the pump button is pressed to calculate double tap
	bool pumpHeldTimerActive;

	/// <summary>
	/// Each is true for the 0.25 s that a BoostAndRacerTimer pulse of its type runs; leaningInput
	/// checks them to decide whether a lean starts a new pulse or replaces the opposite one.
	/// </summary>
	bool boostTimerActive;
	bool racerTimerActive;

	/// <summary>
	/// Read from prefs in Start and ResetInputs; while false, leaning never starts a boost or racer
	/// pulse.
	/// </summary>
	bool boostRacerUnlocked;

    bikeState bikeState;

	public bool shouldBoost { get; set; }
	public bool shouldRacer { get; set; }

	public bool touchForceEnabled { get; set; }

	public bool swipeUp { get; set; }
	public bool swipeRight { get; set; }


	// Public Variables
	public float trickCtrl { get; private set; }			// 360 degree trick analog input
	public float leanCtrl { get; private set; }				// Direction of lean (axis)
	public float spinCtrl { get; private set; }				// -1 to 1 spin direction
	public float spinForce { get; private set; }			// Depends on peak force of button press on iPhone
	public bool pumpCtrl { get; private set; }				// Bool, pressed or not
	public float pumpForce { get; private set; }			// Taken from button press force on iPhone
	public bool pumpDoubleTap { get; private set; }			// Activate pump trick if pump button pressed twice
	public bool joystickDoubleTapForCrashes { get; private set; }
	public bool restartCtrl { get; set; }					// Resets the level to the checkpoint
	public bool trickModifier { get; set; }					// If this toggle button is pressed, trick modifier active
	public bool trickModifier2 { get; set; }
	bool t3Enabled = true; // Don't use pump button as modifier in some levels and use this var to know which button is being pressed for alt tricks
	public bool doubleTapTrick { get; set; }
	public bool joystickReleasedThisFrame { get; set; }
	public bool oppoSpinUnlocked { get; set; }
	public bool kCodeActivated { get; set; }
	public bool aCodeActivated { get; set; }

	// UI
	UIButton pumpButtonUI;
	UIButton spinButtonUI;
	UIButton trickMod1UI;
	UIButton trickMod2UI;
	VCAnalogJoystickBase joystick;
	BoxCollider joystickOuterCollider;
	BoxCollider pump_buttonCollider;
	BoxCollider spin_buttonCollider;
	BoxCollider t2ButtonCollider;
	BoxCollider t3ButtonCollider;
	ButtonController pumpButton;
	ButtonController spinButton;
	ButtonController trickModifierButton;
	ButtonController trickModifier2Button;

	/// <summary>
	/// GetButtons runs first so the button and joystick references used by Update exist. Each
	/// GameObject.Find here needs an object with that exact name in the scene, or the GetComponent
	/// call on the null result throws.
	/// </summary>
	void Start()
	{
		GetButtons();

		bikeState = transform.GetComponent<bikeState>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();

		InGameUIPanel = GameObject.Find("In Game UI Panel");
		InGameUIPanelAlphaTween = InGameUIPanel.GetComponent<TweenAlpha>();
		JoystickPanel = GameObject.Find("Joystick Panel");
		JoystickAlpha = JoystickPanel.GetComponent<TweenAlpha>();

		tutorialsGameObject = GameObject.Find("Tutorials");

		GameManager.Instance.inGameButtonsEnabled = true;
		SetOppoSpinUnlocked();
		SetBoostRacerUnlocked();
	}

	/// <summary>
	/// Unlocked if either pref is 1 or the active scene is named 3_1. Unlike SetOppoSpinUnlocked,
	/// it never sets the flag back to false.
	/// </summary>
	void SetBoostRacerUnlocked()
	{
		if(P31Prefs.getInt("boostRacerUnlock", 0) == 1 || P31Prefs.getInt("tutorial_3",0) == 1 || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "3_1")
		{
			boostRacerUnlocked = true;
		}
	}

	void SetOppoSpinUnlocked()
	{
		if(P31Prefs.getInt("oppoSpinUnlocked", 0) == 1 || P31Prefs.getInt("tutorial_3",0) == 1 ||UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "3_1")
		{
			oppoSpinUnlocked = true;
		} else
		{
			oppoSpinUnlocked = false;
		}
	}

	/// <summary>
	/// Looks up each button by name three times, to fetch its ButtonController, UIButton and
	/// BoxCollider; the joystick's collider is on a separate sprite object.
	/// </summary>
	void GetButtons()
	{
		pumpButton = GameObject.Find("New Pump Button").GetComponent<ButtonController>();
		spinButton = GameObject.Find("New Spin Button").GetComponent<ButtonController>();
		trickModifierButton = GameObject.Find("New T2 Button").GetComponent<ButtonController>();
		trickModifier2Button = GameObject.Find("New T3 Button").GetComponent<ButtonController>();
		
		joystick = GameObject.Find("Joystick").GetComponent<VCAnalogJoystickBase>();
		
		pumpButtonUI = GameObject.Find("New Pump Button").GetComponent<UIButton>();
		spinButtonUI = GameObject.Find("New Spin Button").GetComponent<UIButton>();
		trickMod1UI = GameObject.Find("New T2 Button").GetComponent<UIButton>();
		trickMod2UI = GameObject.Find("New T3 Button").GetComponent<UIButton>();
		
		joystickOuterCollider = GameObject.Find("Sprite (joystick_outer)").GetComponent<BoxCollider>();
		pump_buttonCollider = GameObject.Find("New Pump Button").GetComponent<BoxCollider>();
		spin_buttonCollider = GameObject.Find("New Spin Button").GetComponent<BoxCollider>();
		t2ButtonCollider = GameObject.Find("New T2 Button").GetComponent<BoxCollider>();
		t3ButtonCollider = GameObject.Find("New T3 Button").GetComponent<BoxCollider>();
	}

	void TouchForceEnabled()
	{
		if(Input.touchPressureSupported)
		{
			touchForceEnabled = true;
		} else
		{
			touchForceEnabled = false;
		}
	}

	/// <summary>
	/// Applies the same factor to both axes of the joystick drag scale.
	/// </summary>
	public void UpdateJoystickForScaling(float scale)
	{
		joystick.dragScaleFactor = new Vector2(scale, scale);
	}

	/// <summary>
	/// The trick modifiers are toggled before the other inputs are read. CheckKCode and CheckACode
	/// run after mobileTrickInput so they see this frame's trickCtrl.
	/// </summary>
	void Update()
	{
		TrickModifierToggle();
		PumpInput();
		leaningInput();
		spinInput();
		mobileTrickInput();
        if(!bikeState.isActive)
        {
			CheckKCode();
			CheckACode();
        }

		// The keyboard toggles act on key release; the else-if keeps a single key-up from flipping
		// a flag twice.
		if(Input.GetKeyUp (KeyCode.LeftShift) && !trickModifier)
		{
			trickModifier = true;
		} else if (Input.GetKeyUp (KeyCode.LeftShift) && trickModifier)
		{
			trickModifier = false;
		}

		if(Input.GetKeyUp (KeyCode.LeftControl) && !trickModifier2)
		{
			trickModifier2 = true;
		} else if (Input.GetKeyUp (KeyCode.LeftControl) && trickModifier2)
		{
			trickModifier2 = false;
		}
	} 

	/// <summary>
	/// Stops the running pulse by name and clears all four flags, so a new pulse can start in the
	/// same frame.
	/// </summary>
	void CancelBoostRacer()
	{
		StopCoroutine("BoostAndRacerTimer");
		boostTimerActive = false;
		racerTimerActive = false;
		shouldBoost = false;
		shouldRacer = false;
	}

	/// <summary>
	/// Before the next input counts, the stick must return to rest (trickCtrl 0). Holding the stick
	/// in one direction therefore advances a sequence only once.
	/// </summary>
	bool kCodeReadyForNextStep = true;
	bool aCodeReadyForNextStep = true;

	/// <summary>
	/// Number of steps matched so far in each sequence; 0 means none.
	/// </summary>
	int kCodePosition;
	int aCodePosition;

	/// <summary>
	/// Matches one step per flick: two flicks in the 67.5..112.5 sector, two in the -67.5..-112.5
	/// sector, then the 180 and 0 sectors alternately twice, then a T3 press and a T2 press. Any
	/// other non-zero angle while armed drops back to step 0. For example, flicks at 90, 95 and
	/// -90, each followed by a release, leave kCodePosition at 3.
	/// </summary>
	void CheckKCode()
	{
        if (trickCtrl == 0 && !kCodeReadyForNextStep)
            kCodeReadyForNextStep = true;

		// Check that joystick is being flicked in the right directions

        if (trickCtrl >= 67.5 && trickCtrl < 112.5 && kCodePosition == 0 && kCodeReadyForNextStep)
		{
			kCodePosition = 1;
			kCodeReadyForNextStep = false;
		} else if (trickCtrl >= 67.5 && trickCtrl < 112.5 && kCodePosition == 1 && kCodeReadyForNextStep)
		{
			kCodePosition = 2;
			kCodeReadyForNextStep = false;
		}
		else if (trickCtrl <= -67.5 && trickCtrl > -112.5 && kCodePosition == 2 && kCodeReadyForNextStep)
		{
			kCodePosition = 3;
			kCodeReadyForNextStep = false;
		} else if (trickCtrl <= -67.5 && trickCtrl > -112.5 && kCodePosition == 3 && kCodeReadyForNextStep)
		{
			kCodePosition = 4;
			kCodeReadyForNextStep = false;
		} 
		else if((trickCtrl >= 157.5 || trickCtrl < -157.5) && trickCtrl != 0 && kCodePosition == 4 && kCodeReadyForNextStep)
		{
			// Reached from step 4 by an angle at or above 157.5 or below -157.5, the sector around
			// 180 that wraps past the sign change.
			kCodePosition = 5;
			kCodeReadyForNextStep = false;
		} else if(trickCtrl >= -22.5 && trickCtrl < 22.5 && trickCtrl != 0 && kCodePosition == 5 && kCodeReadyForNextStep)
		{
			// Only a released stick gives 0, because mobileTrickInput turns near-zero held angles
			// into 1. A held flick straight along 0 still lands in this sector.
			kCodePosition = 6;
			kCodeReadyForNextStep = false;
		} else if((trickCtrl >= 157.5 || trickCtrl < -157.5) && trickCtrl != 0 && kCodePosition == 6 && kCodeReadyForNextStep)
		{
			kCodePosition = 7;
			kCodeReadyForNextStep = false;
		} else if(trickCtrl >= -22.5 && trickCtrl < 22.5 && trickCtrl != 0 && kCodePosition == 7 && kCodeReadyForNextStep)
		{
			kCodePosition = 8;
			kCodeReadyForNextStep = false;
		}

		// Check for both of the A tricks
		else if(trickModifier2Button.Pressed &&  kCodePosition == 8 && kCodeReadyForNextStep)
		{
			// The button steps read Pressed while the stick rests at 0, and a resting stick
			// re-arms the sequence.
			kCodePosition = 9;
			kCodeReadyForNextStep = false;
		} else if(trickModifierButton.Pressed && kCodePosition == 9 && kCodeReadyForNextStep)
		{
			// Completing the sequence wraps back to 0 and raises kCodeActivated, which nothing in
			// this class clears.
			kCodePosition = 0;
			kCodeReadyForNextStep = false;
			Debug.Log("K Code!");
			kCodeActivated = true;			
		}

		else if(trickCtrl != 0 && kCodeReadyForNextStep)
		{
			// A flick in any direction other than the expected next step restarts the sequence. A
			// wrong button press does not, since it leaves trickCtrl at 0.
			kCodeReadyForNextStep = false;
			kCodePosition = 0;
		}
	}
	
	/// <summary>
	/// Uses the same step rules as CheckKCode with a different sequence of twelve inputs. It takes
	/// two flicks in -67.5..-112.5, two in 67.5..112.5, then the 0 and 180 sectors alternately
	/// twice, then T2 twice and T3 twice.
	/// </summary>
	void CheckACode()
	{
        if (trickCtrl == 0 && !aCodeReadyForNextStep)
            aCodeReadyForNextStep = true;

		// Check that joystick is being flicked in the right directions
		
		if (trickCtrl <= -67.5 && trickCtrl > -112.5 && aCodePosition == 0 && aCodeReadyForNextStep)
		{
			aCodePosition = 1;
			aCodeReadyForNextStep = false;
		} else if (trickCtrl <= -67.5 && trickCtrl > -112.5 && aCodePosition == 1 && aCodeReadyForNextStep)
		{
			aCodePosition = 2;
			aCodeReadyForNextStep = false;
		}
		else if (trickCtrl >= 67.5 && trickCtrl < 112.5 && aCodePosition == 2 && aCodeReadyForNextStep)
		{
			aCodePosition = 3;
			aCodeReadyForNextStep = false;
		} else if (trickCtrl >= 67.5 && trickCtrl < 112.5 && aCodePosition == 3 && aCodeReadyForNextStep)
		{
			aCodePosition = 4;
			aCodeReadyForNextStep = false;
		} 
		else if(trickCtrl >= -22.5 && trickCtrl < 22.5 && trickCtrl != 0 && aCodePosition == 4 && aCodeReadyForNextStep)
		{
			aCodePosition = 5;
			aCodeReadyForNextStep = false;
		}
		else if((trickCtrl >= 157.5 || trickCtrl < -157.5) && trickCtrl != 0 && aCodePosition == 5 && aCodeReadyForNextStep)
		{
			aCodePosition = 6;
			aCodeReadyForNextStep = false;
		} else if(trickCtrl >= -22.5 && trickCtrl < 22.5 && trickCtrl != 0 && aCodePosition == 6 && aCodeReadyForNextStep)
		{
			aCodePosition = 7;
			aCodeReadyForNextStep = false;
		} else if((trickCtrl >= 157.5 || trickCtrl < -157.5) && trickCtrl != 0  && aCodePosition == 7 && aCodeReadyForNextStep)
		{
			aCodePosition = 8;
			aCodeReadyForNextStep = false;
		}

		// Check for both of the A tricks
		else if(trickModifierButton.Pressed  && aCodePosition == 8 && aCodeReadyForNextStep)
		{
			aCodePosition = 9;
			aCodeReadyForNextStep = false;
		} else if(trickModifierButton.Pressed && aCodePosition == 9 && aCodeReadyForNextStep)
		{
			aCodePosition = 10;
			aCodeReadyForNextStep = false;
		} else if(trickModifier2Button.Pressed && aCodePosition == 10 && aCodeReadyForNextStep)
		{
			aCodePosition = 11;
			aCodeReadyForNextStep = false;
		} else if(trickModifier2Button.Pressed && aCodePosition == 11 && aCodeReadyForNextStep)
		{
			aCodePosition = 0;
			aCodeReadyForNextStep = false;
			Debug.Log("A Code!");
			// aCodeActivated also stays set; nothing in this class clears it.
			aCodeActivated = true;			
		}

		
		else if(trickCtrl != 0 && aCodeReadyForNextStep)
		{
			aCodeReadyForNextStep = false;
			aCodePosition = 0;
		}
	}

	/// <summary>
	/// Returns the control values and timer flags to rest. It stops the named coroutines so their
	/// pending waits cannot flip those flags after the reset. It also clears the joystick's tap
	/// count and re-reads both unlock prefs.
	/// </summary>
	public void ResetInputs()
	{
		leanCtrl = 0;
		spinCtrl = 0;
		spinDoubleTapped = false;
		pumpCtrl = false;
		pumpForce = 0;
		spinForce = 0;
		pumpHeldTime = 0;
		pumpHeldTimerActive = false;
		trickModifier = false;
		trickModifier2 = false;
		t3Enabled = true;
		trickCtrl = 0;
		swipeUp = false;
		swipeRight = false;
		pumpDoubleTap = false;
		pumpTapTimerActive = false;
		pumpHeldForTime = false;
		pumpHeldForTimeActive = false;
		boostTimerActive = false;
		racerTimerActive = false;
		shouldBoost = false;
		shouldRacer = false;
		doubleTapTrick = false;
		spinInitialised = false;
		StopCoroutine("BoostAndRacerTimer");
		StopCoroutine("PumpHeldForTimeTimer");
		StopCoroutine("DoubleTapTimer");

		joystickDoubleTapForCrashes = false;
		joystick.TapCount = 0;
		StopCoroutine("PumpTapTimer");

		SetOppoSpinUnlocked();
		SetBoostRacerUnlocked();

		// tutorialsGameObject is null when Start found no Tutorials object; DontRequireReceiver
		// avoids an error if nothing on it handles Reset.
		if(tutorialsGameObject != null)
		{
			tutorialsGameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Toggles act when a button is released. With t3Enabled, turning either modifier on turns the
	/// other off. With it false, turning T2 on leaves trickModifier2 as it was, while turning T3 on
	/// still clears T2.
	/// </summary>
	void TrickModifierToggle()
	{
		if(trickModifierButton.PressEndedThisFrame)
		{
			if(trickModifier)
			{
				trickModifier = false;
			} else
			{
				trickModifier = true;
				if(t3Enabled)
					trickModifier2 = false;
			}
		}
		if(trickModifier2Button.PressEndedThisFrame)
		{
			if(trickModifier2)
			{
				trickModifier2 = false;
			} else
			{
				trickModifier2 = true;
				trickModifier = false;
			}
		}
	}

	/// <summary>
	/// Shares pumpTapTimerActive with the pump tap window. For these 0.4 s another joystick double
	/// tap does not restart it, and a pump press takes the double-tap branch in PumpInput.
	/// </summary>
	IEnumerator DoubleTapTimer()
	{
		pumpTapTimerActive = true;
		yield return new WaitForSeconds(0.4f);
		pumpTapTimerActive = false;

		// Ends the pulse, so joystickDoubleTapForCrashes stays true for about 0.4 s.
		joystickDoubleTapForCrashes = false;
	}

	void mobileTrickInput()
	{
		// Checked before the oppo spin code below sets TapCount back to 1.
		if(joystick.TapCount == 2 && !pumpTapTimerActive)
		{
			joystickDoubleTapForCrashes = true;
			StartCoroutine("DoubleTapTimer");
		}

		if(oppoSpinUnlocked)
		{
			// A double tap or the / key turns oppo spin on, but only before the bike has spun.
			// Setting TapCount to 1 hides the same double tap from the check below, so it is not
			// undone in the same frame. For example, TapCount 2, oppoSpinEnabled false and hasSpun
			// false give oppoSpinEnabled true and TapCount 1.
			if(joystick.TapCount == 2 || Input.GetKeyDown("/"))
			{
				if(!bikeState.oppoSpinEnabled)
				{
					if(!bikeState.hasSpun)
					{
						bikeState.oppoSpinEnabled = true;
						joystick.TapCount = 1;
					}
				}
			}
		}
		// A later double tap with oppo spin already on turns it off again, also only if the bike
		// has not spun.
		if(oppoSpinUnlocked && joystick.TapCount == 2 && bikeState.oppoSpinEnabled)
		{
			if(!bikeState.hasSpun)
			{
				bikeState.oppoSpinEnabled = false;
				joystick.TapCount = 1;
			}
		}
		
		// MagnitudeSqr is compared with 0.5, so the stick has to pass a magnitude of about 0.707
		// to count.
		if(joystick.MagnitudeSqr > joystickDeadZone)
		{
            trickCtrl = joystick.AngleDegrees;
		} else 
		{
			// Goes true on the frame trickCtrl drops to 0. It is cleared on the next frame that
			// still finds the stick at rest.
			if(trickCtrl != 0)
			{
				joystickReleasedThisFrame = true;
				trickCtrl = 0;
			} else
			{
				trickCtrl = 0;
				
				if(joystickReleasedThisFrame)
				{
					joystickReleasedThisFrame = false;
				}
			}
		}


        // A held angle between -2 and 2 becomes 1, so an engaged stick never reports 0, the
        // released value. For example, angle 0.5 with MagnitudeSqr 0.8 gives trickCtrl 1.
        if ((trickCtrl < 2) && (trickCtrl > -2))
        {
            if (joystick.MagnitudeSqr > joystickDeadZone)
            {
                trickCtrl = 1;
            }
        }
    }
	
	/// <summary>
	/// Converts two joypad axes to an angle with Atan2 and negates it. It sets trickCtrl only
	/// beyond an outer dead zone of 0.9 and clears it below joystickDeadZone, keeping the previous
	/// value in between. For example, input (0, 1) gives 90 degrees and trickCtrl -90.
	/// </summary>
	void joypadTrickInput()
	{
		float outerDeadZone = 0.9f;

		Vector2 input = new Vector2(Input.GetAxis("TrickHorizontal"), Input.GetAxis("TrickVertical"));

		float angle = Mathf.Atan2(input.y, input.x) * Mathf.Rad2Deg;

		if(input.magnitude > outerDeadZone)
		{
			trickCtrl = -angle;
		} else if(input.magnitude < joystickDeadZone)
		{
			trickCtrl = 0;
		}

	
	}
	
	#region UI Controls
	
	public void OnClick() 
	{
	}
	
	#endregion

	public void TutorialDismissButtonPressed()
	{
		uiController.TutorialTweenOut();
	}
	
	/// <summary>
	/// Resets time scale, pause state, achievements, UI and all input state, and sets restartCtrl
	/// for the level restart.
	/// </summary>
	public void TutorialResetToNextSectionButtonPressed()
	{
		AchievementManager.Instance.Reset ();
		Time.timeScale = 1;
		uiController.Reset();
		GameManager.Instance.isPaused = false;
		restartCtrl = true;
		
		ResetInputs();
		
		
		uiController.Reset ();
	}

	/// <summary>
	/// Stops pending enable coroutines first, so a delayed enable cannot turn the colliders back on
	/// after this call. Colliders are disabled now and again on the next frame.
	/// </summary>
	public void DisableButtonsWithAlphaTween()
	{
		GameManager.Instance.inGameButtonsEnabled = false;
		DisableButtonColliders();

		pumpButton.ForceRelease();
		spinButton.ForceRelease();
		trickModifierButton.ForceRelease();
		trickModifier2Button.ForceRelease();
		
		StopCoroutine("EnableButtonCollidersWithSmallDelay");
		StopCoroutine("EnableButtonsWithDelay");
				
		StartCoroutine("DisableButtonCollidersWithDelay");
		
		// Disable In Game UI PANEL
		InGameUIPanelAlphaTween.enabled = false;
		InGameUIPanelAlphaTween.PlayReverse();

		// Disable Joystick Background
		JoystickAlpha.enabled = false;
		JoystickAlpha.PlayReverse();
	}

	/// <summary>
	/// When the panel is visible, this snaps both alpha tweens to their beginning and disables them
	/// instead of playing them in reverse.
	/// </summary>
	public void DisableButtonsAndAlphaImmediate()
	{
		GameManager.Instance.inGameButtonsEnabled = false;

		pumpButton.ForceRelease();
		spinButton.ForceRelease();
		trickModifierButton.ForceRelease();
		trickModifier2Button.ForceRelease();

		StartCoroutine("DisableButtonCollidersWithDelay");

		if(InGameUIPanel.GetComponent<UIPanel>().alpha != 0)
		{
		// Disable Joystick Background
		JoystickAlpha.PlayForward();
		JoystickAlpha.ResetToBeginning();
		JoystickAlpha.enabled = false;

		// Disable In Game UI PANEL
		InGameUIPanelAlphaTween.PlayForward();
		InGameUIPanelAlphaTween.ResetToBeginning();
		InGameUIPanelAlphaTween.enabled = false;
		}
	}

	public void ForceReleasePump()
	{
		pumpButton.ForceRelease();
	}

	public void EnablePumpCollider()
	{
		pump_buttonCollider.enabled = true;
	}

	public void DisablePumpCollider()
	{
		pump_buttonCollider.enabled = false;
	}

	/// <summary>
	/// Leaves inGameButtonsEnabled and the button press states as they are; it only fades the
	/// panels and disables the colliders on the next frame.
	/// </summary>
	public void DisableButtonsStartOfLevel()
	{	
		
		StartCoroutine("DisableButtonCollidersWithDelay");
		
		// Disable Joystick Background
		JoystickAlpha.PlayReverse();

		// Disable In Game UI PANEL
		InGameUIPanelAlphaTween.PlayReverse();
	}

	/// <summary>
	/// EnableButtonCollidersWithSmallDelay turns the same UIButtons and colliders back on.
	/// </summary>
	void DisableButtonColliders()
	{
		// Disable UIButton components
		pumpButtonUI.enabled = false;
		spinButtonUI.enabled = false;
		trickMod1UI.enabled = false;
		trickMod2UI.enabled = false;
		
		// Disable BoxColliders
		joystickOuterCollider.enabled = false;
		pump_buttonCollider.enabled = false;
		spin_buttonCollider.enabled = false;
		t2ButtonCollider.enabled = false;
		t3ButtonCollider.enabled = false;
	}

	/// <summary>
	/// Waits one frame before disabling.
	/// </summary>
	IEnumerator DisableButtonCollidersWithDelay()
	{
		yield return null;
		DisableButtonColliders();
	}
	
	/// <summary>
	/// Does nothing after a crash. The flag and fade-in take effect at once, but colliders and
	/// UIButtons return only after 0.1 s.
	/// </summary>
	public void EnableButtons()
	{
		if(!bikeState.hasCrashed)
		{
			GameManager.Instance.inGameButtonsEnabled = true;
			
			// Enable In Game UI PANEL
			InGameUIPanelAlphaTween.PlayForward();
			
			// Enable Joystick Background
			JoystickAlpha.PlayForward();
			
			StartCoroutine("EnableButtonCollidersWithSmallDelay");
		}
	}
	
	IEnumerator EnableButtonCollidersWithSmallDelay()
	{
		yield return new WaitForSeconds(0.1f);
		
		// Enable BoxColliders
		joystickOuterCollider.enabled = true;
		pump_buttonCollider.enabled = true;
		spin_buttonCollider.enabled = true;
		t2ButtonCollider.enabled = true;
		t3ButtonCollider.enabled = true;
		
		// Enable UIButton components
		pumpButtonUI.enabled = true;
		spinButtonUI.enabled = true;
		trickMod1UI.enabled = true;
		trickMod2UI.enabled = true;
	}
	
	/// <summary>
	/// Sets the flag at once, then calls EnableButtons after t seconds, which does nothing if the
	/// bike has crashed by then.
	/// </summary>
	public IEnumerator EnableButtonsWithDelay(float t)
	{
		GameManager.Instance.inGameButtonsEnabled = true;
		yield return new WaitForSeconds(t);
		EnableButtons();
	}

    public void DisableSpinButton()
    {
        spinButton.enabled = false;
    }

    public void EnableSpinButton()
    {
        spinButton.enabled = true;
    }

    public void EnableAltTrick1Toggle()
    {
        trickModifierButton.enabled = true;
    }

    public void DisableAltTrick1Toggle()
    {
        trickModifierButton.enabled = false;
    }

    /// <summary>
    /// t3Enabled changes how TrickModifierToggle treats a T2 press; the disable method below also
    /// hides the button's label.
    /// </summary>
    public void EnableAltTrick2Toggle()
    {
        trickModifier2Button.enabled = true;
        trickModifier2Button.GetComponent<UILabel>().enabled = true;
        t3Enabled = true;
    }

    public void DisableAltTrick2Toggle()
    {
        trickModifier2Button.enabled = false;
        trickModifier2Button.GetComponent<UILabel>().enabled = false;
        t3Enabled = false;
    }

	public void DisableJoystick()
	{
		joystick.enabled = false;
	}

	public void EnableJoystick()
	{
		joystick.enabled = true;
	}

	/// <summary>
	/// Sets pumpHeldForTime once the pump has been held for 0.3 s; StopPumpHeldTimer cancels it by
	/// name.
	/// </summary>
	IEnumerator PumpHeldForTimeTimer()
	{
		pumpHeldForTimeActive = true;
		
		yield return new WaitForSeconds(0.3f);
		
		pumpHeldForTimeActive = false;
		pumpHeldForTime = true;
	}
	public void StopPumpHeldTimer()
	{
		pumpHeldForTime = false;
		pumpHeldForTimeActive = false;
		StopCoroutine("PumpHeldForTimeTimer");
	}

	/// <summary>
	/// When touches exist, takes the pressure of the touch whose fingerId matches the pump button's
	/// touchID, and keeps the old value if none matches. With no touches, as with keyboard or
	/// joypad, force is 1.0.
	/// </summary>
	void SetPumpForce()
	{
		// For touch pressure

		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.fingerId == pumpButton.touchID)
				{
					pumpForce = touch.pressure;
				}
			}
		} else
		{
			pumpForce = 1.0f;
		}
	}

	/// <summary>
	/// Combines the Pump input button with the on-screen pump button.
	/// </summary>
	void PumpInput()
	{
		// For both pump trick and time taken to tap pump

		if(Input.GetButton ("Pump") || pumpButton.Pressed)
		{
            // True unless both wheels are in the air; the held timer also skips manual pads and
            // does not restart while running or already complete.
            if (!bikeState.fwInAir || !bikeState.bwInAir)
            {
                if (!pumpHeldForTimeActive && !pumpHeldForTime && !bikeState.isOnManualPad)
                {
                    StartCoroutine("PumpHeldForTimeTimer");
                }
            }
		}

		// pumpHeldTime restarts at 0 on the first held frame and adds deltaTime each held frame.
		// After release it keeps its last value until the next press.
		if(Input.GetButton ("Pump") || pumpButton.Pressed)
		{
			// Force
			SetPumpForce();

			// Pump Ctrl
			if(pumpHeldTimerActive == false)
			{
				pumpHeldTime = 0;
				pumpHeldTimerActive = true;
			}
			pumpHeldTime += Time.deltaTime;
		} else if (!Input.GetButton ("Pump") && !pumpButton.Pressed)
		{
			pumpHeldTimerActive = false;
		}

		// A second press within the 0.15 s PumpTapTimer window sets pumpDoubleTap, which
		// DisableDoubleTapPump clears 0.4 s later.
		if(pumpButton.PressBeganThisFrame || Input.GetButtonDown ("Pump"))
		{
			if(pumpTapTimerActive == false)
			{
				StartCoroutine("PumpTapTimer");
			} else if (pumpTapTimerActive == true)
			{
				pumpDoubleTap = true;
				pumpTapTimerActive = false;
				StartCoroutine("DisableDoubleTapPump");
				StopCoroutine("PumpTapTimer");
			}
		}

		// Pressing sets pumpCtrl and cancels a pending release delay. On release, pumpCtrl drops
		// at once if both wheels are airborne; otherwise PumpTimer keeps it true for 0.2 s. The
		// !pumpDelayTimerActive check stops that timer restarting every frame.
		if((Input.GetButton ("Pump") || pumpButton.Pressed) && pumpCtrl == false)
		{
			pumpCtrl = true;
			
			if(pumpDelayTimerActive == true)
				StopCoroutine("PumpTimer");
			pumpDelayTimerActive = false;
		} else if(pumpCtrl == true && !Input.GetButton("Pump") && !pumpButton.Pressed && bikeState.bwInAir && bikeState.fwInAir) {
			pumpCtrl = false;

			if(pumpDelayTimerActive == true)
				StopCoroutine("PumpTimer");
			pumpDelayTimerActive = false;						
			StopPumpHeldTimer();
		} else if(pumpCtrl && !Input.GetButton ("Pump") && !pumpButton.Pressed && !pumpDelayTimerActive)
		{
			StartCoroutine("PumpTimer");
			StopPumpHeldTimer();
		} else if(bikeState.bwInAir && bikeState.fwInAir && pumpHeldForTimeActive)
		{
			// Reached while the pump is still held, so a running 0.3 s timer is cancelled once
			// both wheels leave the ground.
			StopPumpHeldTimer();
		}
		
	}

	IEnumerator PumpTapTimer()
	{
		pumpTapTimerActive = true;
		yield return new WaitForSeconds(0.15f);
		pumpTapTimerActive = false;
	}

	IEnumerator DisableDoubleTapPump()
	{
		yield return new WaitForSeconds(0.4f);
		pumpDoubleTap = false;
	}

	IEnumerator PumpTimer()
	{
		pumpDelayTimerActive = true;
		yield return new WaitForSeconds(0.2f);
		pumpCtrl = false;
		pumpDelayTimerActive = false;
	}

	/// <summary>
	/// Set once the tilt comes back inside -0.25..0.25, and each pulse clears it, so one tilt past
	/// a threshold triggers only one pulse.
	/// </summary>
	bool leanCtrlHasBeenMellow;
	/// <summary>
	/// Uses the accelerometer x when it is non-zero, otherwise the Rotate axis times 1.1. Tilt
	/// above 0.45 starts a racer pulse (type 2) and below -0.4 a boost pulse (type 1); tilting the
	/// other way during a pulse replaces it. For example, a tilt going from 0 to 0.5 sets
	/// shouldRacer for 0.25 s.
	/// </summary>
	void leaningInput()
	{
		if(Input.acceleration.x != 0) // May not need to check if there is acceleration
		{
			leanCtrl = Input.acceleration.x;
		}
		else
		{
			leanCtrl = (Input.GetAxis("Rotate")*1.1f);
		}

		if(leanCtrl > -0.25f && leanCtrl < 0.25f && !leanCtrlHasBeenMellow)
			leanCtrlHasBeenMellow = true;

		if(leanCtrl > 0.45f && racerTimerActive == false && boostTimerActive == false && leanCtrlHasBeenMellow && boostRacerUnlocked)
		{
			StartCoroutine("BoostAndRacerTimer", 2);
			leanCtrlHasBeenMellow = false;
		} 
		else if(leanCtrl > 0.45f && boostTimerActive && leanCtrlHasBeenMellow && boostRacerUnlocked)
		{
			CancelBoostRacer();
			StartCoroutine("BoostAndRacerTimer", 2);
			leanCtrlHasBeenMellow = false;
		}
		else if(leanCtrl < -0.4f && boostTimerActive == false && racerTimerActive == false && leanCtrlHasBeenMellow && boostRacerUnlocked)
		{
			StartCoroutine("BoostAndRacerTimer", 1);
			leanCtrlHasBeenMellow = false;
		}
		else if(leanCtrl < -0.4f && racerTimerActive && leanCtrlHasBeenMellow && boostRacerUnlocked)
		{
			CancelBoostRacer();
			StartCoroutine("BoostAndRacerTimer", 1);
			leanCtrlHasBeenMellow = false;
		}
	}

	/// <summary>
	/// Same rule as SetPumpForce, matched against the spin button's touchID.
	/// </summary>
	void SetSpinForce()
	{
		// For touch pressure
		
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.fingerId == spinButton.touchID)
				{
					spinForce = touch.pressure;
				}
			}
		} else
		{
			spinForce = 1.0f;
		}
	}

	/// <summary>
	/// True for 0.3 s after a spin press; a second press in that time sets spinDoubleTapped.
	/// </summary>
	bool spinDoubleTapTimerActive;
	void spinInput()
	{
		// Dpad
		SetSpinForce();

		// Maps the 360 axis from -1..1 onto 0..1, so a centred axis gives 0.5, which is forced to
		// 0 before spinInitialised.
		spinCtrl = (Input.GetAxis("360") +1)/2;

		if(spinCtrl == 0.5f && !spinInitialised)
		{
			spinCtrl = 0;
		} else if (!spinInitialised)
		{
			spinInitialised = true;
		}



		// Button input
		if(Input.GetKey ("x"))
		{
			spinCtrl = 1;
		} else if (Input.GetKey ("z"))
		{
			spinCtrl = -1;
		}

        // Later assignments override earlier ones: the x and z keys overwrite the axis, and the
        // on-screen button overwrites both, giving -1 while oppo spin is on.
        if(spinButton.Pressed && bikeState.oppoSpinEnabled)
        {
            spinCtrl = -1;
        }
        else if (spinButton.Pressed)
        {
            spinCtrl = 1;  
        }

		// Double tap check
		if(spinButton.PressBeganThisFrame || Input.GetKeyDown ("x"))
		{
			// The return ends the frame for the press that opens the window, so the check below
			// cannot count that same press as the second tap.
			if (!spinDoubleTapTimerActive)
			{
				spinDoubleTapTimerActive = true;
				StartCoroutine("SpinDoubleTapTimer");
				return;
			}
		}
		if(spinButton.PressBeganThisFrame || Input.GetKeyDown ("x"))
		{
			if (spinDoubleTapTimerActive)
			{
				// spinDoubleTapped stays true; this class clears it only in ResetInputs.
				spinDoubleTapped = true;
				spinDoubleTapTimerActive = false;
			}
		}
	}

	IEnumerator SpinDoubleTapTimer()
	{
		yield return new WaitForSeconds(0.3f);
		spinDoubleTapTimerActive = false;
	}

	/// <summary>
	/// Type 1 raises shouldBoost and type 2 raises shouldRacer, for 0.25 s. Any other type only
	/// waits and then clears all four flags.
	/// </summary>
	IEnumerator BoostAndRacerTimer(int type)
	{
		if (type == 1) 
		{
			boostTimerActive = true;
			shouldBoost = true;
			shouldRacer = false;
		}
		else if (type == 2) 
		{
			racerTimerActive = true;
			shouldRacer = true;
			shouldBoost = false;
		}
		yield return new WaitForSeconds(0.25f);
		shouldBoost = false;
		shouldRacer = false;
		boostTimerActive = false;
		racerTimerActive = false;
	}

	/// <summary>
	/// Clears both swipe flags 0.1 s after it starts.
	/// </summary>
	IEnumerator ResetSwipe()
	{
		yield return new WaitForSeconds(0.1f);
		swipeUp = false;
		swipeRight = false;
	}

	GameObject tutorialsGameObject;

	float startTime;
	Vector2 startPos = new Vector2(0,0);



	/// <summary>
	/// True if any touch began this frame, the w key is held (every held frame, not only the
	/// first), or a pump, spin or T2 press began this frame.
	/// </summary>
	public bool TouchDownThisFrame()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                {
                    return true;
                } 
            }
        }

        if (Input.GetKey("w"))
        {
            return true;
        }

        if (pumpButton.PressBeganThisFrame
            || spinButton.PressBeganThisFrame
            || trickModifierButton.PressBeganThisFrame)
        {
            return true;
        }

        return false;
    }
}
