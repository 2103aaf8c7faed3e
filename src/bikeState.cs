/*
 * Tracks the bike's contact and trick state and turns readings from the two wheel and two peg
 * triggers into flags that other components read: air and ground phases, take-off and landing,
 * flips, peg grinds, smith and feeble grinds, manuals and photo eligibility. FixedUpdate copies
 * the trigger readings on every step. While the run is active and not crashed, it also runs one of
 * two alternating groups of checks. Update drives the trick window, flip counting and
 * advanced-grind detection. Most timed states use a pair of flags: a "started" flag set as a named
 * coroutine begins, and a confirmed flag set after its delay, so brief contact never confirms a
 * state, and StopCoroutine by name cancels it. ResetState returns most of these flags to their
 * starting values and stops the named timers; PlayerCrashed freezes the trick logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class bikeState : MonoBehaviour {

    /// <summary>
    /// Gates FixedUpdate's alternating checks; while false, SetAirBools forces both wheels to count
    /// as on the ground. ResetState sets it false.
    /// </summary>
    public bool isActive { get; set;}
    public bool isPumping { get; set;}
    public bool hasPedalled { get; set; }
    public bool canTrick { get; set; }
    public bool isTricking { get; set; }
    public bool hasSpun { get; set;}
    public bool isPedalling { get; set; }
    public bool isSpinning { get; set;}
    public bool isFakie { get; set;}
    public int spinDirection { get; set; }
    public bool shouldCrashSpin { get; set;}
    public bool shouldCrashTrick { get; set;}
    public float spinSpeed { get; set; }
    public bool isGoingUp { get; set; }
    /// <summary>
    /// True when that trigger reports no ground contact: fw and bw are the wheels, fp and bp the
    /// pegs. Many checks below treat the bike as fully airborne only when all four are true.
    /// </summary>
    public bool fwInAir {get; set;}
    public bool bwInAir {get; set;}
    public bool fpInAir {get; set;}
    public bool bpInAir {get; set;}
    private WheelCollision fwCollision;
    private WheelCollision bwCollision;
    private PegCollision fpCollision;
    private PegCollision bpCollision;
    /// <summary>
    /// Set while GroundTimer is waiting, so OnGroundUpdate does not start a second one.
    /// </summary>
    private bool groundTimerActive = false;
    private bool canTrickTimerStarted = false;
    private bool frontOnPad = false;
    private bool backOnPad = false;
    public int numSlamsThisRun { get; set;}
    public bool isTransferring { get; set;}
    public bool shouldOverrideTransfer { get; set; }
    public int numJumpsThisRun { get; set; }
    public float angleAtTakeOff { get; set;}
    public float rotationDelta { get; set; }
    public float totalRotationThisRun { get; set; }
    public bool challengesCheckedThisFrame { get; set; }
    public float upcomingDropDistance { get; set; }
    /// <summary>
    /// Turns true once a wheel has been down for 0.5 s through GroundTimer, and is cleared when
    /// both wheels are up again.
    /// </summary>
    public bool onGroundForTime { get; set; }
    public float startTimeFwInAir { get; set; }
    public float startTimeBwInAir { get; set; }
    public float timeFwInAir { get; set; }
    public float timeBwInAir { get; set; }
    public bool isLanding { get; set; }
    public bool isNearGround { get; set; }
    public bool inPhotographerZone { get; set; }
    public bool canBePhotographed { get; set; }
    public bool hasBeenPhotographed { get; set; }
    public bool photoShouldBeProcessed { get; set; }
    public bool hasCompletedAnyChallengeOrBeatenHighScore { get; set; }
    public bool isManualling { get; set; }
    public bool isNoseManualling { get; set; }
    /// <summary>
    /// Each started flag is set as soon as its trigger coroutine begins, while the matching
    /// is-property turns true only after the coroutine's delay, so a short touch starts a trick but
    /// never confirms it.
    /// </summary>
    private bool _icepickStarted = false;
    private bool _nosepickStarted = false;
    private bool _peggerStarted = false;
    /// <summary>
    /// Set while ResetGrindBoolsWithDelay is pending, so leaving the pegs schedules only one reset.
    /// </summary>
    private bool _grindResetStarted = false;
    public bool manualPaused { get; set; }
    public bool isOnManualPad { get; set; }
    public bool isInManualArea { get; set; }
    public bool isInFullPipe { get; set; }
    public bool isInRollerArea { get; set; }
    public bool rollerStateActive { get; set; }
    public bool justLeftRollerArea { get; set; }
    public bool bothWheelsTouchedOnManualPad { get; set; }
    private bool _manualStarted = false;
    private bool _noseManualStarted = false;
    /// <summary>
    /// True while TakeOffLandingTimer waits; it blocks starting another timer and logging another
    /// jump.
    /// </summary>
    private bool takeOffLandingTimerActive = false;
    /// <summary>
    /// A flip is started once the pitch enters its entry window and done (the has-flags) once it
    /// passes the far angle; a has-flag stays true until contact and blocks a flip in the opposite
    /// direction during the same air.
    /// </summary>
    private bool backflipStarted = false;
    private bool frontflipStarted = false;
    private bool hasBackflipped = false;
    private bool hasFrontflipped = false;
    public bool isIcepicking { get; set; }
    public bool isNosepicking { get; set; }
    public bool isPegging { get; set; }
    public bool isFeebling { get; set; }
    public bool isSmithing { get; set; }
    private bool smithTimerStarted = false;
    private bool feebleTimerStarted = false;
    /// <summary>
    /// Marks that a smith or feeble detection window has already opened; it stays set until
    /// ResetAdvancedGrinds, so each attempt gets one window.
    /// </summary>
    private bool smithDetectionComplete = false;
    private bool feebleDetectionComplete = false;
    /// <summary>
    /// Set once a smith or feeble is confirmed; both Control methods reset the detectors only while
    /// this is set.
    /// </summary>
    private bool grindsNeedReset = false;
    public bool grindingPaused { get; set; }
    public bool hasCrashed { get; set; }
    public CrashType crashType { get; set;}
    public CrashSurface crashSurface { get; set; }
    public Vector3 crashParticlesPosition { get; set; }
    public bool hasBailed {get; set; }
    public bool isRagdoll { get; set; }
    public bool hasFinishedLevel { get; set; }
    public bool forcedLevelFinish { get; set; }
    public bool endOfLevelAnimationPlayed { get; set; }
    private GameObject rider;
    private GameObject rider_rotation;
    private GameObject backWheel;
    private Rigidbody rb;
    public bool hasBoosted { get; set; }
    /// <summary>
    /// Copied from the wheel triggers' isOverRail in SetAirBools; the back one confirms a smith,
    /// the front one a feeble.
    /// </summary>
    private bool _fwOverGrind = false;
    private bool _bwOverGrind = false;
    public bool oppoSpinEnabled { get; set; }
    public Vector3 startPosition { get; set;}
    public Quaternion startRotation { get; set; }
    public Vector3 startRiderPosition { get; set; }
    public float yRotation { get; set; }
    public float speed { get; set; }
    public Vector3 velocity { get; set; }
    public Vector3 velocityLastFrame { get; set; }
    private trickController trickController;
    /// <summary>
    /// Bits for layers 13, 18 and 28, built in SetupLayermask; limits the landing raycast.
    /// </summary>
    private int jumpsOnlyLayerMask;
    public bool _hasTakenOff { get; set; }
    /// <summary>
    /// True while the back (19) or front (16) advanced-grind collision is enabled. Pegger's short
    /// delay needs both false, nosepick needs the back one false and icepick needs the front one
    /// false.
    /// </summary>
    private bool _fwColliderActive = false;
    private bool _bwColliderActive = false;
    private bool advancedGrindsEnabled = false;
    private List<string> _currentTricks = new List<string>();
    /// <summary>
    /// alternateFrame picks which check group runs next. isSkipFrame makes FixedUpdate skip every
    /// other step, so each group runs once every four steps.
    /// </summary>
    bool alternateFrame = true;
    private bool isSkipFrame = false;

    /// <summary>
    /// Leaves angles from -90 to 90 unchanged; otherwise it takes the remainder by 180 and shifts
    /// it half a turn toward the other sign. Example: 100 gives 100 % 180 = 100, then 100 - 180 =
    /// -80; -100 keeps remainder -100, because C# keeps the dividend's sign, then -100 + 180 = 80.
    /// </summary>
    public static float CalcEulerSafeRot(float x) {
		if (x >= -90 && x <= 90) return x;
		x %= 180;
		if (x > 0) x -= 180;
		else x += 180;
		return x;
	}

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        advancedGrindsEnabled = GameManager.Instance.advancedGrindsUnlocked;
        // These lookups search the scene by name; if a named object is missing, Find returns null
        // and the following GetComponent call throws.
        backWheel = GameObject.Find("rear_wheel_collider");
        rider = GameObject.Find("HipControl");
        rider_rotation = GameObject.Find("playerWrapper");
        bwCollision = GameObject.Find("back_wheel_inAir_trigger").GetComponent<WheelCollision>();
        fwCollision = GameObject.Find("front_wheel_inAir_trigger").GetComponent<WheelCollision>();
        fpCollision = GameObject.Find("front_peg_inAir_trigger").GetComponent<PegCollision>();
        bpCollision = GameObject.Find("back_peg_inAir_trigger").GetComponent<PegCollision>();
        // The bike and rider start pose is captured once, here.
        startPosition = transform.position;
        startRotation = transform.rotation;
        startRiderPosition = rider.transform.position;
        trickController = transform.GetComponent<trickController>();
        SetupLayermask();
        // PlayerPrefs can only turn advanced grinds on; any value other than 1 leaves the
        // GameManager setting in place.
        if (PlayerPrefs.GetInt("advancedGrindsEnabled") == 1) {
            this.advancedGrindsEnabled = true;
        }
    }

    /// <summary>
    /// Builds the mask 8192 | 262144 | 268435456 from layers 13, 18 and 28. Only the landing
    /// raycast in SetAboutToLandBool uses it.
    /// </summary>
    private void SetupLayermask() {
        int scoreTriggerInt = 13;
        int scoreTriggerJumpInt = 18;
        int scoreTriggerMidairInt = 28;
        int layerMaskScoreTrigger = 1 << scoreTriggerInt;
        int layerMaskScoreTriggerJump = 1 << scoreTriggerJumpInt;
        int layerMaskScoreTriggerMidair = 1 << scoreTriggerMidairInt;
        this.jumpsOnlyLayerMask = layerMaskScoreTrigger | layerMaskScoreTriggerJump | layerMaskScoreTriggerMidair;
    }
	
	// Update is called once per frame
	void Update () {
        // After a crash none of the trick logic runs, while FixedUpdate still refreshes the
        // contact flags.
        if (this.hasCrashed == false) {
            this.SetCanTrick();
            this.FlipLogger();
            // Smith and feeble detection runs only when advanced grinds were enabled in Start.
            if (advancedGrindsEnabled) {
                this.SmithControl();
                this.FeebleControl();
            }
            if (this.isSpinning) {
                // yRotation is refreshed only while spinning; otherwise it keeps its last value.
                this.SetYRotation();
            }
        }
	}

    private void FixedUpdate() {
        // Contact flags update on every fixed step, crashed or not. Pegs go first because
        // SetPegBools can mark a wheel airborne, and SetAirBools reads that value before replacing
        // the wheel flags with the triggers' own readings.
        this.SetPegBools();
        this.SetAirBools();
        // While active and not crashed, the pattern repeats every four steps: group A runs and
        // sets isSkipFrame, the next step only clears it, group B runs, and the next step clears
        // it again.
        if (this.hasCrashed == false && !isSkipFrame && isActive) {
            isSkipFrame = true;
            if(alternateFrame) {
                /* Fixedupdate runs at 50fps, not 60 like the perf target.
                    The alt frame logic is so that each of these methods happens at 30fps, which helps keep things more uniform */
                this.OnGroundUpdate();
                this.SetManualBools();
                // Must run before SetVelocity so that it copies the value stored on the previous
                // pass.
                this.SetVelocityLastFrame();
                this.SetVelocity();
                // Reads the velocity just stored to decide whether a take-off counts as a jump.
                this.TakeOffAndLandingUpdate();
                alternateFrame = false;
            } else {
                this.SetAboutToLandBool();
                this.SetNearGroundBool();
                this.SetGoingUpBool();
                this.SetSpeed();
                this.UpcomingDropUpdate();
                this.SetGrindBools();
                alternateFrame = true;
            }
        } else if (isSkipFrame) {
            isSkipFrame = false;
        }
    }

    /// <summary>
    /// Runs the same two alternating groups as FixedUpdate, but with SetAirBools and SetPegBools
    /// inside them and no isActive check. isSkipFrame is only read here, never set, so the groups
    /// alternate on each call.
    /// </summary>
    private void Update30fps() {
        if (this.hasCrashed == false && !isSkipFrame) {
            if(alternateFrame) {
                /* Fixedupdate runs at 50fps, not 60 like the perf target.
                    The alt frame logic is so that each of these methods happens at 30fps, which helps keep things more uniform */
                this.SetAirBools();
                this.OnGroundUpdate();
                this.SetManualBools();
                this.SetVelocityLastFrame();
                this.SetVelocity();
                this.TakeOffAndLandingUpdate();
                alternateFrame = false;
            } else {
                this.SetAboutToLandBool();
                this.SetNearGroundBool();
                this.SetGoingUpBool();
                this.SetSpeed();
                this.SetPegBools();
                this.UpcomingDropUpdate();
                this.SetGrindBools();
                alternateFrame = true;
            }
        }
    }

    /// <summary>
    /// Measures how far the ground 10 units ahead on x lies below the bike, by casting straight
    /// down from a point 10 units above that spot. Example: bike at y 5 and ground at the probe at
    /// y 2 give 3; level ground gives 0 and higher ground a negative value. With no hit the
    /// distance is 10.
    /// </summary>
    private void UpcomingDropUpdate() {
        RaycastHit hit;
        Vector3 startPos = new Vector3(transform.position.x + 10f, transform.position.y + 10f, transform.position.z);
        Physics.Raycast(startPos, Vector3.down, out hit);
        if (Physics.Raycast(startPos, Vector3.down, out hit)) {
            upcomingDropDistance = transform.position.y - hit.point.y;
        } else {
            upcomingDropDistance = 10f;
        }
        Debug.DrawLine(transform.position, hit.point);
    }

    /// <summary>
    /// Starts the 0.5 s GroundTimer when either wheel is down, and cancels it once both wheels are
    /// up and it has already finished. A timer still running when the bike leaves the ground is not
    /// stopped, so it can set onGroundForTime in mid-air; the next pass then clears it.
    /// </summary>
    private void OnGroundUpdate() {
        /* This prevents the possibility of a trick getting triggered when the player momentarily lands on a jump */
        if (!fwInAir || !bwInAir) {
            if (!groundTimerActive && !onGroundForTime) {
                StartCoroutine("GroundTimer");
            } 
        }
        if (fwInAir && bwInAir && onGroundForTime) {
            StopCoroutine("GroundTimer");
            groundTimerActive = false;
            onGroundForTime = false;
        }
    }

    /// <summary>
    /// Take-off needs both wheels and both pegs off the ground, after which the 0.5 s timer sets
    /// _hasTakenOff. The jump is counted when the timer starts, if the bike is moving up. Contact
    /// while the timer runs does not stop it, so _hasTakenOff can turn true on the ground and is
    /// cleared on the next pass.
    /// </summary>
    private void TakeOffAndLandingUpdate() {
        /* This prevents the possibility of the game erroneously reporting a player as having just taken off,
        when they have actually hit a bump going down a jump */
        if (bwInAir && fwInAir && fpInAir && bpInAir && !_hasTakenOff && !takeOffLandingTimerActive) {
            StartCoroutine("TakeOffLandingTimer");
            if (velocity.y > 0) {
                LogJump();
            }
        } else if (!bwInAir || !fwInAir || !fpInAir || !bpInAir) {
            if (_hasTakenOff && takeOffLandingTimerActive) {
                StopCoroutine("TakeOffLandingTimer");
                takeOffLandingTimerActive = false;
            } else if (_hasTakenOff) {
                _hasTakenOff = false;
            }
        }
    }

    private void LogJump() {
        numJumpsThisRun++;
    }

    /// <summary>
    /// Started and stopped by name, which is what lets StopCoroutine("GroundTimer") cancel it.
    /// </summary>
    IEnumerator GroundTimer() {
        groundTimerActive = true;
        onGroundForTime = false;
        yield return new WaitForSeconds(0.5f);
        groundTimerActive = false;
        onGroundForTime = true;
    }

    /// <summary>
    /// Waits 0.2 s, then turns off oppoSpinEnabled.
    /// </summary>
    IEnumerator DisableOppoSpinWithDelay() {
        yield return new WaitForSeconds(0.2f);
        oppoSpinEnabled = false;
    }

    /// <summary>
    /// _hasTakenOff becomes true only when the timer completes; stopping it before 0.5 s leaves
    /// _hasTakenOff false.
    /// </summary>
    IEnumerator TakeOffLandingTimer() {
        takeOffLandingTimerActive = true;
        yield return new WaitForSeconds(0.5f);
        takeOffLandingTimerActive = false;
        _hasTakenOff = true;
    }

    /// <summary>
    /// Returns per-run flags, the wheel triggers' rail and pad flags and the advanced-grind
    /// collision settings to their starting values, and stops the named timers. Wheels are set as
    /// on the ground but pegs as in the air, matching a bike on its wheels. isActive ends false, so
    /// FixedUpdate's groups stay off until it is set again.
    /// </summary>
    public void ResetState() {
        challengesCheckedThisFrame = false;
        hasFinishedLevel = false;
        forcedLevelFinish = false;
        endOfLevelAnimationPlayed = false;
        hasPedalled = false;
        isActive = false;
        isTricking = false;
        isPedalling = false;
        isPumping = false;
        isGoingUp = false;
        fwInAir = false;
        bwInAir = false;
        timeFwInAir = 0f;
        timeBwInAir = 0f;
        startTimeBwInAir = 0f;
        startTimeFwInAir = 0f;
        groundTimerActive = false;
        StopCoroutine("GroundTimer");
        fpInAir = true;
        bpInAir = true;
        numJumpsThisRun = 0;
        isTransferring = false;
        shouldOverrideTransfer = false;
        upcomingDropDistance = 0f;
        hasCompletedAnyChallengeOrBeatenHighScore = false;
        inPhotographerZone = false;
        canBePhotographed = false;
        hasBeenPhotographed = false;
        photoShouldBeProcessed = false;
        isOnManualPad = false;
        isInManualArea = false;
        isInFullPipe = false;
        isInRollerArea = false;
        rollerStateActive = false;
        justLeftRollerArea = false;
        bwCollision.lastCollisionLayer = 0;
        bwCollision.isOverRail = false;
        bwCollision.isOnManualPad = false;
        fwCollision.lastCollisionLayer = 0;
        fwCollision.isOverRail = false;
        fwCollision.isOnManualPad = false;
        hasCrashed = false;
        crashType = CrashType.none;
        crashSurface = CrashSurface.general;
        hasBailed = false;
        isRagdoll = false;
        hasBoosted = false;
        grindingPaused = false;
        grindsNeedReset = false;
        _grindResetStarted = false;
        _icepickStarted = false;
        _nosepickStarted = false;
        _peggerStarted = false;
        isIcepicking = false;
        isNosepicking = false;
        isPegging = false;
        smithTimerStarted = false;
        feebleTimerStarted = false;
        smithDetectionComplete = false;
        feebleDetectionComplete = false;
        _fwOverGrind = false;
        _bwOverGrind = false;
        _fwColliderActive = false;
        _bwColliderActive = false;
        // Layer 9 ignores layers 19 and 16 again, closing any smith or feeble window left open.
        Physics.IgnoreLayerCollision(9, 19, true);
        Physics.IgnoreLayerCollision(9, 16, true);
        isFeebling = false;
        isSmithing = false;
        StopCoroutine("PeggerTrigger");
        StopCoroutine("NosepickTrigger");
        StopCoroutine("IcepickTrigger");
        StopCoroutine("CanTrickTrigger");
        StopCoroutine("SmithTimer");
        StopCoroutine("FeebleTimer");
        _manualStarted = false;
        _noseManualStarted = false;
        manualPaused = false;
        isNoseManualling = false;
        isManualling = false;
        backOnPad = false;
        frontOnPad = false;
        bothWheelsTouchedOnManualPad = false;
        StopCoroutine("ManualTrigger");
        StopCoroutine("NoseManualTrigger");
        canTrick = false;
        canTrickTimerStarted = false;
        StopCoroutine("TakeOffLandingTimer");
        takeOffLandingTimerActive = false;
        _hasTakenOff = false;
        backflipStarted = false;
        frontflipStarted = false;
        hasSpun = false;
        oppoSpinEnabled = false;
        isSpinning = false;
        spinDirection= 0;
        shouldCrashSpin = false;
        shouldCrashTrick = false;
        spinSpeed = 0f;
    }

    private void SetYRotation() {
        yRotation = rider_rotation.transform.localEulerAngles.y;
    }

    /// <summary>
    /// Freezes Update's trick logic and FixedUpdate's alternating checks, while the contact flags
    /// keep updating.
    /// </summary>
    public void PlayerCrashed() {
        this.hasCrashed = true;
        this.spinSpeed = 0f;
    }

    private void SetSpeed() {
        speed = GetComponent<Rigidbody>().velocity.magnitude;
    }

    private void SetVelocity() {
        velocity = GetComponent<Rigidbody>().velocity;
    }

    private void SetVelocityLastFrame() {
        this.velocityLastFrame = this.velocity;
    }

    /// <summary>
    /// Counts flips from the z Euler angle (0 to 360) and the sign of z angular velocity, while
    /// fully airborne or while a flip is in progress. A backflip starts between 45 and 110 with
    /// positive spin and is logged past 200 (for example 60, then 210). A frontflip starts between
    /// 250 and 315 with negative spin and is logged below 150. Fakie swaps the logged direction.
    /// </summary>
    private void FlipLogger() {
        this.rotationDelta = transform.eulerAngles.y - rotationDelta;
        if (this.fwInAir && this.bwInAir && this.fpInAir && this.bpInAir || backflipStarted || frontflipStarted) {
            float angle = transform.eulerAngles.z;

            // hasFrontflipped blocks a backflip in the same air but hasBackflipped does not, so
            // repeated backflips are each logged as the angle wraps back through 45 to 110.
            if (!backflipStarted && !hasFrontflipped && angle > 45 && angle < 110) {
                if (rb.angularVelocity.z > 0) {
                    backflipStarted = true;
                    frontflipStarted = false;
                }
            } 
            if (backflipStarted && angle > 200) {
                /* Logs one backflip */
                this.backflipStarted = false;
                this.hasBackflipped = true;
                if (this.isFakie) {
                    this.trickController.LogFrontflip();
                } else {
                    this.trickController.LogBackflip();
                }
            } else if (backflipStarted) {
                // Spin turning negative before 200 cancels the backflip and clears hasBackflipped,
                // which unblocks a frontflip.
                if (rb.angularVelocity.z < 0) {
                    backflipStarted = false;
                    hasBackflipped = false;
                } 
            }



            if (!hasBackflipped && !frontflipStarted && angle < 315 && angle > 250) {
                if (rb.angularVelocity.z < 0) {
                    frontflipStarted = true;
                    backflipStarted = false;
                }
            }
            if (frontflipStarted && angle < 150) {
                /* Logs one frontflip */
                frontflipStarted = false;
                hasFrontflipped = true;
                if (this.isFakie) {
                    this.trickController.LogBackflip();
                } else {
                    this.trickController.LogFrontflip();
                }
            } else if (frontflipStarted) {
                if (rb.angularVelocity.z > 0) {
                    frontflipStarted = false;
                    hasFrontflipped = false;
                }
            }
        } else if (!this.fwInAir || !this.bwInAir || !this.fpInAir || !this.bpInAir) {
            frontflipStarted = false;
            backflipStarted = false;
            hasBackflipped = false;
            hasFrontflipped = false;   
        }
        


    }

    /// <summary>
    /// Ends any smith or feeble and returns both detectors to idle: layers 19 and 16 are ignored
    /// again, both windows are closed and both are marked undetected, so a new window can open.
    /// </summary>
    private void ResetAdvancedGrinds() {
        // Both are cleared, as a feeble and then a smith can both be confirmed before a reset.
        if (isFeebling) {
            this.isFeebling = false;
        }
        if (this.isSmithing) {
            this.isSmithing = false;
        }
        Physics.IgnoreLayerCollision(9, 19, true);
        Physics.IgnoreLayerCollision(9, 16, true);
        this._fwColliderActive = false;
        this._bwColliderActive = false;
        StopCoroutine("SmithTimer");
        StopCoroutine("FeebleTimer");
        grindsNeedReset = false;
        smithDetectionComplete = false;
        feebleDetectionComplete = false;
        smithTimerStarted = false;
        feebleTimerStarted = false;
    }

    /// <summary>
    /// When the front peg touches and the back wheel is not over a rail, opens a 0.2 s window that
    /// enables collision between layers 9 and 19. If the back wheel reports a rail within that
    /// window, a smith is confirmed. Only one window opens until a reset, which runs here once the
    /// back wheel is off the rail after a confirmed grind.
    /// </summary>
    private void SmithControl() {
        if (!_bwOverGrind && smithDetectionComplete && grindsNeedReset) {
            ResetAdvancedGrinds();
        }
        // Neither window opens while the other's timer runs, so smith and feeble detection never
        // overlap.
        if (!fpInAir && !_bwOverGrind && !smithTimerStarted && !feebleTimerStarted && !smithDetectionComplete) {
            this._bwColliderActive = true;
            Physics.IgnoreLayerCollision(9, 19, false);
            smithDetectionComplete = true;
            smithTimerStarted = true;
            StartCoroutine("SmithTimer");
        }
        if (_bwOverGrind && smithTimerStarted) {
            this.grindsNeedReset = true;
            this.isSmithing = true;
            // Stopping the timer here keeps _bwColliderActive and the layer 19 collision on until
            // a reset.
            StopCoroutine("SmithTimer");
            this.smithTimerStarted = false;
        }
    }

    /// <summary>
    /// Mirrors SmithControl: the back peg touching while the front wheel is not over a rail opens a
    /// 0.2 s window on layers 9 and 16, and a rail under the front wheel within it confirms a
    /// feeble. The reset here waits until both pegs are up and neither wheel is over a rail.
    /// </summary>
    private void FeebleControl() {
        if (fpInAir && bpInAir && !_bwOverGrind && !_fwOverGrind && feebleDetectionComplete && grindsNeedReset) {
            ResetAdvancedGrinds();
        }
        if (!bpInAir && !_fwOverGrind && !feebleTimerStarted && !smithTimerStarted && !feebleDetectionComplete) {
            this._fwColliderActive = true;
            Physics.IgnoreLayerCollision(9, 16, false);
            this.feebleDetectionComplete = true;
            this.feebleTimerStarted = true;
            StartCoroutine("FeebleTimer");
        }
        if (_fwOverGrind && feebleTimerStarted) {
            this.grindsNeedReset = true;
            this.isFeebling = true;
            StopCoroutine("FeebleTimer");
            this.feebleTimerStarted = false;
            this.feebleDetectionComplete = true;
        } 
    }

	/// <summary>
	/// Closes the window when no grind was confirmed. feebleDetectionComplete stays set, so no new
	/// window opens until a reset.
	/// </summary>
	IEnumerator FeebleTimer() {
        yield return new WaitForSeconds(0.2f);
        this._fwColliderActive = false;
        Physics.IgnoreLayerCollision(9, 16, true);
        feebleTimerStarted = false;
    }

    IEnumerator SmithTimer() {
        yield return new WaitForSeconds(0.2f);
        this._bwColliderActive = false;
        Physics.IgnoreLayerCollision(9, 19, true);
        smithTimerStarted = false;
    }

    /// <summary>
    /// Reads the peg triggers and applies what peg contact implies: the crash surface becomes
    /// grind, a peg that is down marks its wheel airborne, photo eligibility ends unless a peg
    /// trick is confirmed, and the spin flag is cleared.
    /// </summary>
    private void SetPegBools() {
        this.bpInAir = !bpCollision.onGround;
        this.fpInAir = !fpCollision.onGround;
        if (!this.bpInAir || !this.fpInAir) {
            this.crashSurface = CrashSurface.grind;
        } else {
            this.crashSurface = CrashSurface.general;
        }
        if (this.bpInAir == false) {
            this.bwInAir = true;
        }
        if (this.fpInAir == false) {
            this.fwInAir = true;
        }

        if (!fpInAir || !bpInAir) {
            if (!isPegging && !isIcepicking && !isNosepicking) {
                this.canBePhotographed = false;
            }
        }

        if (!fpInAir || !bpInAir) {
            if (this.hasSpun) {
                this.ResetHasSpun();
            }
        }
    }

    /// <summary>
    /// First handles leaving the pegs: if a peg trick had started, grindingPaused is set and the
    /// tricks reset after 0.3 s, unless a peg touches again first, which cancels the reset and
    /// carries on. It then picks a trick from which pegs are down, starts its trigger and cancels
    /// the other two.
    /// </summary>
    private void SetGrindBools() {
        /* Bunching these together because isPegging, isNosepicking and isIcepicking are so similar */
        float pegTriggerTiming = 0.1f;
        float otherTrickTiming = 0.35f;
        if (fpInAir && bpInAir && !_grindResetStarted) {
            if (_peggerStarted || _icepickStarted || _nosepickStarted) {
                this.grindingPaused = true;
                this._grindResetStarted = true;
                StartCoroutine("ResetGrindBoolsWithDelay", 0.3f);
            }
        } else if (!fpInAir || !bpInAir) {
            if (this._grindResetStarted) {
                StopCoroutine("ResetGrindBoolsWithDelay");
                this.grindingPaused = false;
                this._grindResetStarted = false;
            }
        }
        // Both pegs down: the pegger confirms after 0.1 / 3 ≈ 0.033 s when no advanced-grind
        // window is open and no pick is confirmed; otherwise the next branch uses 0.35 s.
        if (!_fwColliderActive && !_bwColliderActive && !fpInAir && !bpInAir && !_peggerStarted && !isIcepicking && !isNosepicking) { 
            StartCoroutine("PeggerTrigger", pegTriggerTiming / 3f); 
            StopCoroutine("IcepickTrigger");
            StopCoroutine("NosepickTrigger");
            isIcepicking = false;
            _icepickStarted = false;
            isNosepicking = false;
            _nosepickStarted = false;
        } else if (!fpInAir && !bpInAir && !_peggerStarted) { 
            StartCoroutine("PeggerTrigger", otherTrickTiming);
            StopCoroutine("IcepickTrigger");
            StopCoroutine("NosepickTrigger");
            isIcepicking = false;
            _icepickStarted = false;
            isNosepicking = false;
            _nosepickStarted = false;
        } else if (!_bwColliderActive && !fpInAir && bpInAir && !_nosepickStarted && !_peggerStarted && !_icepickStarted) {
            StartCoroutine("NosepickTrigger", pegTriggerTiming * 2f); 
            StopCoroutine("IcepickTrigger");
            StopCoroutine("PeggerTrigger");
            isIcepicking = false;
            _icepickStarted = false;
            _peggerStarted = false;
            isPegging = false;
        } else if (!_bwColliderActive && !fpInAir && bpInAir && !_nosepickStarted) {
            StartCoroutine("NosepickTrigger", otherTrickTiming);
            StopCoroutine("IcepickTrigger");
            StopCoroutine("PeggerTrigger");
            isIcepicking = false;
            _icepickStarted = false;
            _peggerStarted = false;
            isPegging = false;
        } else if (!_fwColliderActive && fpInAir && !bpInAir && !_icepickStarted && !_peggerStarted && !_nosepickStarted) { 
            StartCoroutine("IcepickTrigger", pegTriggerTiming * 2f);  
            StopCoroutine("NosepickTrigger");
            StopCoroutine("PeggerTrigger");
            isNosepicking = false;
            _nosepickStarted = false;
            isPegging = false;
            _peggerStarted = false;
        } else if (!_fwColliderActive && fpInAir && !bpInAir && !_icepickStarted) {
            StartCoroutine("IcepickTrigger", otherTrickTiming * 1.5f); 
            StopCoroutine("NosepickTrigger");
            StopCoroutine("PeggerTrigger");
            isNosepicking = false;
            _nosepickStarted = false;
            isPegging = false;
            _peggerStarted = false;
        }
    }

    /// <summary>
    /// Runs ResetGrindBools after the delay, unless a peg touches first and SetGrindBools stops
    /// this coroutine.
    /// </summary>
    IEnumerator ResetGrindBoolsWithDelay(float t) {
        yield return new WaitForSeconds(t);
        ResetGrindBools();
    }

    private void ResetGrindBools() {
        this.grindingPaused = false;
        _grindResetStarted = false;
        isIcepicking = false;
        isNosepicking = false;
        isPegging = false;
        _icepickStarted = false;
        _nosepickStarted = false;
        _peggerStarted = false; 
        StopCoroutine("PeggerTrigger");
        StopCoroutine("NosepickTrigger");
        StopCoroutine("IcepickTrigger");
    }

    /// <summary>
    /// The started flag is set at once; the trick is confirmed only if the coroutine is not stopped
    /// before t seconds.
    /// </summary>
    IEnumerator IcepickTrigger(float t) {
        this._icepickStarted = true;
        yield return new WaitForSeconds(t);
        isIcepicking = true;
    }
    IEnumerator NosepickTrigger(float t) {
        this._nosepickStarted = true;
        yield return new WaitForSeconds(t);
        isNosepicking = true;
    }
    IEnumerator PeggerTrigger(float t) {
        this._peggerStarted = true;
        yield return new WaitForSeconds(t);
        isPegging = true;
    }

    /// <summary>
    /// Front wheel up with the back down starts a manual, and the reverse starts a nose manual.
    /// Each confirms after 0.5 s, or after 0.15 s on a pad or in a roller or manual area until both
    /// wheels have touched the pad. With both wheels up, an unconfirmed manual stops at once, while
    /// a confirmed one gets 0.75 s, during which the same wheel landing resumes it.
    /// </summary>
    private void SetManualBools() {
        float defaultDelay = 0.5f;
        if (isOnManualPad || isInRollerArea || isInManualArea) {
            /* This gives the player a more fluid manual experience, and is less sensitive to the
            particular positioning of the colliders, and their mapping to the wheel hitboxes */
            if (!bothWheelsTouchedOnManualPad) {
                defaultDelay = 0.15f;
            }
        }
        if ((fwInAir && !bwInAir || !fwInAir && bwInAir) && this.manualPaused) {
            StopCoroutine("StopManuals");
            this.manualPaused = false;
        } else if (fwInAir && !bwInAir && !this._manualStarted && isActive) {
            StartCoroutine("ManualTrigger", defaultDelay);
        } else if (!fwInAir && bwInAir && !this._noseManualStarted && isActive) {
            StartCoroutine("NoseManualTrigger", defaultDelay);
        } else if (fwInAir && bwInAir && !isManualling && !isNoseManualling) {
            if (this._manualStarted || this._noseManualStarted) {
                StartCoroutine("StopManuals", 0f);
            }
        } else if (fwInAir && bwInAir) {
            if (isManualling || isNoseManualling) {
                // manualPaused, which StopManuals sets at once, keeps a new StopManuals from
                // starting on each pass.
                if (!manualPaused) {
                    StartCoroutine("StopManuals", 0.75f);
                }
            }
        } else if (!fwInAir && !bwInAir) {
            if (this._manualStarted || this._noseManualStarted) {
                if (!manualPaused) {
                    StartCoroutine("StopManuals", 0f);
                }
            }
        }
        // Switching from one wheel to the other resets at once, so the new manual starts fresh on
        // a later pass.
        if (fwInAir && !bwInAir && _noseManualStarted || !fwInAir && bwInAir && _manualStarted) {
            this.ResetManual();
        } else if (!fwInAir && !bwInAir) {
            if (this._manualStarted || this._noseManualStarted) {
                this.ResetManual();
            }
        }
    }

    IEnumerator StopManuals(float t) {
        this.manualPaused = true;
        yield return new WaitForSeconds(t);
        ResetManual();
    }

    /// <summary>
    /// Only a confirmed manual is scored; a started but unconfirmed one is dropped.
    /// </summary>
    void ResetManual() {
        StopCoroutine("ManualTrigger");
        StopCoroutine("NoseManualTrigger");
        if (this.isManualling || this.isNoseManualling) {
            this.trickController.ScoreManual();
        }
        this.manualPaused = false;
        this.isManualling = false;
        this.isNoseManualling = false;
        this._manualStarted = false;
        this._noseManualStarted = false;
    }

    IEnumerator ManualTrigger(float t) {
        this._manualStarted = true;
        yield return new WaitForSeconds(t);
        isManualling = true;
    }

    IEnumerator NoseManualTrigger(float t) {
        _noseManualStarted = true;
        yield return new WaitForSeconds(t);
        isNoseManualling = true;
    }

    /// <summary>
    /// Any contact counts as near the ground. In full air, the 10-unit ray down from the back wheel
    /// runs only after take-off is confirmed, so during the 0.5 s take-off wait the previous value
    /// stays.
    /// </summary>
    private void SetNearGroundBool() {
        Vector3 backWheelPosition = backWheel.transform.position;
        if (!fwInAir || !bwInAir || !fpInAir || !bpInAir) {
            if (!isNearGround) {
                this.isNearGround = true;
            }
        } else if (this._hasTakenOff) {
            if(Physics.Raycast(backWheelPosition, -Vector3.up, 10f)) {
                if (!isNearGround) {
                    this.isNearGround = true;
                }
            } else {
                this.isNearGround = false;
            }
        }
    }

    /// <summary>
    /// While airborne after take-off, casts 1 unit along the bike's own down direction, so the ray
    /// tilts with the bike, against the masked layers. A hit on layer 18 or 13 sets isLanding,
    /// while a layer 28 hit passes the mask but not the layer check.
    /// </summary>
    private void SetAboutToLandBool() {
        RaycastHit hit;
        Vector3 backWheelPosition = backWheel.transform.position;
        /* This is used for slam detection so no need to have this run when fw and bw are on the ground */

        if (fwInAir && bwInAir && !isLanding && this._hasTakenOff) {
            if (Physics.Raycast(backWheelPosition, -transform.up, out hit, 1f, this.jumpsOnlyLayerMask)) {
                if (hit.transform.gameObject.layer == 18 || hit.transform.gameObject.layer == 13 || hit.transform.gameObject.layer == 9) {
                    this.isLanding = true;
                }
            }
        } else if (!fwInAir || !bwInAir) {
            if (this.isLanding) {
                // Started from an IEnumerator rather than by name, so it cannot be stopped by
                // name. Each pass with a wheel down while isLanding is still true starts another
                // one.
                StartCoroutine(SetAboutToLandFalse());
            }
        }
    }

    private void ResetHasSpun() {
        if (this.oppoSpinEnabled) {
            this.oppoSpinEnabled = false;
        }
        this.hasSpun = false;
    }

	IEnumerator SetAboutToLandFalse() {
        yield return new WaitForSeconds(0.3f);
        this.isLanding = false;
    }

    /// <summary>
    /// Copies the wheel triggers into the air, pad and rail flags. A start time is stamped only on
    /// the step a wheel goes from down to up, judged by the flag's previous value, and the front
    /// wheel also records its z angle at that moment.
    /// </summary>
    private void SetAirBools() {
        if (!bwInAir && !bwCollision.onGround) {
            startTimeBwInAir = Time.time;
        }
        bwInAir = !bwCollision.onGround;
        backOnPad = bwCollision.isOnManualPad;
        _bwOverGrind = bwCollision.isOverRail;
        if (!fwInAir && !fwCollision.onGround) {
            startTimeFwInAir = Time.time;
            this.angleAtTakeOff = transform.eulerAngles.z;
        }
        fwInAir = !fwCollision.onGround;
        frontOnPad = fwCollision.isOnManualPad;
        _fwOverGrind = fwCollision.isOverRail;
        if (!isActive) {
            /* This prevents funkiness that can arise when the player is counting as being in the air before starting */
            fwInAir = false;
            bwInAir = false;
        }

        if (!fwInAir || !bwInAir) {
            if (!isManualling && !isNoseManualling) {
                this.canBePhotographed = false;
            }
        }

        if (backOnPad || frontOnPad) {
            if (!isOnManualPad) {
                isOnManualPad = true;
            }
        } else if (!backOnPad && !frontOnPad && isOnManualPad) {
            isOnManualPad = false;
        }

        // Latches once both wheels are on a pad together and clears only when both wheels are in
        // the air; while latched, SetManualBools uses the 0.5 s delay.
        if (backOnPad && frontOnPad && !bothWheelsTouchedOnManualPad) {
            bothWheelsTouchedOnManualPad = true;
        }
        if (fwInAir && bwInAir && bothWheelsTouchedOnManualPad) {
            bothWheelsTouchedOnManualPad = false;
        }

        if (!bwInAir || !fwInAir) {
            if (this.hasSpun) {
                this.ResetHasSpun();
            }
        }
    }

    /// <summary>
    /// Returns -1 while the front wheel is down, and otherwise the seconds since it left the
    /// ground: left at 12.0 and asked at 12.8 gives 0.8.
    /// </summary>
    public float TimeFwInAir() {
        if (!this.fwInAir) {
            return -1f;
        }
        return Time.time - startTimeFwInAir;
    }
    public float TimeBwInAir() {
        if (!this.bwInAir) {
            return -1f;
        }
        return Time.time - startTimeBwInAir;
    }

    /// <summary>
    /// Opens the trick window 0.01 s after all four contacts leave the ground and closes it on any
    /// contact. A trigger still pending at contact can set canTrick afterwards, and the next Update
    /// clears it again.
    /// </summary>
    private void SetCanTrick() {
        if (fwInAir && bwInAir && bpInAir && fpInAir && !canTrickTimerStarted && !canTrick) {
            /* Have to delay triggering canTrick, otherwise if the player is spinning then a flip trick can happen asynchronously */
            StartCoroutine("CanTrickTrigger", 0.01f);
        } else if ((!fwInAir || !bwInAir || !fpInAir || !bpInAir) & canTrick == true) {
            canTrick = false;
        }
    }

    IEnumerator CanTrickTrigger(float t) {
        canTrickTimerStarted = true;
        yield return new WaitForSeconds(t);
        canTrick = true;
        canTrickTimerStarted = false;
    }
        
    /// <summary>
    /// Turns true on any upward velocity but false only on downward velocity, so a y velocity of
    /// exactly 0 keeps the previous value.
    /// </summary>
    private void SetGoingUpBool() {
        if (rb.velocity.y > 0 && !isGoingUp) {
            isGoingUp = true;
        } else if (isGoingUp) {
            if (rb.velocity.y < 0) {
                isGoingUp = false;
            }
        }
    }

    /// <summary>
    /// Duplicates are kept; the list is emptied only by clearCurrentTricks.
    /// </summary>
    public void addTrickToCurrentTricks(string trick) {
        _currentTricks.Add(trick);
    }

    public void clearCurrentTricks() {
        _currentTricks.Clear();
    }

    /// <summary>
    /// Returns the list itself, not a copy, so a caller's changes alter this state.
    /// </summary>
    public List<string> currentTricks() {
        return _currentTricks;
    }


}
