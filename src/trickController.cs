/*
 * Turns the trick joystick angle, two modifier flags and spin input into bike tricks, spins,
 * manuals and grinds, reports them to ScoreController, and drives legacy Animation clips and
 * DOTween tweens. Start builds and localises the Trick table, which has to exist before Update
 * reads it. Each frame Update maps the stick to a trick in TrickControl, plays that trick's
 * _start, _middle and _end clips through DoTrick and a set of timing coroutines, opens and closes
 * manual and grind scoring from bikeState flags, and steers yaw spins in DoSpins, while
 * FixedUpdate counts finished rotations. Most state is shared through bikeState and inputManager
 * fields, and Reset clears the per-attempt flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;
using DG.Tweening;


public class trickController : MonoBehaviour
{

    /// <summary>
    /// Lean pivot for airborne spins: DoSpins tweens it to (-25·dir, 0, -10·dir) when a spin starts
    /// and back to zero on release, and Reset zeroes its local angles directly.
    /// </summary>
    public Transform spinLeanGO;
    /// <summary>
    /// Offset object tweened to the local origin when a spin starts or a hop revert runs, and to z
    /// 0.4 when a fakie landing is set up; StopTransfer kills its tweens.
    /// </summary>
    public Transform transferGO;


    /// <summary>
    /// These fields are public, but SetupTricks assigns them in Start, so anything set on them in
    /// the Inspector is replaced. Each loopable family is a base trick followed by double, triple,
    /// quad and insane entries, and GetLoopedTrick picks among them by loop count.
    /// </summary>
    public Trick barspin;
    public Trick doublebarspin;
    public Trick triplebarspin;
    public Trick quadbarspin;
    public Trick insanebarspin;
    public Trick tailwhip;
    public Trick doubletailwhip;
    public Trick tripletailwhip;
    public Trick quadtailwhip;
    public Trick insanetailwhip;
    public Trick decade;
    public Trick doubledecade;
    public Trick tripledecade;
    public Trick quaddecade;
    public Trick insanedecade;

    public Trick bikeflip;
    public Trick doublebikeflip;
    public Trick triplebikeflip;
    public Trick quadbikeflip;
    public Trick insanebikeflip;

    public Trick turndown;
    public Trick onefootcan;
    public Trick table;
    public Trick onehandtable;
    public Trick supermanseat;
    public Trick toboggan;
    public Trick cannonball;
    public Trick oldschool;
    public Trick suicide;
    public Trick nofootcan;
    public Trick nothing;
    public Trick threesixty;
    public Trick oppothreesixty;
    public Trick oneeighty;
    public Trick oppooneeighty;


    public Trick backflip;
    public Trick frontflip;

    public Trick manual;
    public Trick nosemanual;

    public Trick icepick;
    public Trick toothpick;
    public Trick pegger;
    public Trick feeble;
    public Trick smith;

    public Trick xup;
    public Trick motowhip;
    public Trick cliffhanger;
    public Trick tiregrab;
    public Trick nacnac;
    public Trick darkside;
    public Trick superwhip;
    public Trick nohand1foot;
    public Trick pendulum;
    public Trick indian;
    public Trick supercannon;
    public Trick doublesuperwhip;
    public Trick triplesuperwhip;
    public Trick quadsuperwhip;
    public Trick insanesuperwhip;

    public Trick specialflip;
    public Trick doublespecialflip;
    public Trick triplespecialflip;
    public Trick quadspecialflip;
    public Trick insanespecialflip;

    public Trick bodyvarial;
    public Trick doublebodyvarial;
    public Trick triplebodyvarial;
    public Trick quadbodyvarial;
    public Trick insanebodyvarial;

    public Trick bikevarial;
    public Trick doublebikevarial;
    public Trick triplebikevarial;
    public Trick quadbikevarial;
    public Trick insanebikevarial;

    public Trick deadhanger;



    /// <summary>
    /// The "playerWrapper" object; its transform is yawed for spins, fakie snaps and hop reverts.
    /// </summary>
    GameObject bike;
    /// <summary>
    /// game object containing all ragdolls and animations
    /// </summary>
    GameObject bikeAnims;

    /// <summary>
    /// Set only when DoTrick starts a new trick. It keeps the base trick of a loop family even
    /// after scoring has moved on to a double or higher variant, so its animation name stays valid
    /// for _middle and _end clips.
    /// </summary>
    Trick currentTrick;
    /// <summary>
    /// Latest selection from TrickControl's angle sectors; it keeps its previous value on any frame
    /// where the angle matches no sector, such as exactly zero.
    /// </summary>
    Trick nextTrick;

    /// <summary>
    /// Passes through the current loopable trick: 1 for the base move, raised once per queued
    /// _middle clip and set back to 1 on release. Values 2, 3, 4 and 5 or more select double,
    /// triple, quad and insane.
    /// </summary>
    int numTrickLoops = 1;

    /// <summary>
    /// True while a holdable trick's _start clip plays (SetFirstHalfDone), and again from the start
    /// of its _end clip until SetNotTricking finishes; TrickControl won't queue the end clip while
    /// it is set.
    /// </summary>
    bool normAnimInProgress;
    /// <summary>
    /// True while a loopable _start clip plays, and from release until SetNotTricking finishes;
    /// while set, DoTrick adds no loops and TrickControl won't release the trick a second time.
    /// </summary>
    bool loopAnimInProgress;
    /// <summary>
    /// True while a loopable trick's _middle clip plays, so a held stick queues only one middle
    /// pass at a time.
    /// </summary>
    bool trickLoopInProgress;
    /// <summary>
    /// Cleared for the first tutorial scene, which stops Update from calling ManualControl.
    /// </summary>
    bool manualsEnabled = true;
    /// <summary>
    /// Cleared when a trick starts and set when the stick is released during it; while false,
    /// DoTrick treats any held direction as a continuation of the current loopable trick.
    /// </summary>
    bool joystickHasBeenZero = true;
    /// <summary>
    /// Start latches for manual and grind scoring: each makes its Start call to ScoreController
    /// happen once until the move ends. nosepickStarted pairs with the toothpick trick.
    /// </summary>
    bool manualStarted;
    bool peggerStarted;
    bool icepickStarted;
    bool nosepickStarted;
    bool feebleStarted;
    bool smithStarted;
    /// <summary>
    /// Cleared when a spin starts and set once DoSpins has snapped the bike to 0 or 180 after it,
    /// so that snap runs once per spin.
    /// </summary>
    bool spinHasBeenReset;
    /// <summary>
    /// True for 0.3 s after a spin starts; while set, releasing inside a landing window does not
    /// stop the spin.
    /// </summary>
    bool rotateJustBeenTapped;
    /// <summary>
    /// Makes Update's crash handling run once per crash; cleared on the first frame without a
    /// crash.
    /// </summary>
    bool crashLogged;


    /// <summary>
    /// When set, DoSpins lets a spin start while a peg is down; a wheel on the ground still blocks
    /// it.
    /// </summary>
    bool glitchModeEnabled;
    /// <summary>
    /// Multiplies the per-frame amount by 1.2, which raises acceleration and the angle turned per
    /// frame together.
    /// </summary>
    bool megaSpinEnabled;
    /// <summary>
    /// Switches spin scoring to 180-degree units and lets a double tap of spin set up a fakie
    /// landing.
    /// </summary>
    bool _180sEnabled;

    private inputManager inputManager;
    private bikeState bikeState;
    private ScoreController scoreController;
    private AudioController audioController;

    /// <summary>
    /// Spin speed limits: ground charging stops at 175 (700 / 4 in integer division) and 350, air
    /// acceleration drops to two thirds above 350 and stops above 700, and pumping stops at 700.
    /// </summary>
    static int maxSpinSpeed = 700;
    /// <summary>
    /// Base air acceleration per frame, scaled by the frame amount in DoSpins.
    /// </summary>
    static float spinAcceleration = 8f;
    /// <summary>
    /// Base acceleration when force touch is on; inputManager.spinForce is added to it.
    /// </summary>
    static float forceTouchspinAcceleration = 5f;

    /// <summary>
    /// Degrees turned in the current spin, summed in DoSpins and drained 360 or 180 at a time by
    /// LogSpins; zeroed when a spin starts or stops.
    /// </summary>
    float anglePlayerhasSpun;
    /// <summary>
    /// True from spin start until the lean on spinLeanGO has been tweened back.
    /// </summary>
    bool playerIsOffAxis;
    /// <summary>
    /// Set by a double tap with 180s enabled. It makes 170–190 the safe landing window instead of
    /// 330–30 and makes the post-spin snap go to 180 and set isFakie.
    /// </summary>
    bool shouldLandFakie;



    /// <summary>
    /// Builds every Trick object used by this class; it has to run before LocaliseTrickNames and
    /// before any Update.
    /// </summary>
    void SetupTricks()
    {
        #region Spins

        // Spins, flips, grinds and manuals use the "NULL" animation name. They are passed only to
        // scoring calls (StartSpin, AddToSpin, logFlip, StartGrind, StartManual) and never to
        // DoTrick, so no clip is looked up for them.
        oppothreesixty = new Trick(TrickID.oppothreesixty, "oppo 360", "NULL", true, false, 0, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);
        threesixty = new Trick(TrickID.threesixty, "360", "NULL", true, false, 0, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);
        oppooneeighty = new Trick(TrickID.oppooneeighty, "oppo 180", "NULL", true, false, 0, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);
        oneeighty = new Trick(TrickID.oneeighty, "180", "NULL", true, false, 0, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);

        backflip = new Trick(TrickID.backflip, "Backflip", "NULL", true, false, 2500, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);
        frontflip = new Trick(TrickID.frontflip, "Frontflip", "NULL", true, false, 4000, 1.7f, 1.7f, 0.0f, TrickType.Air, 1.0f, 0, TrickSoundType.none);

        /////////GRINDS///////
        icepick = new Trick(TrickID.icepick, "Icepick", "NULL", true, false, 3000, 1.7f, 1.7f, 0.0f, TrickType.Grind, 1.0f, 0, TrickSoundType.none);
        toothpick = new Trick(TrickID.toothpick, "Toothpick", "NULL", true, false, 3000, 1.7f, 1.7f, 0.0f, TrickType.Grind, 1.0f, 0, TrickSoundType.none);
        pegger = new Trick(TrickID.pegger, "50-50", "NULL", true, false, 2000, 1.7f, 1.7f, 0.0f, TrickType.Grind, 1.0f, 0, TrickSoundType.none);
        feeble = new Trick(TrickID.feeble, "Feeble", "NULL", true, false, 3500, 1.7f, 1.7f, 0.0f, TrickType.Grind, 1.0f, 0, TrickSoundType.none);
        smith = new Trick(TrickID.smith, "Smith", "NULL", true, false, 4000, 1.7f, 1.7f, 0.0f, TrickType.Grind, 1.0f, 0, TrickSoundType.none);

        /////MANUALS/////
        manual = new Trick(TrickID.manual, "Manual", "NULL", true, false, 1500, 1.7f, 1.7f, 0.0f, TrickType.Manual, 1.0f, 0, TrickSoundType.none);
        nosemanual = new Trick(TrickID.nosemanual, "Nose Manual", "NULL", true, false, 1500, 1.7f, 1.7f, 0.0f, TrickType.Manual, 1.0f, 0, TrickSoundType.none);

        // From here to the loopable section, each trick is reached through one of TrickControl's
        // angle sectors and scored through StartHoldableTrick. The animation name is the prefix
        // for the _start, _middle and _end clips, so "euro" for darkside must match clips named
        // euro_start and so on.
        turndown = new Trick(TrickID.turndown, "Turndown", "turndown", false, false, 2100, 1.3f, 1.5f, 1.0f, TrickType.Air, 0.8f, 1, TrickSoundType.slow);
        motowhip = new Trick(TrickID.motowhip, "Kickout", "kickout", false, false, 2400, 0.9f, 0.8f, 0.2f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        nacnac = new Trick(TrickID.nacnac, "Nac-nac", "nacnac", false, false, 2600, 1.2f, 1.5f, 0.2f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        onefootcan = new Trick(TrickID.onefootcan, "Can-can", "cancan", false, false, 1900, 1.5f, 1.5f, 0.3f, TrickType.Air, 0.7f, 1, TrickSoundType.slow);
        nofootcan = new Trick(TrickID.nofootcan, "No foot can-can", "nofootcan", false, false, 2300, 1.5f, 1.5f, 0.2f, TrickType.Air, 0.8f, 2, TrickSoundType.medium);
        pendulum = new Trick(TrickID.pendulum, "Pendulum", "pendulum", false, false, 2600, 1.3f, 0.7f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.fast);

        table = new Trick(TrickID.table, "Table", "table", false, false, 2000, 1.3f, 1.6f, 0.3f, TrickType.Air, 0.8f, 1, TrickSoundType.slow);
        onehandtable = new Trick(TrickID.onehandtable, "One hand table", "onehandtable", false, false, 2500, 1.3f, 1.4f, 0.4f, TrickType.Air, 0.8f, 2, TrickSoundType.medium);
        darkside = new Trick(TrickID.darkside, "Darkside", "euro", false, false, 2600, 1.1f, 1.1f, 0.4f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        supermanseat = new Trick(TrickID.supermanseat, "Superman", "supermanseat", false, false, 2200, 2.0f, 1.1f, 0.15f, TrickType.Air, 0.8f, 2, TrickSoundType.medium);
        cliffhanger = new Trick(TrickID.cliffhanger, "Cliffhanger", "cliffhanger", false, false, 2400, 1.0f, 0.9f, 0.3f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        deadhanger = new Trick(TrickID.deadhanger, "Deathhanger", "deadhanger", false, false, 2600, 1.3f, 0.9f, 0.5f, TrickType.Air, 0.9f, 3, TrickSoundType.fast);

        toboggan = new Trick(TrickID.toboggan, "Toboggan", "toboggan", false, false, 1800, 1.6f, 1.5f, 0.1f, TrickType.Air, 0.8f, 2, TrickSoundType.fast);
        xup = new Trick(TrickID.xup, "X-up", "xup", false, false, 2300, 1.3f, 0.85f, 0.2f, TrickType.Air, 0.8f, 2, TrickSoundType.fast);
        cannonball = new Trick(TrickID.cannonball, "Cannonball", "cannonball", false, false, 2600, 1.6f, 1.3f, 0.35f, TrickType.Air, 0.8f, 3, TrickSoundType.medium);

        oldschool = new Trick(TrickID.oldschool, "Old School", "oldschool", false, false, 1900, 1.6f, 1.6f, 0.2f, TrickType.Air, 0.8f, 1, TrickSoundType.slow);
        suicide = new Trick(TrickID.suicide, "Suicide", "suicide", false, false, 2400, 1.9f, 1.9f, 0.2f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);


        ////Loopable Tricks////

        //Barspin
        barspin = new Trick(TrickID.barspin, "Barspin", "barspin", true, true, 2000, 1.1f, 1.1f, 1.1f, TrickType.Air, 0.3f, 1, TrickSoundType.fast);
        doublebarspin = new Trick(TrickID.doublebarspin, "Double Barspin", "null", true, true, 1500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.3f, 1, TrickSoundType.fast);
        triplebarspin = new Trick(TrickID.triplebarspin, "Triple Barspin", "null", true, true, 1000, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.3f, 1, TrickSoundType.fast);
        quadbarspin = new Trick(TrickID.quadbarspin, "Quad Barspin", "null", true, true, 700, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.3f, 1, TrickSoundType.fast);
        insanebarspin = new Trick(TrickID.insanebarspin, "Insane Barspin", "null", true, true, 500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.3f, 1, TrickSoundType.fast);


        //tailwhip 
        tailwhip = new Trick(TrickID.tailwhip, "Tailwhip", "tailwhip", true, true, 2100, 0.9f, 0.7f, 0.7f, TrickType.Air, 0.75f, 1, TrickSoundType.fast);
        doubletailwhip = new Trick(TrickID.doubletailwhip, "Double Tailwhip", "null", true, true, 1600, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.75f, 1, TrickSoundType.fast);
        tripletailwhip = new Trick(TrickID.tripletailwhip, "Triple Tailwhip", "null", true, true, 1100, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.75f, 1, TrickSoundType.fast);
        quadtailwhip = new Trick(TrickID.quadtailwhip, "Quad Tailwhip", "null", true, true, 800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.75f, 1, TrickSoundType.fast);
        insanetailwhip = new Trick(TrickID.insanetailwhip, "Insane Tailwhip", "null", true, true, 600, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.75f, 1, TrickSoundType.fast);

        //Decade
        decade = new Trick(TrickID.decade, "Decade", "decade", true, true, 2400, 0.9f, 0.9f, 0.8f, TrickType.Air, 0.85f, 2, TrickSoundType.medium);
        doubledecade = new Trick(TrickID.doubledecade, "Double Decade", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.85f, 2, TrickSoundType.medium);
        tripledecade = new Trick(TrickID.tripledecade, "Triple Decade", "null", true, true, 1500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.85f, 2, TrickSoundType.medium);
        quaddecade = new Trick(TrickID.quaddecade, "Quad Decade", "null", true, true, 1400, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.85f, 2, TrickSoundType.medium);
        insanedecade = new Trick(TrickID.insanedecade, "Insane Decade", "null", true, true, 1000, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.85f, 2, TrickSoundType.medium);

        //Bikeflip
        bikeflip = new Trick(TrickID.bikeflip, "Bikeflip", "bikeflip", true, true, 2600, 0.8f, 0.8f, 0.7f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        doublebikeflip = new Trick(TrickID.doublebikeflip, "Double Bikeflip", "null", true, true, 2200, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        triplebikeflip = new Trick(TrickID.triplebikeflip, "Triple Bikeflip", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        quadbikeflip = new Trick(TrickID.quadbikeflip, "Quad Bikeflip", "null", true, true, 1600, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);
        insanebikeflip = new Trick(TrickID.insanebikeflip, "Insane Bikeflip", "null", true, true, 1400, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 2, TrickSoundType.slow);

        //Superwhip
        superwhip = new Trick(TrickID.superwhip, "Superwhip", "superwhip", true, true, 2800, 0.85f, 0.75f, 0.85f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        doublesuperwhip = new Trick(TrickID.doublesuperwhip, "Double Superwhip", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        triplesuperwhip = new Trick(TrickID.triplesuperwhip, "Triple Superwhip", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        quadsuperwhip = new Trick(TrickID.quadsuperwhip, "Quad Superwhip", "null", true, true, 800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        insanesuperwhip = new Trick(TrickID.insanesuperwhip, "Insane Superwhip", "null", true, true, 600, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        //Specialflip
        specialflip = new Trick(TrickID.specialflip, "Specialflip", "specialflip", true, true, 2800, 1.0f, 0.90f, 0.8f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        doublespecialflip = new Trick(TrickID.doublespecialflip, "Double Specialflip", "null", true, true, 2300, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        triplespecialflip = new Trick(TrickID.triplespecialflip, "Triple Specialflip", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        quadspecialflip = new Trick(TrickID.quadspecialflip, "Quad Specialflip", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        insanespecialflip = new Trick(TrickID.insanespecialflip, "Insane Specialflip", "null", true, true, 1500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        //Body Varial
        bodyvarial = new Trick(TrickID.bodyvarial, "Body Varial", "bodyvarial", true, true, 2800, 1.4f, 0.75f, 1.2f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        doublebodyvarial = new Trick(TrickID.doublebodyvarial, "Double Body Varial", "null", true, true, 2300, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        triplebodyvarial = new Trick(TrickID.triplebodyvarial, "Triple Body Varial", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        quadbodyvarial = new Trick(TrickID.quadbodyvarial, "Quad Body Varial", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        insanebodyvarial = new Trick(TrickID.insanebodyvarial, "Insane Body Varial", "null", true, true, 1500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        //Bike Varial
        bikevarial = new Trick(TrickID.bikevarial, "Bike Varial", "bikevarial", true, true, 2800, 1.2f, 0.75f, 1.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        doublebikevarial = new Trick(TrickID.doublebikevarial, "Double Bike Varial", "null", true, true, 2300, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        triplebikevarial = new Trick(TrickID.triplebikevarial, "Triple Bike Varial", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        quadbikevarial = new Trick(TrickID.quadbikevarial, "Quad Bike Varial", "null", true, true, 1800, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);
        insanebikevarial = new Trick(TrickID.insanebikevarial, "Insane Bike Varial", "null", true, true, 1500, 0.0f, 0.0f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);


        // These five are built and localised, but they are not among the tricks that
        // TrickControl's sectors select.
        nothing = new Trick(TrickID.nothing, "Nothing", "nothing", false, false, 2000, 1.2f, 1.1f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.medium);
        indian = new Trick(TrickID.indian, "Indian", "indian", false, false, 2400, 1.5f, 1.2f, 0.4f, TrickType.Air, 0.9f, 3, TrickSoundType.medium);
        nohand1foot = new Trick(TrickID.nohand1foot, "No hander 1 footer", "onefootnohand", false, false, 2200, 1.6f, 1.6f, 0.5f, TrickType.Air, 0.8f, 3, TrickSoundType.medium);
        tiregrab = new Trick(TrickID.tiregrab, "Tiregrab", "tiregrab", false, false, 2400, 1.8f, 1.0f, 0.3f, TrickType.Air, 0.8f, 3, TrickSoundType.fast);
        supercannon = new Trick(TrickID.supercannon, "Supercannon", "supercannon", false, false, 2400, 1.1f, 1.1f, 0.0f, TrickType.Air, 0.8f, 3, TrickSoundType.slow);

        #endregion
    }

    /// <summary>
    /// Overwrites each trick's trickName with the I2 Localization term under "Trick Names/",
    /// replacing the English name given to the constructor. It writes into the objects SetupTricks
    /// created, so it has to run after it.
    /// </summary>
    void LocaliseTrickNames()
    {
        oppothreesixty.trickName = ScriptLocalization.Get("Trick Names/oppo_360");
        threesixty.trickName = ScriptLocalization.Get("Trick Names/360");
        oppooneeighty.trickName = ScriptLocalization.Get("Trick Names/oppo_180");
        oneeighty.trickName = ScriptLocalization.Get("Trick Names/180");

        backflip.trickName = ScriptLocalization.Get("Trick Names/backflip");
        frontflip.trickName = ScriptLocalization.Get("Trick Names/frontflip");

        icepick.trickName = ScriptLocalization.Get("Trick Names/icepick");
        toothpick.trickName = ScriptLocalization.Get("Trick Names/toothpick");
        pegger.trickName = ScriptLocalization.Get("Trick Names/pegger");
        feeble.trickName = ScriptLocalization.Get("Trick Names/feeble");
        smith.trickName = ScriptLocalization.Get("Trick Names/smith");

        manual.trickName = ScriptLocalization.Get("Trick Names/manual");
        nosemanual.trickName = ScriptLocalization.Get("Trick Names/nosemanual");

        turndown.trickName = ScriptLocalization.Get("Trick Names/turndown");
        motowhip.trickName = ScriptLocalization.Get("Trick Names/motowhip");

        onefootcan.trickName = ScriptLocalization.Get("Trick Names/onefootcan");
        nofootcan.trickName = ScriptLocalization.Get("Trick Names/nofootcan");

        table.trickName = ScriptLocalization.Get("Trick Names/table");
        onehandtable.trickName = ScriptLocalization.Get("Trick Names/onehandtable");
        nothing.trickName = ScriptLocalization.Get("Trick Names/nothing");

        supermanseat.trickName = ScriptLocalization.Get("Trick Names/supermanseat");
        toboggan.trickName = ScriptLocalization.Get("Trick Names/toboggan");
        cliffhanger.trickName = ScriptLocalization.Get("Trick Names/cliffhanger");

        oldschool.trickName = ScriptLocalization.Get("Trick Names/oldschool");
        suicide.trickName = ScriptLocalization.Get("Trick Names/suicide");
        xup.trickName = ScriptLocalization.Get("Trick Names/xup");

        //Barspins
        barspin.trickName = ScriptLocalization.Get("Trick Names/barspin");
        doublebarspin.trickName = ScriptLocalization.Get("Trick Names/doublebarspin");
        triplebarspin.trickName = ScriptLocalization.Get("Trick Names/triplebarspin");
        quadbarspin.trickName = ScriptLocalization.Get("Trick Names/quadbarspin");
        insanebarspin.trickName = ScriptLocalization.Get("Trick Names/insanebarspin");

        //Tailwhips
        tailwhip.trickName = ScriptLocalization.Get("Trick Names/tailwhip");
        doubletailwhip.trickName = ScriptLocalization.Get("Trick Names/doubletailwhip");
        tripletailwhip.trickName = ScriptLocalization.Get("Trick Names/tripletailwhip");
        quadtailwhip.trickName = ScriptLocalization.Get("Trick Names/quadtailwhip");
        insanetailwhip.trickName = ScriptLocalization.Get("Trick Names/insanetailwhip");

        //Decades
        decade.trickName = ScriptLocalization.Get("Trick Names/decade");
        doubledecade.trickName = ScriptLocalization.Get("Trick Names/doubledecade");
        tripledecade.trickName = ScriptLocalization.Get("Trick Names/tripledecade");
        quaddecade.trickName = ScriptLocalization.Get("Trick Names/quaddecade");
        insanedecade.trickName = ScriptLocalization.Get("Trick Names/insanedecade");

        //Bikeflips
        bikeflip.trickName = ScriptLocalization.Get("Trick Names/bikeflip");
        doublebikeflip.trickName = ScriptLocalization.Get("Trick Names/doublebikeflip");
        triplebikeflip.trickName = ScriptLocalization.Get("Trick Names/triplebikeflip");
        quadbikeflip.trickName = ScriptLocalization.Get("Trick Names/quadbikeflip");
        insanebikeflip.trickName = ScriptLocalization.Get("Trick Names/insanebikeflip");
        tiregrab.trickName = ScriptLocalization.Get("Trick Names/tiregrab");

        nacnac.trickName = ScriptLocalization.Get("Trick Names/nacnac");

        cannonball.trickName = ScriptLocalization.Get("Trick Names/cannonball");

        darkside.trickName = ScriptLocalization.Get("Trick Names/darkside");

        //Superwhips
        superwhip.trickName = ScriptLocalization.Get("Trick Names/superwhip");
        doublesuperwhip.trickName = ScriptLocalization.Get("Trick Names/doublesuperwhip");
        triplesuperwhip.trickName = ScriptLocalization.Get("Trick Names/triplesuperwhip");
        quadsuperwhip.trickName = ScriptLocalization.Get("Trick Names/quadsuperwhip");
        insanesuperwhip.trickName = ScriptLocalization.Get("Trick Names/insanesuperwhip");

        nohand1foot.trickName = ScriptLocalization.Get("Trick Names/nohandonefoot");
        supercannon.trickName = ScriptLocalization.Get("Trick Names/supercannon");

        //Specialflips
        specialflip.trickName = ScriptLocalization.Get("Trick Names/specialflip");
        doublespecialflip.trickName = ScriptLocalization.Get("Trick Names/doublespecialflip");
        triplespecialflip.trickName = ScriptLocalization.Get("Trick Names/triplespecialflip");
        quadspecialflip.trickName = ScriptLocalization.Get("Trick Names/quadspecialflip");
        insanespecialflip.trickName = ScriptLocalization.Get("Trick Names/insanespecialflip");

        //Body Varials
        bodyvarial.trickName = ScriptLocalization.Get("Trick Names/bodyvarial");
        doublebodyvarial.trickName = ScriptLocalization.Get("Trick Names/doublebodyvarial");
        triplebodyvarial.trickName = ScriptLocalization.Get("Trick Names/triplebodyvarial");
        quadbodyvarial.trickName = ScriptLocalization.Get("Trick Names/quadbodyvarial");
        insanebodyvarial.trickName = ScriptLocalization.Get("Trick Names/insanebodyvarial");

        //Bike Varials
        bikevarial.trickName = ScriptLocalization.Get("Trick Names/bikevarial");
        doublebikevarial.trickName = ScriptLocalization.Get("Trick Names/doublebikevarial");
        triplebikevarial.trickName = ScriptLocalization.Get("Trick Names/triplebikevarial");
        quadbikevarial.trickName = ScriptLocalization.Get("Trick Names/quadbikevarial");
        insanebikevarial.trickName = ScriptLocalization.Get("Trick Names/insanebikevarial");

        pendulum.trickName = ScriptLocalization.Get("Trick Names/pendulum");
        indian.trickName = ScriptLocalization.Get("Trick Names/indian");
        deadhanger.trickName = ScriptLocalization.Get("Trick Names/deadhanger");
    }


    /// <summary>
    /// Checked once, in Start, so manuals stay off for that scene's whole run; nothing in this
    /// class turns them back on.
    /// </summary>
    void DisableManualsForFirstTutorial()
    {
        if (SceneManager.GetActiveScene().name == "1_1")
        {
            manualsEnabled = false;
        }
    }


    /// <summary>
    /// Finds the bike and animation objects by name and takes the input, state, score and audio
    /// components from this same GameObject. PlayerPrefs.GetInt returns 0 for a missing key, so
    /// each unlock stays off unless it was saved as 1.
    /// </summary>
    void Start()
    {
        bike = GameObject.Find("playerWrapper");
        bikeAnims = GameObject.Find("player");
        inputManager = transform.GetComponent<inputManager>();
        bikeState = transform.GetComponent<bikeState>();
        scoreController = transform.GetComponent<ScoreController>();
        audioController = transform.GetComponent<AudioController>();

        SetupTricks();
        LocaliseTrickNames();
        DisableManualsForFirstTutorial();

        if (PlayerPrefs.GetInt("glitchModeEnabled") == 1)
        {
            glitchModeEnabled = true;
        }

        if (PlayerPrefs.GetInt("megaSpinEnabled") == 1)
        {
            megaSpinEnabled = true;
        }

        // 180s can also be enabled through GameManager with no saved flag.
        if (PlayerPrefs.GetInt("_180sEnabled") == 1 || GameManager.Instance._180sEnabled)
        {
            _180sEnabled = true;
            Debug.Log("180s unlocked");
        }
    }


    /// <summary>
    /// Restores per-attempt spin, loop and latch state, clears fakie, and puts the lean pivot
    /// upright.
    /// </summary>
    public void Reset()
    {
        joystickHasBeenZero = true;

        spinHasBeenReset = true;
        trickLoopInProgress = false;
        normAnimInProgress = false;

        numTrickLoops = 1;
        manualStarted = false;
        peggerStarted = false;
        icepickStarted = false;
        nosepickStarted = false;
        feebleStarted = false;
        smithStarted = false;
        rotateJustBeenTapped = false;
        crashLogged = false;
        anglePlayerhasSpun = 0;
        shouldLandFakie = false;
        bikeState.isFakie = false;

        // RotateJustTappedTimer was started by name, which a name-based StopCoroutine needs.
        // SetFirstHalfDone was started by handle, so it is stopped through the stored Coroutine.
        StopCoroutine("RotateJustTappedTimer");
        if (firstHalfDoneRoutine != null)
        {
            StopCoroutine(firstHalfDoneRoutine);
        }

        // Kills tweens on the bike GameObject, the lean pivot and the bike transform before
        // zeroing the lean, so no running tween writes the angles again afterwards.
        DOTween.Kill(bike);
        spinLeanGO.DOKill();
        bike.transform.DOKill();

        spinLeanGO.transform.localEulerAngles = Vector3.zero;
    }


    /// <summary>
    /// Runs each part with its own gate: trick input only while canTrick is set and the level is
    /// neither crashed nor finished, manuals only when enabled, and grinds, hop reverts and spins
    /// whenever there is no crash.
    /// </summary>
    void Update()
    {
        // Keeps DoSpins from running on the frame a hop revert begins.
        bool hopReverted = false;

        if (bikeState.canTrick && !bikeState.hasCrashed && !bikeState.hasFinishedLevel)
        {
            TrickControl();
        }

        if (!bikeState.hasCrashed && manualsEnabled)
        {
            ManualControl();
        }


        if (!bikeState.hasCrashed)
        {
            GrindControl();
        }


        if (!bikeState.hasCrashed)
        {
            // Any one of the four contact points (either wheel or either peg) counts as touching
            // down; being fakie and double-tapping spin then triggers the revert.
            if (!bikeState.fpInAir || !bikeState.bpInAir || !bikeState.fwInAir || !bikeState.bwInAir)
            {
                if (inputManager.spinDoubleTapped && bikeState.isFakie)
                {
                    HopRevert();
                    hopReverted = true;
                }
            }
        }



        if (!hopReverted && !bikeState.hasCrashed && bikeState.isActive)
        {
            DoSpins();
        }



        // Crash edge detection: on the first crashed frame, every DOTween tween is killed and
        // ScoreController is told the line crashed. crashLogged blocks repeats until a frame
        // without a crash.
        if (!bikeState.hasCrashed)
        {
            if (crashLogged)
            {
                crashLogged = false;
            }
        }
        else
        {
            if (!crashLogged)
            {
                DOTween.KillAll();
                scoreController.CrashCurrentLine();
                crashLogged = true;
            }
        }

    }


    /// <summary>
    /// Rotation counting runs on the physics step while the angle itself is added in Update; each
    /// step takes off at most one unit.
    /// </summary>
    void FixedUpdate()
    {
        if (!bikeState.hasCrashed)
        {
            LogSpins();
        }
    }



    #region Trick Coroutines

    /// <summary>
    /// Ends holdable scoring at once. It then waits 70% of the end clip's duration, plus 10%, 10%
    /// and 5% more, and each extra wait happens only if the stick is still centred when it is
    /// checked. Example: with a 1 s end clip and the stick left centred, isTricking clears at 0.95
    /// s; pushing the stick at 0.7 s clears it at 0.7 s, so the next trick can start sooner.
    /// </summary>
    IEnumerator SetNotTricking(float time)
    {
        scoreController.EndHoldableTrick();
        yield return new WaitForSeconds(time * 0.7f);
        if (inputManager.trickCtrl == 0)
        {
            yield return new WaitForSeconds(time * 0.1f);
        }
        if (inputManager.trickCtrl == 0)
        {
            yield return new WaitForSeconds(time * 0.1f);
        }
        if (inputManager.trickCtrl == 0)
        {
            yield return new WaitForSeconds(time * 0.05f);
        }
        bikeState.shouldCrashTrick = false;

        bikeState.isTricking = false;
        normAnimInProgress = false;
        loopAnimInProgress = false;
    }

    /// <summary>
    /// Holds shouldCrashTrick for the end clip's duration times currentTrick's
    /// shouldCrashTimeMultiplier, read when the coroutine starts. Example: a 0.8 s end clip with a
    /// multiplier of 0.8 clears it after 0.64 s, unless SetNotTricking clears it first.
    /// </summary>
    IEnumerator SetShouldNotCrashTrick(float time)
    {
        yield return new WaitForSeconds(time * currentTrick.shouldCrashTimeMultiplier);
        bikeState.shouldCrashTrick = false;
    }

    /// <summary>
    /// Handle to the latest SetFirstHalfDone, so Reset can stop it; the name-based StopCoroutine
    /// calls don't reach a coroutine started this way.
    /// </summary>
    Coroutine firstHalfDoneRoutine;

    /// <summary>
    /// Waits 99% of the holdable trick's _start clip and then queues its _middle pose, but only if
    /// the rider is active, not crashed and the flag is still set. Clearing normAnimInProgress
    /// afterwards is what lets TrickControl play the end clip when the stick is released. The photo
    /// flag is set at once if the stick is already centred; otherwise
    /// SetCanBePhotographedAfterDelay sets it.
    /// </summary>
    IEnumerator SetFirstHalfDone(float time, Trick t)
    {
        normAnimInProgress = true;
        yield return new WaitForSeconds(time * 0.99f);
        if (!bikeState.hasCrashed && bikeState.isActive && normAnimInProgress)
        {
            AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(t.animName + "_middle", 0.1f, QueueMode.CompleteOthers);
            anim.speed = t.middleAnimSpeed;
        }
        normAnimInProgress = false;
        if (inputManager.trickCtrl == 0)
        {
            bikeState.canBePhotographed = true;
        }
        StartCoroutine("SetCanBePhotographedAfterDelay");
    }

    /// <summary>
    /// Waits while the stick is held, for at most 0.3 s of real time. Time.timeSinceLevelLoad is
    /// scaled, so the limit is divided by timeScale: at timeScale 0.5 it becomes 0.6 scaled
    /// seconds.
    /// </summary>
    IEnumerator SetCanBePhotographedAfterDelay()
    {
        float time = Time.timeSinceLevelLoad;
        while (Time.timeSinceLevelLoad - time < 0.3f / Time.timeScale && inputManager.trickCtrl != 0)
        {
            yield return null;
        }
        bikeState.canBePhotographed = true;
    }

    /// <summary>
    /// Blocks DoTrick from adding a middle loop until the _start clip has almost finished.
    /// </summary>
    IEnumerator SetBeginningLoopDone(float time)
    {
        loopAnimInProgress = true;
        yield return new WaitForSeconds(time * 0.99f);
        loopAnimInProgress = false;
    }

    /// <summary>
    /// Covers one _middle pass; when it ends, the next held frame may queue another loop, and the
    /// trick can be photographed.
    /// </summary>
    IEnumerator SetMiddleLoopDone(float time)
    {
        trickLoopInProgress = true;
        yield return new WaitForSeconds(time * 0.99f);
        trickLoopInProgress = false;
        bikeState.canBePhotographed = true;
    }

    /// <summary>
    /// Sets the photo point at a fraction of the _start clip's real duration (length / animSpeed).
    /// Example: a clip lasting 1.0 s at its speed gives barspin 0.8 s, decade 0.4 s, and any family
    /// without its own branch 0.7 s.
    /// </summary>
    IEnumerator SetLoopableTrickPhotographPoint(Trick t)
    {
        float time = 0f;
        if (t.id == TrickID.barspin)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.8f;
        }
        else if (t.id == TrickID.tailwhip)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.6f;
        }
        else if (t.id == TrickID.decade)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.4f;
        }
        else if (t.id == TrickID.bikeflip)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.6f;
        }
        else if (t.id == TrickID.superwhip)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.82f;
        }
        else if (t.id == TrickID.specialflip)
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.7f;
        }
        else
        {
            time = bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed * 0.7f;
        }
        yield return new WaitForSeconds(time);
        bikeState.canBePhotographed = true;
    }

    #endregion


    /// <summary>
    /// Works in two parts. If no trick is running, it starts t: it stops leftover end timers, plays
    /// the whoosh, sets isTricking and shouldCrashTrick, closes a running manual or grind, and
    /// queues the _start clip, scored as a single loopable trick or as a holdable one. Then, while
    /// the stick has stayed out or t matches currentTrick, a loopable trick with no clip phase
    /// running gains one loop.
    /// </summary>
    public void DoTrick(Trick t)
    {
        if (!bikeState.isTricking)
        {
            // Both coroutines were started by name, so name-based StopCoroutine reaches them; this
            // keeps a leftover SetShouldNotCrashTrick from clearing the new trick's
            // shouldCrashTrick early.
            StopCoroutine("SetShouldNotCrashTrick");
            StopCoroutine("SetNotTricking");
            audioController.PlayTrickWhoosh(t.soundType);
            joystickHasBeenZero = false;
            currentTrick = t;
            bikeState.isTricking = true;
            bikeState.shouldCrashTrick = true;

            // Called after isTricking is set, so ManualControl clears the manual flags and
            // GrindControl ends grind scoring on this same frame.
            if (bikeState.isManualling || bikeState.isNoseManualling)
            {
                ManualControl();
            }

            if (bikeState.isIcepicking || bikeState.isNosepicking || bikeState.isPegging || bikeState.isFeebling || bikeState.isSmithing)
            {
                GrindControl();
            }


            if (t.isLoopable)
            {
                scoreController.SingleTrick(t);
                AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(t.animName + "_start", 0.1f, QueueMode.CompleteOthers);
                anim.speed = t.animSpeed;

                // Clip length divided by playback speed gives the clip's duration in seconds.
                StartCoroutine(SetBeginningLoopDone(bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed));
                StartCoroutine(SetLoopableTrickPhotographPoint(t));


            }
            else if (!t.isLoopable)
            {
                scoreController.StartHoldableTrick(t);
                AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(t.animName + "_start", 0.1f, QueueMode.CompleteOthers);
                anim.speed = t.animSpeed;
                firstHalfDoneRoutine = StartCoroutine(SetFirstHalfDone(bikeAnims.GetComponent<Animation>()[t.animName + "_start"].length / t.animSpeed, t));
            }
        }

        if (!joystickHasBeenZero || t.id == currentTrick.id)
        {
            // Example: while the barspin sector is held, the first pass here after the start clip
            // raises numTrickLoops to 2 and scores a double barspin; when that middle clip ends,
            // the next pass raises it to 3, a triple.
            if (currentTrick.isLoopable & !trickLoopInProgress && !loopAnimInProgress)
            {
                numTrickLoops++;
                scoreController.ReplaceLoopableTrick(GetLoopedTrick(currentTrick));

                // A near-zero crossfade starts each middle pass almost at once after the clip it
                // follows.
                AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(currentTrick.animName + "_middle", 0.00001f, QueueMode.CompleteOthers);
                anim.speed = currentTrick.middleAnimSpeed;
                StartCoroutine(SetMiddleLoopDone(bikeAnims.GetComponent<Animation>()[currentTrick.animName + "_middle"].length / currentTrick.middleAnimSpeed));
            }
        }
    }




    /// <summary>
    /// Maps a loopable base trick and the current numTrickLoops to its numbered variant. Counts
    /// above 5 stay at insane. For a count of 1, or a trick outside the eight families listed, it
    /// returns the blank Trick built at the top. DoTrick raises the count before calling, so from
    /// there the lowest count passed is 2.
    /// </summary>
    Trick GetLoopedTrick(Trick t)
    {
        Trick ret = new Trick();

        if (numTrickLoops == 2)
        {
            if (t.id == TrickID.barspin)
            {
                ret = doublebarspin;
            }

            if (t.id == TrickID.tailwhip)
            {
                ret = doubletailwhip;
            }

            if (t.id == TrickID.decade)
            {
                ret = doubledecade;
            }

            if (t.id == TrickID.bikeflip)
            {
                ret = doublebikeflip;
            }

            if (t.id == TrickID.superwhip)
            {
                ret = doublesuperwhip;
            }

            if (t.id == TrickID.specialflip)
            {
                ret = doublespecialflip;
            }

            if (t.id == TrickID.bodyvarial)
            {
                ret = doublebodyvarial;
            }

            if (t.id == TrickID.bikevarial)
            {
                ret = doublebikevarial;
            }
        }
        else if (numTrickLoops == 3)
        {
            if (t.id == TrickID.barspin)
            {
                ret = triplebarspin;
            }

            if (t.id == TrickID.tailwhip)
            {
                ret = tripletailwhip;
            }

            if (t.id == TrickID.decade)
            {
                ret = tripledecade;
            }

            if (t.id == TrickID.bikeflip)
            {
                ret = triplebikeflip;
            }

            if (t.id == TrickID.superwhip)
            {
                ret = triplesuperwhip;
            }

            if (t.id == TrickID.specialflip)
            {
                ret = triplespecialflip;
            }

            if (t.id == TrickID.bodyvarial)
            {
                ret = triplebodyvarial;
            }

            if (t.id == TrickID.bikevarial)
            {
                ret = triplebikevarial;
            }
        }
        else if (numTrickLoops == 4)
        {
            if (t.id == TrickID.barspin)
            {
                ret = quadbarspin;
            }

            if (t.id == TrickID.tailwhip)
            {
                ret = quadtailwhip;
            }

            if (t.id == TrickID.decade)
            {
                ret = quaddecade;
            }

            if (t.id == TrickID.bikeflip)
            {
                ret = quadbikeflip;
            }

            if (t.id == TrickID.superwhip)
            {
                ret = quadsuperwhip;
            }

            if (t.id == TrickID.specialflip)
            {
                ret = quadspecialflip;
            }

            if (t.id == TrickID.bodyvarial)
            {
                ret = quadbodyvarial;
            }

            if (t.id == TrickID.bikevarial)
            {
                ret = quadbikevarial;
            }
        }
        else if (numTrickLoops >= 5)
        {
            if (t.id == TrickID.barspin)
            {
                ret = insanebarspin;
            }

            if (t.id == TrickID.tailwhip)
            {
                ret = insanetailwhip;
            }

            if (t.id == TrickID.decade)
            {
                ret = insanedecade;
            }

            if (t.id == TrickID.bikeflip)
            {
                ret = insanebikeflip;
            }

            if (t.id == TrickID.superwhip)
            {
                ret = insanesuperwhip;
            }

            if (t.id == TrickID.specialflip)
            {
                ret = insanespecialflip;
            }

            if (t.id == TrickID.bodyvarial)
            {
                ret = insanebodyvarial;
            }

            if (t.id == TrickID.bikevarial)
            {
                ret = insanebikevarial;
            }
        }

        return ret;
    }

    /// <summary>
    /// Passes the prebuilt backflip Trick to ScoreController.logFlip.
    /// </summary>
    public void LogBackflip()
    {
        scoreController.logFlip(backflip);
    }

    /// <summary>
    /// Passes the prebuilt frontflip Trick to ScoreController.logFlip.
    /// </summary>
    public void LogFrontflip()
    {
        scoreController.logFlip(frontflip);
    }

    /// <summary>
    /// Reads the trick angle (with keyboard overrides), picks nextTrick from eight 45-degree
    /// sectors in one of three sets chosen by the modifiers, hands it to DoTrick, and queues end
    /// clips on release.
    /// </summary>
    void TrickControl()
    {
        // Releasing the stick mid-trick clears both modifiers, so the next trick uses the plain
        // set unless a modifier is set again.
        if (inputManager.joystickReleasedThisFrame && bikeState.isTricking)
        {
            inputManager.trickModifier = false;
            inputManager.trickModifier2 = false;

            joystickHasBeenZero = true;
        }

        // Letting go of the keyboard modifier keys also clears both modifiers.
        if (Input.GetKeyUp("a") || Input.GetKeyUp("n"))
        {
            inputManager.trickModifier = false;
            inputManager.trickModifier2 = false;
        }

        // Keyboard keys override the stick, and later checks win when several are held. Example:
        // holding "a" and "d" together gives 160 with both modifiers cleared, which selects
        // barspin.
        float tempTrickCtrl = inputManager.trickCtrl;

        if (Input.GetKey("m"))
        {
            tempTrickCtrl = 120;
        }
        if (Input.GetKey("b"))
        {
            tempTrickCtrl = -30;
        }
        if (Input.GetKey("v"))
        {
            tempTrickCtrl = 30;
        }

        if (Input.GetKey("a"))
        {
            tempTrickCtrl = 70;
            inputManager.trickModifier = false;
            inputManager.trickModifier2 = true;
        }

        if (Input.GetKey("n"))
        {
            tempTrickCtrl = 30;
            inputManager.trickModifier2 = false;
            inputManager.trickModifier = false;
        }


        if (Input.GetKey("s"))
        {
            tempTrickCtrl = -70;
            inputManager.trickModifier2 = false;
            inputManager.trickModifier = false;
        }

        if (Input.GetKey("d"))
        {
            tempTrickCtrl = 160;
            inputManager.trickModifier2 = false;
            inputManager.trickModifier = false;
        }

        if (Input.GetKey("c"))
        {
            tempTrickCtrl = 160;
            inputManager.trickModifier2 = true;
            inputManager.trickModifier = false;
        }

        // trickModifier takes priority over trickModifier2. Each set has eight sectors: about 45,
        // 90 and 135 degrees on one side, about -45, -90 and -135 on the other, a rear sector
        // beyond ±157.5 and a front sector within ±22.5. Exactly zero matches none, so nextTrick
        // keeps its last value.
        if (inputManager.trickModifier)
        {
            if (tempTrickCtrl > 22.5 && tempTrickCtrl < 67.5)
            {
                nextTrick = suicide;
            }
            else if (tempTrickCtrl >= 67.5 && tempTrickCtrl < 112.5)
            {
                nextTrick = onehandtable;
            }
            else if (tempTrickCtrl >= 112.5 && tempTrickCtrl < 157.5)
            {
                nextTrick = cliffhanger;
            }
            else if (tempTrickCtrl < -112.5 && tempTrickCtrl >= -157.5)
            {
                nextTrick = xup;
            }
            else if (tempTrickCtrl <= -67.5 && tempTrickCtrl > -112.5)
            {
                nextTrick = motowhip;
            }
            else if (tempTrickCtrl <= -22.5 && tempTrickCtrl > -67.5)
            {
                nextTrick = nofootcan;
            }
            else if (tempTrickCtrl >= 157.5f || tempTrickCtrl < -157.5)
            {
                nextTrick = bikeflip;
            }
            else if (tempTrickCtrl >= -22.5 && tempTrickCtrl < 22.5 && tempTrickCtrl != 0)
            {
                nextTrick = decade;
            }
        }
        else if (inputManager.trickModifier2)
        {
            if (tempTrickCtrl > 22.5 && tempTrickCtrl < 67.5)
            {
                nextTrick = bodyvarial;
            }
            else if (tempTrickCtrl >= 67.5 && tempTrickCtrl < 112.5)
            {
                nextTrick = darkside;
            }
            else if (tempTrickCtrl >= 112.5 && tempTrickCtrl < 157.5)
            {
                nextTrick = deadhanger;
            }
            else if (tempTrickCtrl < -112.5 && tempTrickCtrl >= -157.5)
            {
                nextTrick = cannonball;
            }
            else if (tempTrickCtrl <= -67.5 && tempTrickCtrl > -112.5)
            {
                nextTrick = nacnac;
            }
            else if (tempTrickCtrl <= -22.5 && tempTrickCtrl > -67.5)
            {
                nextTrick = pendulum;
            }
            else if (tempTrickCtrl >= 157.5f || tempTrickCtrl < -157.5)
            {
                nextTrick = bikevarial;
            }
            else if (tempTrickCtrl >= -22.5 && tempTrickCtrl < 22.5 && tempTrickCtrl != 0)
            {
                nextTrick = superwhip;
            }
        }
        else
        {
            if (tempTrickCtrl > 22.5 && tempTrickCtrl < 67.5)
            {
                nextTrick = oldschool;
            }
            else if (tempTrickCtrl >= 67.5 && tempTrickCtrl < 112.5)
            {
                nextTrick = table;
            }
            else if (tempTrickCtrl >= 112.5 && tempTrickCtrl < 157.5)
            {
                nextTrick = supermanseat;
            }
            else if (tempTrickCtrl < -112.5 && tempTrickCtrl >= -157.5)
            {
                nextTrick = toboggan;
            }
            else if (tempTrickCtrl <= -67.5 && tempTrickCtrl > -112.5)
            {
                nextTrick = turndown;
            }
            else if (tempTrickCtrl <= -22.5 && tempTrickCtrl > -67.5)
            {
                nextTrick = onefootcan;
            }
            else if (tempTrickCtrl >= 157.5f || tempTrickCtrl < -157.5)
            {
                nextTrick = barspin;
            }
            else if (tempTrickCtrl >= -22.5 && tempTrickCtrl < 22.5 && tempTrickCtrl != 0)
            {
                nextTrick = tailwhip;
            }
        }


        // Any non-zero angle calls DoTrick on every frame; DoTrick does nothing unless no trick is
        // running or a loop can be added.
        if (tempTrickCtrl != 0)
        {
            DoTrick(nextTrick);
        }


        // A loopable trick is released when the stick is centred or moved to another sector, and
        // only once no start or middle clip is running, so the end clip follows a whole pass.
        // Setting loopAnimInProgress makes this run once and blocks further loops until
        // SetNotTricking clears it.
        if (tempTrickCtrl == 0 || currentTrick.id != nextTrick.id)
        {

            //release trick
            if (bikeState.isTricking && currentTrick.isLoopable && !loopAnimInProgress && !trickLoopInProgress)
            {
                numTrickLoops = 1;
                loopAnimInProgress = true;

                AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(currentTrick.animName + "_end", 0.00001f, QueueMode.CompleteOthers);
                anim.speed = currentTrick.endAnimSpeed;

                float animEndLength = bikeAnims.GetComponent<Animation>()[currentTrick.animName + "_end"].length / currentTrick.endAnimSpeed;

                StartCoroutine("SetNotTricking", animEndLength);
                StartCoroutine("SetShouldNotCrashTrick", animEndLength);
            }
        }

        // A holdable trick ends only when the stick is centred, not when it moves to another
        // sector. It also waits until SetFirstHalfDone has cleared normAnimInProgress, and setting
        // that flag again keeps the end clip from being queued twice.
        if (tempTrickCtrl == 0)
        {
            if (bikeState.isTricking && !normAnimInProgress && !loopAnimInProgress && !currentTrick.isLoopable)
            {
                normAnimInProgress = true;

                AnimationState anim = bikeAnims.GetComponent<Animation>().CrossFadeQueued(currentTrick.animName + "_end", 0.1f, QueueMode.CompleteOthers);
                anim.speed = currentTrick.endAnimSpeed;
                float animEndLength = bikeAnims.GetComponent<Animation>()[currentTrick.animName + "_end"].length / currentTrick.endAnimSpeed;

                StartCoroutine("SetNotTricking", animEndLength);
                StartCoroutine("SetShouldNotCrashTrick", animEndLength);
            }
        }
    }


    /// <summary>
    /// Repeats the fakie, contact and double-tap checks before reverting.
    /// </summary>
    void HopRevert()
    {
        if (bikeState.isFakie && !bikeState.hasCrashed)
        {
            if (!bikeState.fwInAir || !bikeState.bwInAir || !bikeState.fpInAir || !bikeState.bpInAir)
            {
                if (inputManager.spinDoubleTapped)
                {
                    DoHopRevert();
                }
            }
        }
    }


    /// <summary>
    /// Turns a fakie bike forward again with a hop. RotateMode.Fast takes the shortest path, so
    /// from about 180 a target of -1 swings one way and a target of 1 the other. The sign of
    /// spinCtrl, or a finished level, chooses the side. The impulse is skipped when the bike is
    /// already rising at 2 or more.
    /// </summary>
    public void DoHopRevert()
    {
        inputManager.spinDoubleTapped = false;
        bikeState.isFakie = false;
        bikeState.isSpinning = false;

        if (inputManager.spinCtrl > 0 || bikeState.hasFinishedLevel)
        {
            bike.transform.DOLocalRotate(new Vector3(0, -1, 0), 0.6f, RotateMode.Fast);
        }
        else
        {
            bike.transform.DOLocalRotate(new Vector3(0, 1, 0), 0.6f, RotateMode.Fast);
        }


        transferGO.DOKill();
        transferGO.DOLocalMove(new Vector3(0, 0, 0), 0.4f, false);

        if (bikeState.velocity.y < 2)
        {
            GetComponent<Rigidbody>().AddForce(0, 7, 0, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Runs the spin state machine each frame: it charges speed on the ground, starts a spin once
    /// airborne, accelerates and rotates the bike, sets shouldCrashSpin by heading, stops the spin
    /// when input is released inside a landing window, then snaps to 0 or 180 and tweens the lean
    /// back.
    /// </summary>
    void DoSpins()
    {
        // Mid-spin, a heading between 120 and 240 marks the moment as photographable.
        if (bikeState.isSpinning && !bikeState.isTricking)
        {
            if (bike.transform.localEulerAngles.y > 120f)
            {
                if (bike.transform.localEulerAngles.y < 240)
                {
                    bikeState.canBePhotographed = true;
                }
            }
        }

        if (inputManager.spinDoubleTapped && _180sEnabled)
        {
            shouldLandFakie = true;
        }

        // About 1 per frame at 60 fps, so speeds and angles below are per-frame values scaled by
        // frame time.
        var amount = 60 * Time.deltaTime;

        if (megaSpinEnabled)
        {
            amount = amount * 1.2f;
        }

        // Direction is latched only before a spin starts, so moving the stick the other way
        // mid-spin does not reverse it.
        if (inputManager.spinCtrl > 0 && !bikeState.isSpinning)
        {
            bikeState.spinDirection = 1;
        }
        else if (inputManager.spinCtrl < 0 && !bikeState.isSpinning)
        {
            bikeState.spinDirection = -1;
        }



        Vector3 theRotation = Vector3.up;

        // Ground charge: with spin input held and the back wheel down, speed grows by 3·amount per
        // frame until 175. Later in the method it grows by 1·amount more, up to 350.
        if (inputManager.spinCtrl != 0 && !bikeState.bwInAir && bikeState.spinSpeed < maxSpinSpeed / 4)
        {
            bikeState.spinSpeed += 3 * amount;
        }
        else if (inputManager.spinCtrl == 0 && !bikeState.isSpinning)
        {
            bikeState.spinSpeed = 0;
        }


        //180 state switch

        if (!bikeState.isSpinning && shouldLandFakie && !spinHasBeenReset && bikeState.isActive)
        {
            bike.transform.DOLocalRotate(new Vector3(0.0f, 180, 0.0f), 0.1f, RotateMode.Fast);

            spinHasBeenReset = true;
            inputManager.spinDoubleTapped = false;
            shouldLandFakie = false;
            bikeState.shouldCrashSpin = false;
            bikeState.isFakie = true;
        }
        else if (!bikeState.isSpinning && !shouldLandFakie && !spinHasBeenReset)
        {
            bike.transform.DOLocalRotate(Vector3.zero, 0.1f, RotateMode.Fast);

            spinHasBeenReset = true;
            bikeState.isFakie = false;
            inputManager.spinDoubleTapped = false;
            shouldLandFakie = false;
            bikeState.shouldCrashSpin = false;
        }



        //spin control
        if (bikeState.isSpinning || inputManager.spinCtrl != 0)
        {
            // shouldCrashSpin is true while the heading is outside the safe window: 170–190 when
            // landing fakie, 330–30 otherwise. Example: aiming for a normal landing, a heading of
            // 45 sets it, and 350 clears it.
            if (bikeState.isSpinning)
            {
                if (bike.transform.localEulerAngles.y < 170 || bike.transform.localEulerAngles.y > 190)
                {
                    if (!bikeState.shouldCrashSpin && shouldLandFakie)
                    {
                        bikeState.shouldCrashSpin = true;
                    }
                }

                if (bike.transform.localEulerAngles.y > 170 & bike.transform.localEulerAngles.y < 190 && bikeState.shouldCrashSpin && shouldLandFakie)
                {
                    bikeState.shouldCrashSpin = false;
                }
                else
                {
                    if (bike.transform.localEulerAngles.y < 330)
                    {
                        if (bike.transform.localEulerAngles.y > 30 && !bikeState.shouldCrashSpin && !shouldLandFakie)
                        {
                            bikeState.shouldCrashSpin = true;
                        }
                    }

                    if (bike.transform.localEulerAngles.y > 330 || bike.transform.localEulerAngles.y < 30)
                    {
                        if (bikeState.shouldCrashSpin && !shouldLandFakie)
                        {
                            bikeState.shouldCrashSpin = false;
                        }
                    }
                }
            }

            bool spinStopped = false;

            //Stop spin when releases between 170 & 190
            if ((int)inputManager.spinCtrl == 0 && bikeState.isSpinning)
            {

                if (bike.transform.localEulerAngles.y > 170)
                {
                    if (bike.transform.localEulerAngles.y < 190 && !rotateJustBeenTapped == true && shouldLandFakie)
                    {
                        bikeState.spinSpeed = 0;
                        bikeState.isSpinning = false;
                        scoreController.EndSpin();
                        anglePlayerhasSpun = 0;
                        spinStopped = true;
                    }
                }
            }

            //Stop spin when releases between 350 & 10
            if ((int)inputManager.spinCtrl == 0 && bikeState.isSpinning)
            {
                if (bike.transform.localEulerAngles.y > 350 || bike.transform.localEulerAngles.y < 10)
                {
                    if (!rotateJustBeenTapped && !shouldLandFakie)
                    {
                        bikeState.spinSpeed = 0;
                        bikeState.isSpinning = false;
                        scoreController.EndSpin();
                        anglePlayerhasSpun = 0;
                        spinStopped = true;
                    }
                }
            }

            // Positive input counts at any size, while negative input must be below -0.5. If not
            // spinning and a wheel (or, outside glitch mode, a peg) is down, it only charges speed
            // to 350 and returns, skipping the rotation and lean code.
            if (!spinStopped && (inputManager.spinCtrl > 0 || inputManager.spinCtrl < -0.5f))
            {
                if ((!bikeState.bwInAir || !bikeState.fwInAir) && !bikeState.isSpinning)
                {
                    if (bikeState.spinSpeed <= maxSpinSpeed / 2)
                    {
                        bikeState.spinSpeed += 1 * amount;
                    }

                    return;
                }
                else if ((!bikeState.bpInAir || !bikeState.fpInAir) && !bikeState.isSpinning && !glitchModeEnabled)
                {

                    if (bikeState.spinSpeed <= maxSpinSpeed / 2)
                    {
                        bikeState.spinSpeed += 1 * amount;
                    }

                    return;
                }


                // Airborne start: a 200 burst on top of the charged speed, the lean tween, a
                // centred transfer offset and the first spin scoring unit.
                if (!bikeState.isSpinning)
                {
                    StartCoroutine("RotateJustTappedTimer");
                    anglePlayerhasSpun = 0;
                    bikeState.hasSpun = true;
                    bikeState.spinSpeed += 200;
                    bikeState.isSpinning = true;

                    spinLeanGO.DOLocalRotate(new Vector3(-25 * bikeState.spinDirection, 0f, -10 * bikeState.spinDirection), 3f, RotateMode.Fast);
                    transferGO.DOKill();
                    transferGO.DOLocalMove(new Vector3(0, 0, 0), 0.3f, false);
                    playerIsOffAxis = true;
                    spinHasBeenReset = false;
                    StartSpinScoring();
                }


                // Two acceleration tiers. Example at amount 1 without force touch: +8 per frame up
                // to 350, then about +5.3 per frame, and nothing once speed passes 700.
                if (bikeState.spinSpeed <= maxSpinSpeed / 2)
                {
                    if (inputManager.touchForceEnabled)
                    {
                        bikeState.spinSpeed += (forceTouchspinAcceleration + inputManager.spinForce) * amount;
                    }
                    else
                    {
                        bikeState.spinSpeed += spinAcceleration * amount;
                    }
                }
                else
                {
                    if (bikeState.spinSpeed <= maxSpinSpeed)
                    {
                        if (inputManager.touchForceEnabled)
                        {
                            bikeState.spinSpeed += (forceTouchspinAcceleration + inputManager.spinForce) / 1.5f * amount;
                        }
                        else
                        {
                            bikeState.spinSpeed += spinAcceleration / 1.5f * amount;
                        }
                    }
                }

                // Degrees this frame are spinSpeed·amount / 78. Example: at speed 390 and amount 1
                // the bike turns 5 degrees per frame, which is 300 degrees per second at 60 fps.
                float updatedSpinAmount = bikeState.spinSpeed / (78 / amount);
                anglePlayerhasSpun += updatedSpinAmount;
                bike.transform.Rotate(theRotation, updatedSpinAmount * bikeState.spinDirection, Space.Self);
            }

            else if (inputManager.pumpCtrl && bikeState.isSpinning && bikeState.spinSpeed < maxSpinSpeed)
            {
                bikeState.spinSpeed += 4;
                float updatedSpinAmount = bikeState.spinSpeed / (78 / amount);
                anglePlayerhasSpun += updatedSpinAmount;
                bike.transform.Rotate(theRotation, updatedSpinAmount * bikeState.spinDirection, Space.Self);
            }

            else if ((int)inputManager.spinCtrl == 0 && bikeState.isSpinning)
            {
                float updatedSpinAmount = bikeState.spinSpeed / (78 / amount);
                anglePlayerhasSpun += updatedSpinAmount;
                bike.transform.Rotate(theRotation, updatedSpinAmount * bikeState.spinDirection, Space.Self);
            }

            if (playerIsOffAxis && inputManager.spinCtrl == 0)
            {
                // && binds tighter than ||: this is either spinning in direction 1 with the
                // heading past 260 or under 5, or spinning in direction -1 with it under 70 or
                // past 355.
                if ((bike.transform.localEulerAngles.y > 260f || bike.transform.localEulerAngles.y < 5f) && bikeState.spinDirection == 1 || (bike.transform.localEulerAngles.y < 70f || bike.transform.localEulerAngles.y > 355f) && bikeState.spinDirection == -1)
                {
                    if (!shouldLandFakie)
                    {
                        // Faster spins straighten quicker. Example: speed 300 gives 0.75, clamped
                        // to 0.5 s; speed 600 gives 0.375 s.
                        float returnTime = Mathf.Clamp(225 / bikeState.spinSpeed, 0.1f, 0.5f);

                        spinLeanGO.DOKill();
                        spinLeanGO.DOLocalRotate(new Vector3(0, 0, 0), returnTime, RotateMode.Fast);
                        playerIsOffAxis = false;
                    }
                }
            }
            // For a fakie landing, the lean resets as soon as input is released and the transfer
            // offset moves to z 0.4.
            if (playerIsOffAxis && inputManager.spinCtrl == 0 && shouldLandFakie)
            {
                float returnTime = Mathf.Clamp(225 / bikeState.spinSpeed, 0.1f, 0.5f);
                spinLeanGO.DOKill();
                spinLeanGO.DOLocalRotate(new Vector3(0, 0, 0), returnTime, RotateMode.Fast);

                transferGO.DOKill();
                transferGO.DOLocalMove(new Vector3(0, 0, 0.4f), 0.3f, false);

                playerIsOffAxis = false;
            }
            else if (!bikeState.isSpinning && !shouldLandFakie && playerIsOffAxis && inputManager.spinCtrl == 0)
            {
                spinLeanGO.DOKill();
                spinLeanGO.DOLocalRotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast);

                playerIsOffAxis = false;
            }
        }
        else if (!bikeState.fwInAir && !bikeState.bwInAir)
        {
            if (bikeState.spinSpeed != 0)
            {
                bikeState.spinSpeed = 0;
            }
        }
    }


    /// <summary>
    /// Stops any running transfer-offset tween where it is.
    /// </summary>
    public void StopTransfer()
    {
        transferGO.DOKill();
    }


    /// <summary>
    /// Started by name so Reset can stop it with the name-based StopCoroutine.
    /// </summary>
    IEnumerator RotateJustTappedTimer()
    {
        rotateJustBeenTapped = true;
        yield return new WaitForSeconds(0.3f);
        rotateJustBeenTapped = false;
    }


    /// <summary>
    /// Opens spin scoring with a 360 or 180 unit, depending on the unlock, in the latched
    /// direction; a direction of 0 opens nothing.
    /// </summary>
    void StartSpinScoring()
    {
        if (!_180sEnabled)
        {
            if (bikeState.spinDirection == 1)
            {
                scoreController.StartSpin(threesixty);
            }
            else if (bikeState.spinDirection == -1)
            {
                scoreController.StartSpin(oppothreesixty);
            }
        }
        else if (_180sEnabled)
        {
            if (bikeState.spinDirection == 1)
            {
                scoreController.StartSpin(oneeighty);
            }
            else if (bikeState.spinDirection == -1)
            {
                scoreController.StartSpin(oppooneeighty);
            }
        }
    }


    /// <summary>
    /// Adds one more unit using the same direction and unlock mapping as StartSpinScoring.
    /// </summary>
    void AddSpinToScoring()
    {
        if (!_180sEnabled)
        {
            if (bikeState.spinDirection == 1)
            {
                scoreController.AddToSpin(threesixty);
            }
            else if (bikeState.spinDirection == -1)
            {
                scoreController.AddToSpin(oppothreesixty);
            }
        }
        else if (_180sEnabled)
        {
            if (bikeState.spinDirection == 1)
            {
                scoreController.AddToSpin(oneeighty);
            }
            else if (bikeState.spinDirection == -1)
            {
                scoreController.AddToSpin(oppooneeighty);
            }
        }
    }


    /// <summary>
    /// Adds a unit only once the angle passes one unit plus 20 degrees, and keeps the remainder.
    /// Example without 180s: at 385 degrees one 360 is added and 25 carries over, so the next unit
    /// needs another 355 degrees.
    /// </summary>
    void LogSpins()
    {
        if (!_180sEnabled)
        {
            if (anglePlayerhasSpun > (360 + 20))
            {
                anglePlayerhasSpun = anglePlayerhasSpun - 360;
                AddSpinToScoring();
            }
        }
        else if (_180sEnabled)
        {
            if (anglePlayerhasSpun > (180 + 20))
            {
                anglePlayerhasSpun = anglePlayerhasSpun - 180;
                AddSpinToScoring();
            }
        }
    }


    /// <summary>
    /// Opens manual scoring once, when a manual or nose manual begins and no trick is running. Once
    /// started, it clears the latch and the bikeState manual and pause flags as soon as the manual
    /// ends or a trick begins. Scoring for the manual is closed through ScoreManual, not here.
    /// </summary>
    void ManualControl()
    {
        if (!manualStarted)
        {
            if (bikeState.isManualling || bikeState.isNoseManualling)
            {
                if (!bikeState.isTricking)
                {
                    manualStarted = true;
                    if (bikeState.isManualling)
                    {
                        scoreController.StartManual(manual);
                    }
                    else if (bikeState.isNoseManualling)
                    {
                        scoreController.StartManual(nosemanual);
                    }
                }
            }
        }
        else
        {
            if ((!bikeState.isManualling && !bikeState.isNoseManualling) || bikeState.isTricking)
            {
                manualStarted = false;
                bikeState.isManualling = false;
                bikeState.isNoseManualling = false;
                bikeState.manualPaused = false;
            }
        }
    }

    /// <summary>
    /// Closes the current manual's scoring in ScoreController.
    /// </summary>
    public void ScoreManual()
    {
        scoreController.EndManual();
    }


    /// <summary>
    /// Five independent latches, one per grind: each calls StartGrind once when its bikeState flag
    /// rises with no trick running, and EndGrind once when the flag drops, a trick starts or the
    /// rider crashes.
    /// </summary>
    void GrindControl()
    {
        if (!icepickStarted && bikeState.isIcepicking && !bikeState.isTricking)
        {
            icepickStarted = true;
            scoreController.StartGrind(icepick);
        }
        else
        {
            if (icepickStarted)
            {
                if (!bikeState.isIcepicking || bikeState.isTricking || bikeState.hasCrashed)
                {
                    icepickStarted = false;
                    scoreController.EndGrind();
                }
            }
        }

        if (!nosepickStarted && bikeState.isNosepicking && !bikeState.isTricking)
        {
            nosepickStarted = true;
            scoreController.StartGrind(toothpick);
        }
        else
        {
            if (nosepickStarted)
            {
                if (!bikeState.isNosepicking || bikeState.isTricking || bikeState.hasCrashed)
                {
                    nosepickStarted = false;
                    scoreController.EndGrind();
                }
            }
        }

        if (!peggerStarted && bikeState.isPegging && !bikeState.isTricking)
        {
            peggerStarted = true;
            scoreController.StartGrind(pegger);
        }
        else
        {
            if (peggerStarted)
            {
                if (!bikeState.isPegging || bikeState.isTricking || bikeState.hasCrashed)
                {
                    peggerStarted = false;
                    scoreController.EndGrind();
                }
            }
        }

        if (!feebleStarted && bikeState.isFeebling && !bikeState.isTricking)
        {
            feebleStarted = true;
            scoreController.StartGrind(feeble);
        }
        else
        {
            if (feebleStarted)
            {
                if (!bikeState.isFeebling || bikeState.isTricking || bikeState.hasCrashed)
                {
                    feebleStarted = false;
                    scoreController.EndGrind();
                }
            }
        }

        if (!smithStarted && bikeState.isSmithing && !bikeState.isTricking)
        {
            smithStarted = true;
            scoreController.StartGrind(smith);
        }
        else
        {
            if (smithStarted)
            {
                if (!bikeState.isSmithing || bikeState.isTricking || bikeState.hasCrashed)
                {
                    smithStarted = false;
                    scoreController.EndGrind();
                }
            }
        }
    }
}
