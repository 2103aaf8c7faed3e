using UnityEngine;

public enum TutorialMessage
{
    /// <summary>
    /// Members take implicit values from 0, so removing tiltInAir would shift every later message's
    /// value.
    /// </summary>
    intro,              // Generic New Schwagg
    pump,               // press up to pump
    releasePump,        // release pump stop flapping
    tiltInAir,          // hold left or right in the air (changed to dive, but I left this in)
    pumpToDive,         // hold down to dive
    completeTutorialOne,// good job that's good but not good enough, your challenge...
    releaseReminder,    // let go
    diveReminder,       // down is tilt right
    holdPumpReminder,   // hold up
    pumpReminder,       // up is flap
    startTrickTutorial, // Flap and roll in the air do a trick.
    midTrickTutorial,   // Releasing flap lets you remain upright
    endOfTrickTutorial, // By aligning incoming terrain with your wheels you'll land the trick
    outro,              // End of the tutorial, challenge.
    startBoostConfirmation,
}

public enum TutorialType
{
    /// <summary>
    /// none is 0, so an unset field means no tutorial is running.
    /// </summary>
    none,
    tut_1_1,
    tut_1_2,
    tut_1_3,
    tut_1_4,
}
