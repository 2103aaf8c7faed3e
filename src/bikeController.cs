/*
 * Drives the player's bike rigidbody. Start caches sibling components and scene objects, and reads
 * PlayerPrefs flags that scale boost forces and the angular velocity cap. Update and LateUpdate
 * track pump release, photographability and crash conditions, and FixedUpdate applies every
 * physics force. A run begins in FixedUpdate once the bike is inactive, kinematic and pump is
 * held, and it ends through Crash, called either from CheckIfCrashed or from the 2.5 s low-speed
 * CrashTimer. The contact flags fwInAir, bwInAir, fpInAir and bpInAir on bikeState choose nearly
 * every branch, while pumpReleased, canBoost and rotateMultiplier carry state between the
 * per-frame and per-physics-step methods.
 */
using System.Collections;
using UnityEngine;
using Prime31;

public class bikeController : MonoBehaviour
{
    /// <summary>
    /// Scales the upward boost force and stays 1 unless megaBoostEnabled is 1 in PlayerPrefs, in
    /// which case Start sets it to 4, so the per-step upward push of ApplyBoostForce goes from 4 to
    /// 16.
    /// </summary>
    private float boostGlitchMultiplierUp = 1f;

    /// <summary>
    /// Scales the downward racer force: 1 normally, 3.5 with megaBoost, turning the per-step push
    /// of 3 into 10.5.
    /// </summary>
    private float racerGlitchMultiplierUp = 1f;

    private float boostGlitchMultiplierAcross = 1f;

    private float racerGlitchMultiplierAcross = 1f;

    private GameObject frontWheel;

    private GameObject backWheel;

    private GameObject riderAndBike;

    private GameObject riderAndBikeWrapper;

    private CameraFollowP3 mainCameraScript;

    private GameObject transferWrapper;

    private bool glitchModeEnabled;

    private bool megaFlipEnabled;

    private inputManager inputManager;

    private bikeState bikeState;

    private P3RagdollController ragdollController;

    private AnimationController animController;

    private ScoreController scoreController;

    private UIController uiController;

    private trickController trickController;

    private AudioController audioController;

    private challengeController challengeController;

    private particleManager particleManager;

    private cowBellTrigger cowBellTrigger;

    /// <summary>
    /// True while a CrashTimer coroutine is pending, so LateUpdate starts at most one and knows
    /// when to stop it.
    /// </summary>
    private bool crashTimerStarted;

    /// <summary>
    /// Common scale on most pump forces, e.g. 7.5 * 0.85 = 6.375 for the one-wheel pump push.
    /// </summary>
    private float powerTweak = 0.85f;

    private float startTime;

    private bool shouldApplyStartForce;

    private bool shouldApplyStartDownForce;

    /// <summary>
    /// Set once pump has been let go (or held past a 0.2 s timer) while fully airborne, and cleared
    /// on any contact; FixedUpdate only allows an in-air pump when it is true.
    /// </summary>
    private bool pumpReleased;

    /// <summary>
    /// True while at least one wheel touches; it stays true into the first fixed step in which both
    /// wheels are airborne, which is the step where BoostAndRacer can act, and is then cleared.
    /// </summary>
    private bool canBoost;

    /// <summary>
    /// Counts racer moves reported to challengeController this run; capped at 2 and zeroed by
    /// resetBike.
    /// </summary>
    private int numTimesRacerLoggedThisRun;

    /// <summary>
    /// Accumulated in-air rotation input, clamped to ±1.45 and zeroed whenever any contact flag
    /// shows ground.
    /// </summary>
    private float rotateMultiplier;

    /// <summary>
    /// Limit on |angularVelocity.z| above which manual (one-wheel) lean torque stops being added.
    /// </summary>
    private float maxManualRotationSpeed = 1.8f;

    private bool pumpTimerStarted;

    private bool skidForceApplied;

    /// <summary>
    /// 1 normally and -1 when riding fakie; flips the sign of pump forces and lean thresholds in
    /// PumpBike.
    /// </summary>
    private int directionMultiplier;

    private Rigidbody rb;

    void Start()
    {
        // Every reference below is fetched once, so the named scene objects must exist when Start
        // runs; only the cowbell trigger is optional.
        rb = this.GetComponent<Rigidbody>();
        this.inputManager = transform.GetComponent<inputManager>();
        this.bikeState = transform.GetComponent<bikeState>();
        this.ragdollController = transform.GetComponent<P3RagdollController>();
        this.animController = transform.GetComponent<AnimationController>();
        this.scoreController = transform.GetComponent<ScoreController>();
        this.uiController = GameObject.Find("UI Root").GetComponent<UIController>();
        this.trickController = transform.GetComponent<trickController>();
        this.audioController = transform.GetComponent<AudioController>();
        this.challengeController = transform.GetComponent<challengeController>();
        this.particleManager = transform.GetComponent<particleManager>();
        this.frontWheel = GameObject.Find("bike_mdl_p2_FrontWheelControl");
        this.backWheel = GameObject.Find("bike_mdl_p2_RearWheelControl");
        this.riderAndBike = GameObject.Find("player");
        this.riderAndBikeWrapper = GameObject.Find("playerWrapper");
        this.transferWrapper = GameObject.Find("transferWrapper");
        this.mainCameraScript = GameObject.Find("3. In Game Camera").GetComponent<CameraFollowP3>();
        // Per-run slam count starts at zero; UpdateAchievements increments it on each crash.
        this.bikeState.numSlamsThisRun = 0;
        if (GameObject.Find("Cowbell_trigger") != null)
        {
            this.cowBellTrigger = GameObject.Find("Cowbell_trigger").GetComponent<cowBellTrigger>();
        }
        this.riderAndBike.GetComponent<Animation>().Play("idle");
        this.riderAndBike.GetComponent<Animation>()["idle"].speed = 0.7f;
        if (PlayerPrefs.GetInt("megaBoostEnabled") == 1)
        {
            racerGlitchMultiplierUp = 3.5f;
            boostGlitchMultiplierUp = 4f;
            racerGlitchMultiplierAcross = 1.3f;
            boostGlitchMultiplierAcross = 1.3f;
        }
        if (PlayerPrefs.GetInt("glitchModeEnabled") == 1)
        {
            glitchModeEnabled = true;
        }
        if (PlayerPrefs.GetInt("megaFlipEnabled") == 1)
        {
            megaFlipEnabled = true;
            // Raises the rigidbody's angular velocity cap from 7 to 10 so the doubled flip torque
            // in RotateBike can take effect.
            this.rb.maxAngularVelocity = 10f;
        }
        else
        {
            megaFlipEnabled = false;
            this.rb.maxAngularVelocity = 7f;
        }
    }


    /// <summary>
    /// The reset itself runs as a coroutine across two physics steps, while the challenge and input
    /// resets happen right away.
    /// </summary>
    public void ResetState()
    {
        StartCoroutine("ResetBikeAfterOneFixedUpdate");
        this.challengeController.Reset();
        this.inputManager.ResetInputs();
    }

    void Update()
    {
        if (this.inputManager.restartCtrl && this.bikeState.isActive)
        {
            this.inputManager.restartCtrl = false;
            this.ResetState();
            this.challengeController.Reset();
        }
        // hasBoosted is cleared only when both wheels are down, which limits boost or racer to one
        // per airtime.
        if (!this.bikeState.fwInAir && !this.bikeState.bwInAir && this.bikeState.hasBoosted)
        {
            this.bikeState.hasBoosted = false;
        }
        // Any manual, nose manual or grind-style state inside a photographer zone latches
        // canBePhotographed; it is never cleared here.
        if (this.bikeState.inPhotographerZone && !this.bikeState.canBePhotographed && (this.bikeState.isManualling || this.bikeState.isNoseManualling || this.bikeState.isPegging || this.bikeState.isNosepicking || this.bikeState.isIcepicking))
        {
            this.bikeState.canBePhotographed = true;
        }
        this.PumpReleaseCheck();
        // StartCoroutine runs PumpInAirTimer up to its first yield before returning, so
        // pumpTimerStarted is already true on the next frame and the timer is not restarted.
        if (!this.pumpReleased && this.bikeState.bwInAir && this.bikeState.fwInAir && this.inputManager.pumpHeldForTime && !this.pumpTimerStarted)
        {
            StartCoroutine("PumpInAirTimer");
        }
        else if (!this.pumpTimerStarted && !this.pumpReleased && this.bikeState.bwInAir && this.bikeState.fwInAir && !this.inputManager.pumpHeldForTime)
        {
            this.pumpReleased = true;
        }
    }

    /// <summary>
    /// After 0.2 s of holding pump in the air this marks pump as released, so holding through
    /// takeoff still allows an in-air pump after the delay.
    /// </summary>
    private IEnumerator PumpInAirTimer()
    {
        this.pumpTimerStarted = true;
        yield return new WaitForSeconds(0.2f);
        this.pumpTimerStarted = false;
        this.pumpReleased = true;
    }

    /// <summary>
    /// pumpReleased becomes true only when all four contact flags show airborne and pump is up, and
    /// it goes back to false as soon as any flag shows contact.
    /// </summary>
    bool PumpReleaseCheck()
    {
        if (this.bikeState.bwInAir && this.bikeState.fwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir && !this.inputManager.pumpCtrl && !this.pumpReleased)
        {
            this.pumpReleased = true;
        }
        else if (this.pumpReleased)
        {
            if (!this.bikeState.bwInAir || !this.bikeState.fwInAir || !this.bikeState.fpInAir || !this.bikeState.bpInAir)
            {
                this.pumpReleased = false;
            }
        }
        return this.pumpReleased;
    }

    void LateUpdate()
    {
        this.CheckIfCrashed();
        // Starts the stall timer when both wheels are grounded and squared speed is under 25
        // (speed under 5); e.g. velocity (3, 3, 0) gives 18 and starts it.
        if (!this.bikeState.fwInAir && !this.bikeState.bwInAir && !this.bikeState.hasFinishedLevel && !GameManager.Instance.isPaused && !this.bikeState.hasCrashed && this.bikeState.isActive && !this.crashTimerStarted && this.bikeState.velocity.sqrMagnitude < 25f)
        {
            StartCoroutine("CrashTimer");
            this.crashTimerStarted = true;
        }
        else if (!this.bikeState.hasFinishedLevel && !GameManager.Instance.isPaused && !this.bikeState.hasCrashed && this.crashTimerStarted)
        {
            // Reaching speed 5 again cancels the pending timer, so a crash needs 2.5 s of
            // uninterrupted slow riding.
            if (this.bikeState.velocity.sqrMagnitude >= 25f)
            {
                StopCoroutine("CrashTimer");
                this.crashTimerStarted = false;
            }
        }
    }

    private IEnumerator CrashTimer()
    {
        // Waits 2.5 s of scaled game time; a crash that has already happened meanwhile is not
        // repeated.
        yield return new WaitForSeconds(2.5f);
        if (!this.bikeState.hasCrashed)
        {
            this.Crash(false);
        }
        this.crashTimerStarted = false;
    }

    /// <summary>
    /// The run counter lives on bikeState; the lifetime count is read through PlayerPrefs,
    /// incremented and written through P31Prefs.setInt.
    /// </summary>
    private void UpdateAchievements()
    {
        this.bikeState.numSlamsThisRun++;
        int slamCount = PlayerPrefs.GetInt("numOfSlams");
        slamCount++;
        P31Prefs.setInt("numOfSlams", slamCount);
    }

    /// <summary>
    /// Switches the rider to ragdoll and turns off the trick, animation and bikeState components;
    /// resetBike turns the same three back on.
    /// </summary>
    public void Crash(bool withParticles)
    {
        this.UpdateAchievements();
        this.ragdollController.EnableRagdoll();
        this.bikeState.isRagdoll = true;
        this.trickController.enabled = false;
        this.animController.enabled = false;
        this.bikeState.enabled = false;
        this.bikeState.PlayerCrashed();
        this.inputManager.DisableButtonsWithAlphaTween();
        if (withParticles)
        {
            this.particleManager.CrashBike();
        }
        // The UI message queue is cleared only when the crash happens before the level is
        // finished.
        if (!this.bikeState.hasFinishedLevel)
        {
            this.uiController.ClearMessageQueue();
        }
    }

    private IEnumerator StopKamcordRecordingWithDelay()
    {
        yield return new WaitForSeconds(4f);
    }

    void CheckIfCrashed()
    {
        if (this.bikeState.isActive)
        {
            // hasCrashed set elsewhere without the ragdoll yet active is turned into a full Crash
            // here; isRagdoll keeps it from running twice.
            if (!this.bikeState.isRagdoll && this.bikeState.hasCrashed)
            {
                this.Crash(true);
            }
            else
            {
                // While pedalling the method returns here, skipping both the crash checks and the
                // crash UI tween below.
                if (this.bikeState.isPedalling)
                {
                    return;
                }
                // A velocity component below -10 along the bike's right axis (moving backwards
                // quickly) with a wheel down and z rotation under 75 degrees counts as a crash.
                if (!this.bikeState.hasCrashed && Vector3.Dot(this.rb.velocity, this.rb.transform.right) < -10f && (!this.bikeState.fwInAir || !this.bikeState.bwInAir) && this.rb.transform.eulerAngles.z < 75f)
                {
                    this.Crash(true);
                }
                else
                {
                    // In glitch mode, riding on a manual pad skips every spin and trick crash
                    // check.
                    if (this.glitchModeEnabled && this.bikeState.isOnManualPad)
                    {
                        return;
                    }
                    if (!this.bikeState.hasCrashed && this.bikeState.shouldCrashSpin && (!this.bikeState.fwInAir || !this.bikeState.bwInAir))
                    {
                        this.Crash(true);
                    }
                    else if (!this.bikeState.hasCrashed && this.bikeState.shouldCrashTrick && (!this.bikeState.fwInAir || !this.bikeState.bwInAir))
                    {
                        this.Crash(true);
                    }
                    else if (!this.bikeState.hasCrashed && this.bikeState.shouldCrashSpin && (!this.bikeState.fpInAir || !this.bikeState.bpInAir) && !this.glitchModeEnabled)
                    {
                        this.Crash(true);
                    }
                    else if (!this.bikeState.hasCrashed && this.bikeState.shouldCrashTrick && (!this.bikeState.fpInAir || !this.bikeState.bpInAir) && !this.glitchModeEnabled)
                    {
                        this.Crash(true);
                    }
                }
            }
            // Shows the crash overlay once, guarded by overlayActive so it is not tweened in each
            // frame.
            if (this.bikeState.hasCrashed && !this.bikeState.hasFinishedLevel && !this.uiController.overlayActive)
            {
                this.uiController.CrashTweenIn();
            }
            else if (this.bikeState.hasCrashed && !this.uiController.overlayActive)
            {
                this.uiController.CrashTweenIn();
            }
        }
    }

    /// <summary>
    /// Called from FixedUpdate; turning off isKinematic hands the bike to physics, and the two
    /// coroutines then add the launch forces.
    /// </summary>
    void StartSequence()
    {
        this.bikeState.isActive = true;
        this.animController.StartIdleHopOn();
        this.rb.isKinematic = false;
        this.rb.velocity = Vector3.zero;
        StartCoroutine("ApplyStartForce");
        StartCoroutine("ApplyStartDownForce");
    }

    private IEnumerator ApplyStartForce()
    {
        // After 0.1 s, keeps the start push on for about 0.182 s of fixed steps; with
        // fixedDeltaTime 0.02 the bound is 9.1, so the loop runs 10 steps.
        yield return new WaitForSeconds(0.1f);
        this.shouldApplyStartForce = true;
        int counter = 0;
        while (counter < 0.182f / Time.fixedDeltaTime)
        {
            counter++;
            yield return new WaitForFixedUpdate();
        }
        this.shouldApplyStartForce = false;
    }

    private IEnumerator ApplyStartDownForce()
    {
        // After 0.5 s, presses both wheels down for about one second of fixed steps, 50 at
        // fixedDeltaTime 0.02.
        yield return new WaitForSeconds(0.5f);
        int counter = 0;
        this.shouldApplyStartDownForce = true;
        while (counter < 1f / Time.fixedDeltaTime)
        {
            counter++;
            yield return new WaitForFixedUpdate();
        }
        this.shouldApplyStartDownForce = false;
    }

    /// <summary>
    /// Once the level is finished, adds torque of magnitude 50 about the forward axis whenever only
    /// one wheel is down; the sign depends on which wheel is up and is flipped for fakie.
    /// </summary>
    void EndOfLevelForces()
    {
        int direction = 1;
        if (this.bikeState.isFakie)
        {
            direction = -1;
        }
        if (this.bikeState.fwInAir && !this.bikeState.bwInAir)
        {
            this.rb.AddTorque(transform.forward * -50f * direction, ForceMode.Force);
        }
        else if (!this.bikeState.fwInAir && this.bikeState.bwInAir)
        {
            this.rb.AddTorque(transform.forward * 50f * direction, ForceMode.Force);
        }
    }

    /// <summary>
    /// Writes 1 to every listed unlock key through P31Prefs.setInt.
    /// </summary>
    void YouBigCheater()
    {
        P31Prefs.setInt("megaSpinUnlocked", 1);
        P31Prefs.setInt("megaFlipUnlocked", 1);
        P31Prefs.setInt("megaBoostUnlocked", 1);
        P31Prefs.setInt("_180sUnlocked", 1);
        P31Prefs.setInt("unlockWorld6", 1);
        P31Prefs.setInt("unlockWorld5", 1);
        P31Prefs.setInt("unlockWorld4", 1);
        P31Prefs.setInt("unlockWorld3", 1);
        P31Prefs.setInt("unlockWorld2", 1);
        P31Prefs.setInt("bikecustomisation", 1);
        P31Prefs.setInt("slowMoUnlocked", 1);
        P31Prefs.setInt("bigHeadModeUnlocked", 1);
    }

    /// <summary>
    /// Writes the special character unlock and marks the bike active without running StartSequence.
    /// </summary>
    void BigShortCut()
    {
        P31Prefs.setInt("specialCharacterUnlocked", 1);
        this.bikeState.isActive = true;
    }

    void FixedUpdate()
    {
        if (this.bikeState.hasFinishedLevel)
        {
            this.EndOfLevelForces();
        }
        // The start gate needs an inactive, kinematic bike (the state resetBike leaves) with pump
        // held and no idle trick playing.
        if (!this.bikeState.isActive && this.inputManager.pumpCtrl && !this.animController.IdleTrickPlaying() && this.rb.isKinematic)
        {
            // A pending input code takes priority over starting the run: the bike crashes without
            // particles before the unlock is written, and the k code is ignored in scene 4_1.
            if (this.inputManager.kCodeActivated && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "4_1")
            {
                this.inputManager.kCodeActivated = false;
                this.Crash(false);
                this.YouBigCheater();
            }
            else if (this.inputManager.aCodeActivated)
            {
                this.inputManager.aCodeActivated = false;
                this.Crash(false);
                this.BigShortCut();
            }
            else
            {
                this.StartSequence();
            }
        }
        // Start forces use the flags the two start coroutines toggle, and are skipped inside
        // roller areas.
        if (this.shouldApplyStartForce && !this.bikeState.isInRollerArea)
        {
            this.rb.AddForce(Vector3.right * 30f, ForceMode.Acceleration);
        }
        if (this.shouldApplyStartDownForce && !this.bikeState.bwInAir && !this.bikeState.fwInAir && !this.bikeState.isInRollerArea)
        {
            this.rb.AddForceAtPosition(-Vector3.up * 18f, this.frontWheel.transform.position);
            this.rb.AddForceAtPosition(-Vector3.up * 18f, this.backWheel.transform.position);
        }
        if (!this.bikeState.hasCrashed && !this.bikeState.hasFinishedLevel)
        {
            this.RotateBike();
        }
        // BoostAndRacer is tried before canBoost is updated, so it can fire only on a step where
        // canBoost is still true from ground contact, which is the first fully airborne step.
        if (this.canBoost && (this.inputManager.swipeRight || this.inputManager.swipeUp || Input.GetKey("1") || Input.GetKey("2") || this.inputManager.shouldBoost || this.inputManager.shouldRacer))
        {
            this.BoostAndRacer();
        }
        if (this.bikeState.fwInAir && this.bikeState.bwInAir && this.canBoost)
        {
            this.canBoost = false;
        }
        else if ((!this.bikeState.fwInAir || !this.bikeState.bwInAir) && !this.canBoost)
        {
            this.canBoost = true;
        }
        // Two ways to pump: with a wheel down and fp and bp both airborne off a manual pad, or
        // fully airborne after pumpReleased; otherwise isPumping is cleared.
        if ((!this.bikeState.fwInAir || !this.bikeState.bwInAir) && this.inputManager.pumpCtrl && !this.bikeState.isOnManualPad && this.bikeState.fpInAir && this.bikeState.bpInAir)
        {
            this.PumpBike();
        }
        else if (this.inputManager.pumpCtrl && this.bikeState.fwInAir && this.bikeState.bwInAir && this.pumpReleased && this.bikeState.fpInAir && this.bikeState.bpInAir)
        {
            this.PumpBike();
        }
        else if (this.bikeState.isPumping)
        {
            this.bikeState.isPumping = false;
        }
        // Any fp or bp contact adds the rail pump forces every step, whether pump is pressed or
        // not.
        if (!this.bikeState.fpInAir || !this.bikeState.bpInAir)
        {
            this.PumpOnRail();
        }
    }

    /// <summary>
    /// resetBike runs now and again after the next physics step, and the pose is set once more
    /// after a further step, so the start pose is written three times over two steps.
    /// </summary>
    private IEnumerator ResetBikeAfterOneFixedUpdate()
    {
        this.bikeState.isActive = false;
        resetBike();
        yield return new WaitForFixedUpdate();
        resetBike();
        yield return new WaitForFixedUpdate();
        this.DoubleResetBikePos();
    }

    private void DoubleResetBikePos()
    {
        transform.position = this.bikeState.startPosition;
        transform.rotation = this.bikeState.startRotation;
        this.riderAndBikeWrapper.transform.localEulerAngles = Vector3.zero;
        this.riderAndBike.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        this.trickController.StopTransfer();
        this.transferWrapper.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        this.transferWrapper.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Stops the crash and start coroutines and their flags, restores the components disabled by
    /// Crash, puts the bike back at its start pose, resets the sibling controllers and camera, and
    /// sets isKinematic so physics stays idle until the next start.
    /// </summary>
    void resetBike()
    {
        this.particleManager.Reset();
        this.crashTimerStarted = false;
        StopCoroutine("CrashTimer");
        StopCoroutine("ApplyStartForce");
        StopCoroutine("ApplyStartDownForce");
        this.shouldApplyStartForce = false;
        this.shouldApplyStartDownForce = false;
        this.canBoost = false;
        // pumpReleased starts true after a reset.
        this.pumpReleased = true;
        this.rotateMultiplier = 0f;
        this.numTimesRacerLoggedThisRun = 0;
        this.trickController.enabled = true;
        this.animController.enabled = true;
        this.bikeState.enabled = true;
        this.bikeState.isActive = false;
        transform.position = this.bikeState.startPosition;
        transform.rotation = this.bikeState.startRotation;
        this.riderAndBikeWrapper.transform.localEulerAngles = Vector3.zero;
        this.riderAndBike.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        this.trickController.StopTransfer();
        this.transferWrapper.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        this.transferWrapper.transform.localPosition = Vector3.zero;
        this.ragdollController.DisableRagdoll();
        if (this.cowBellTrigger != null)
        {
            this.cowBellTrigger.Reset();
        }
        this.bikeState.ResetState();
        this.scoreController.Reset();
        this.trickController.Reset();
        this.audioController.Reset();
        this.rb.isKinematic = true;
        this.bikeState.isSpinning = false;
        this.mainCameraScript.ResetCameraLocation();
        this.animController.Reset();
        CancelInvoke("ApplyStartForce");
        StopCoroutine("StartForce");
    }

    private IEnumerator SetKinematicAfterOneFrame()
    {
        yield return new WaitForFixedUpdate();
        this.rb.isKinematic = true;
    }

    void RotateBike()
    {
        if (!this.bikeState.fwInAir || !this.bikeState.bwInAir || !this.bikeState.fpInAir || !this.bikeState.bpInAir)
        {
            // Any ground contact drops the accumulated rotation, so flip speed never carries over
            // a landing.
            if (this.rotateMultiplier != 0f)
            {
                this.rotateMultiplier = 0f;
            }
        }
        float flipMultiplier = 1f;
        if (megaFlipEnabled)
        {
            flipMultiplier = 2f;
        }
        // Leaning against existing rotation reduces it by 0.5 per second. Otherwise lean beyond
        // 0.4 adds 0.7 per second and lean between 0.3 and 0.4 adds 0.3. With no lean, the value
        // decays by dividing by 1.04 each step; e.g. lean 0.5 for 50 steps of 0.02 gives 0.7.
        if (this.inputManager.leanCtrl < -0.3f && this.bikeState.fwInAir && this.bikeState.bwInAir && this.rotateMultiplier > 0f)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            this.rotateMultiplier -= Time.deltaTime * 0.5f;
        }
        else if (this.inputManager.leanCtrl > 0.3f && this.bikeState.fwInAir && this.bikeState.bwInAir && this.rotateMultiplier < 0f)
        {
            this.rotateMultiplier += Time.deltaTime * 0.5f;
        }
        else if (this.inputManager.leanCtrl < -0.4f && this.bikeState.fwInAir && this.bikeState.bwInAir)
        {
            this.rotateMultiplier -= Time.deltaTime * 0.7f;
        }
        else if (this.inputManager.leanCtrl > 0.4f && this.bikeState.fwInAir && this.bikeState.bwInAir)
        {
            this.rotateMultiplier += Time.deltaTime * 0.7f;
        }
        else if (this.inputManager.leanCtrl < -0.3f && this.bikeState.fwInAir && this.bikeState.bwInAir)
        {
            this.rotateMultiplier -= Time.deltaTime * 0.3f;
        }
        else if (this.inputManager.leanCtrl > 0.3f && this.bikeState.fwInAir && this.bikeState.bwInAir)
        {
            this.rotateMultiplier += Time.deltaTime * 0.3f;
        }
        else
        {
            this.rotateMultiplier /= 1.04f;
        }
        if (this.rotateMultiplier > 1.45f)
        {
            this.rotateMultiplier = 1.45f;
        }
        else if (this.rotateMultiplier < -1.45f)
        {
            this.rotateMultiplier = -1.45f;
        }
        float lean = this.inputManager.leanCtrl;
        if (lean != 0f)
        {
            // Any non-zero lean is pushed 0.02 further from zero, so 0.5 becomes 0.52 and -0.5
            // becomes -0.52.
            lean = ((lean <= 0f) ? (lean - 0.02f) : (lean + 0.02f));
        }
        // Manual balance: with only the front wheel up, lean torque of magnitude 100 is added only
        // while |angularVelocity.z| is under 1.8 and vertical speed is under 10.
        if (this.bikeState.fwInAir && !this.bikeState.bwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir && this.bikeState.isActive && !this.bikeState.isPedalling && this.bikeState.velocity.y < 10f && !this.bikeState.isInFullPipe && this.rb.angularVelocity.z < this.maxManualRotationSpeed && this.rb.angularVelocity.z > -this.maxManualRotationSpeed)
        {
            this.rb.AddTorque(transform.forward * -lean * 100f, ForceMode.Force);
        }
        else if (!this.bikeState.fwInAir && this.bikeState.bwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir && this.bikeState.isActive && !this.bikeState.isPedalling && this.bikeState.velocity.y < 10f && !this.bikeState.isInFullPipe && this.rb.angularVelocity.z < this.maxManualRotationSpeed && this.rb.angularVelocity.z > -this.maxManualRotationSpeed)
        {
            // With only the back wheel up the same torque gets a 0.1 bias on lean.
            this.rb.AddTorque(transform.forward * -(lean + 0.1f) * 100f, ForceMode.Force);
        }
        else if (this.bikeState.fpInAir || this.bikeState.bpInAir || this.bikeState.isFeebling || this.bikeState.isSmithing)
        {
            // With fp or bp down (and not feebling or smithing) lean torque uses 55. When fully
            // airborne, the accumulated rotation is added, e.g. lean 0.52 with rotateMultiplier
            // 1.45 and megaFlip gives -(0.52 + 2.9) * 65 = -222.3.
            if ((!this.bikeState.fpInAir || !this.bikeState.bpInAir) && !this.bikeState.isFeebling && !this.bikeState.isSmithing)
            {
                this.rb.AddTorque(transform.forward * -lean * 55f, ForceMode.Force);
            }
            else if (this.bikeState.fwInAir && this.bikeState.bwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir)
            {
                this.rb.AddTorque(transform.forward * -(lean + this.rotateMultiplier * flipMultiplier) * 65f, ForceMode.Force);
            }
        }
    }

    /// <summary>
    /// Adds a constant rightward push of 3 and a vertical force of 6 in the direction of current
    /// vertical motion, downward when vertical speed is zero.
    /// </summary>
    void PumpOnRail()
    {
        this.rb.AddForce(Vector3.right * 3f);
        if (this.rb.velocity.y > 0f)
        {
            this.rb.AddForce(Vector3.up * 6f);
            return;
        }
        this.rb.AddForce(-Vector3.up * 6f);
    }

    void PumpBike()
    {
        if (this.bikeState.isFakie)
        {
            this.directionMultiplier = -1;
        }
        else
        {
            this.directionMultiplier = 1;
        }
        if (!this.bikeState.isPumping)
        {
            this.bikeState.isPumping = true;
        }
        // Nothing below runs unless fp and bp are both airborne.
        if (this.bikeState.fpInAir && this.bikeState.bpInAir)
        {
            if (this.bikeState.justLeftRollerArea && this.bikeState.fwInAir)
            {
                this.bikeState.justLeftRollerArea = false;
            }
            if (this.bikeState.isInFullPipe && (!this.bikeState.fwInAir || !this.bikeState.bwInAir || !this.bikeState.fpInAir || !this.bikeState.fpInAir))
            {
                this.rb.AddForce(this.rb.transform.right * 13f);
                this.rb.AddForce(Vector3.up * 5f);
            }
            else if (this.bikeState.isInRollerArea && !this.inputManager.pumpDelayTimerActive && (!this.bikeState.fwInAir || !this.bikeState.bwInAir || !this.bikeState.fpInAir || !this.bikeState.bpInAir))
            {
                // Scale by vertical speed: below -5 gives 1, -5 to 0 gives 1.5, 0 to 5 gives 2,
                // and 5 or more keeps 1; e.g. vy 2 gives 2, so the both-wheels case pushes 54 at
                // the back and 50 at the front.
                float downforceScale = 1f;
                if (this.rb.velocity.y < -5f)
                {
                    downforceScale = 1f;
                }
                else if (this.rb.velocity.y < 0f)
                {
                    downforceScale = 1.5f;
                }
                else if (this.rb.velocity.y < 5f)
                {
                    downforceScale = 2f;
                }
                if (this.bikeState.bwInAir && !this.bikeState.fwInAir)
                {
                    // Lean thresholds are multiplied by directionMultiplier so their sign flips
                    // when riding fakie.
                    if (this.inputManager.leanCtrl < -0.05f * this.directionMultiplier)
                    {
                        if (this.rb.velocity.y > -9f)
                        {
                            this.rb.AddForceAtPosition(-Vector3.up * 25f * downforceScale, this.frontWheel.transform.position);
                            this.rb.AddForceAtPosition(-Vector3.up * 25f * downforceScale, this.backWheel.transform.position);
                        }
                    }
                    else if (this.inputManager.leanCtrl >= -0.05f * this.directionMultiplier && this.rb.velocity.y > -10f)
                    {
                        this.rb.AddForceAtPosition(-Vector3.up * 54f * downforceScale, this.frontWheel.transform.position);
                    }
                }
                else if (this.bikeState.fwInAir && !this.bikeState.bwInAir)
                {
                    if (this.inputManager.leanCtrl < 0.05f * this.directionMultiplier)
                    {
                        if (this.rb.velocity.y > -9f)
                        {
                            this.rb.AddForceAtPosition(-Vector3.up * 54f * downforceScale, this.backWheel.transform.position);
                        }
                    }
                    else if (this.inputManager.leanCtrl >= 0.05f * this.directionMultiplier && this.rb.velocity.y > -10f)
                    {
                        this.rb.AddForceAtPosition(-Vector3.up * 25f * downforceScale, this.backWheel.transform.position);
                        this.rb.AddForceAtPosition(-Vector3.up * 25f * downforceScale, this.frontWheel.transform.position);
                    }
                }
                else if (!this.bikeState.fwInAir && !this.bikeState.bwInAir)
                {
                    this.rb.AddForceAtPosition(-Vector3.up * 27f * downforceScale, this.backWheel.transform.position);
                    this.rb.AddForceAtPosition(-Vector3.up * 25f * downforceScale, this.frontWheel.transform.position);
                }
                if (!this.bikeState.fwInAir || !this.bikeState.bwInAir)
                {
                    // Forward thrust follows vertical speed, clamped to -2..16 then scaled by
                    // 0.85; vy 2 gives 9.5 * 0.85 = 8.075, and vy -12 clamps to -2, giving a
                    // backward -1.7.
                    float thrust = Mathf.Clamp(7.5f + this.rb.velocity.y, -2f, 16f);
                    this.rb.AddForce(this.rb.transform.right * thrust * this.powerTweak);
                }
            }
            else if (!this.bikeState.fwInAir && !this.bikeState.bwInAir)
            {
                // Speed along the bike's right axis, used for the uphill push below.
                float forwardSpeed = Vector3.Dot(this.rb.velocity, this.rb.transform.right);
                if (this.rb.velocity.y < 1f)
                {
                    this.rb.AddForceAtPosition(this.backWheel.transform.forward * this.directionMultiplier * 3f * this.powerTweak, this.backWheel.transform.position);
                    this.rb.AddForceAtPosition(this.frontWheel.transform.forward * this.directionMultiplier * 3f * this.powerTweak, this.frontWheel.transform.position);
                    this.rb.AddForceAtPosition(-Vector3.up * 7f, this.backWheel.transform.position);
                    this.rb.AddForceAtPosition(-Vector3.up * 7f, this.frontWheel.transform.position);
                }
                else if (this.rb.velocity.y >= 1f)
                {
                    // Climbing at 1 or more, the push is forwardSpeed / 9 clamped to 0..5;
                    // forwardSpeed 18 gives 2, applied forward at each wheel scaled by 0.85 and
                    // also upward.
                    float push = Mathf.Clamp(forwardSpeed / 9f, 0f, 5f);
                    this.rb.AddForceAtPosition(this.backWheel.transform.forward * this.directionMultiplier * 1f * push * this.powerTweak, this.backWheel.transform.position);
                    this.rb.AddForceAtPosition(this.frontWheel.transform.forward * this.directionMultiplier * 1f * push * this.powerTweak, this.frontWheel.transform.position);
                    this.rb.AddForceAtPosition(Vector3.up * push, this.backWheel.transform.position);
                    this.rb.AddForceAtPosition(Vector3.up * push, this.frontWheel.transform.position);
                }
            }
            else if (!this.bikeState.bwInAir)
            {
                this.rb.AddForceAtPosition(Vector3.right * 7.5f * this.powerTweak, this.rb.transform.position);
                if (this.rb.velocity.y >= 0f)
                {
                    this.rb.AddForceAtPosition(this.backWheel.transform.up * 1.5f, this.rb.transform.position);
                }
                if (!this.bikeState.isOnManualPad)
                {
                    this.rb.AddForceAtPosition(Vector3.right * 1f, this.backWheel.transform.position);
                }
            }
            else if (!this.bikeState.fwInAir)
            {
                this.rb.AddForceAtPosition(Vector3.right * 6.5f * this.powerTweak, this.rb.transform.position);
                if (this.rb.velocity.y >= 0f)
                {
                    this.rb.AddForceAtPosition(this.frontWheel.transform.up * 1.5f, this.rb.transform.position);
                }
                if (!this.bikeState.isOnManualPad)
                {
                    this.rb.AddForceAtPosition(Vector3.right * 1f, this.frontWheel.transform.position);
                }
            }
            else if (this.bikeState.fwInAir && this.bikeState.bwInAir && this.rb.velocity.y > -22f)
            {
                this.rb.AddForce(Vector3.down * 35f);
            }
        }
    }

    void BoostAndRacer()
    {
        // Boost needs all four contact flags airborne, rising motion and no boost yet this
        // airtime; the input check comes before racer, so boost wins when both are pressed.
        if ((this.bikeState.fwInAir && this.bikeState.bwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir) && (this.inputManager.swipeUp || Input.GetKey("1") || this.inputManager.shouldBoost) && this.bikeState.isGoingUp && !this.bikeState.hasBoosted)
        {
            StartCoroutine("ApplyBoostForce");
            return;
        }
        if (this.bikeState.fwInAir && this.bikeState.bwInAir && this.bikeState.fpInAir && this.bikeState.bpInAir && (this.inputManager.swipeRight || Input.GetKey("2") || this.inputManager.shouldRacer) && !this.bikeState.hasBoosted)
        {
            StartCoroutine("ApplyRacerForce");
            return;
        }
    }

    /// <summary>
    /// Pushes left and up for 0.25 s of real time, unaffected by timeScale, and stops early on any
    /// contact, crash or deactivation; with default multipliers that is 7 left and 4 up per fixed
    /// step.
    /// </summary>
    private IEnumerator ApplyBoostForce()
    {
        float startTime = Time.realtimeSinceStartup;
        float xForce = 7f;
        float yForce = 4f;
        this.rotateMultiplier = 0f;
        this.bikeState.hasBoosted = true;
        this.uiController.BoostRacerTweenIn("BOOST!");
        while (Time.realtimeSinceStartup - startTime < 0.25f && (this.bikeState.fwInAir && (this.bikeState.bwInAir && (this.bikeState.bpInAir && (this.bikeState.fpInAir && (this.bikeState.isActive && !this.bikeState.hasCrashed))))))
        {
            this.rb.AddForce(Vector3.left * xForce * boostGlitchMultiplierAcross);
            this.rb.AddForce(Vector3.up * yForce * boostGlitchMultiplierUp);
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator ApplyRacerForce()
    {
        float startTime = Time.realtimeSinceStartup;
        float xForce = 4f;
        float yForce = 3f;
        this.rotateMultiplier = 0f;
        this.bikeState.hasBoosted = true;
        this.uiController.BoostRacerTweenIn("RACER!");
        // Only the first two racer moves of a run are reported to challengeController.
        if (this.numTimesRacerLoggedThisRun < 2)
        {
            this.challengeController.SetHasRacered();
            this.numTimesRacerLoggedThisRun++;
        }
        // Same 0.25 s real-time window as boost, but the forces push right and down.
        while (Time.realtimeSinceStartup - startTime < 0.25f && (this.bikeState.fwInAir && (this.bikeState.bwInAir && (this.bikeState.bpInAir && (this.bikeState.fpInAir && (this.bikeState.isActive && !this.bikeState.hasCrashed))))))
        {
            this.rb.AddForce(Vector3.right * xForce * racerGlitchMultiplierAcross);
            this.rb.AddForce(-Vector3.up * yForce * racerGlitchMultiplierUp);
            yield return new WaitForFixedUpdate();
        }
    }
}
