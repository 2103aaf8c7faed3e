/*
 * Ends a run. EndOfLevel and EndOfTutorial check and set bikeState.hasFinishedLevel at once, then
 * a coroutine waits two frames and the end of a frame before fading UI, closing challenges,
 * updating achievements and, after a delay, showing an unlock message or the end-of-level panel.
 * ForceEndOfLevel runs the same sequence at once with a delay the caller sets. The flags on
 * bikeState and uiController.overlayActive keep repeated EndOfLevel or EndOfTutorial calls from
 * starting it twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class EndOfLevelController : MonoBehaviour
{
    GameObject Player;
    bikeState bikeState;
    UIController uiController;
    challengeController challengeController;

    void Start()
    {
        Player = GameObject.Find("2. P3 Player");
        bikeState = Player.GetComponent<bikeState>();
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
        challengeController = Player.GetComponent<challengeController>();
    }

    public void EndOfTutorial()
    {
        if (!bikeState.hasFinishedLevel && !uiController.overlayActive)
        {
            // StartCoroutine runs only up to the first yield here, so setting the flag afterwards
            // still lands before any of the coroutine's checks.
            StartCoroutine("EndTutorialInTwoFrames");
            bikeState.hasFinishedLevel = true;
        }
    }

    IEnumerator EndTutorialInTwoFrames()
    {
        // The wait lets a crash or an overlay that appears in these frames cancel the tutorial
        // ending.
        yield return null;
        yield return null;
        yield return new WaitForEndOfFrame();

        if (!bikeState.hasCrashed && !uiController.overlayActive && !GameManager.Instance.isPaused)
        {
            uiController.FadeOutButtons();
            uiController.EndOfTutorialTweenIn();
        }
        else if (!bikeState.hasCrashed && uiController.overlayActive)
        {
            // An overlay without a crash clears the finish flag so EndOfTutorial can fire again;
            // after a crash the flag stays set.
            bikeState.hasFinishedLevel = false;
        }
    }

    bool CheckIfTutorial()
    {
        if (
                SceneManager.GetActiveScene().name == "tutorial_1"
                ||
                SceneManager.GetActiveScene().name == "tutorial_2" ||
                SceneManager.GetActiveScene().name == "tutorial_3" ||
                SceneManager.GetActiveScene().name == "tutorial_4" ||
                SceneManager.GetActiveScene().name == "tutorial_5"
            )
        {
            return true;
        }

        return false;
    }

    void UpdateAchievements()
    {
        // Counts every completed run. Gold-pedal runs are also counted and reported as a
        // percentage of 50: 10 runs submits 20, 50 submits 100, and runs after that submit
        // nothing.
        int numRunsCompleted = Prime31.P31Prefs.getInt("numRunsCompleted");
        numRunsCompleted++;
        Prime31.P31Prefs.setInt("numRunsCompleted", numRunsCompleted);

        // The gold flag comes from PlayerPrefs, while the counters use P31Prefs.
        int pedalsAreGold = PlayerPrefs.GetInt("pedalsAreGold", 0);

        if (pedalsAreGold == 1)
        {
            int numGoldRunsCompleted = Prime31.P31Prefs.getInt("numGoldRunsCompleted");
            numGoldRunsCompleted++;
            Prime31.P31Prefs.setInt("numGoldRunsCompleted", numGoldRunsCompleted);

            if (numGoldRunsCompleted <= 50)
            {
                GPGSHelper.SubmitAchievement("pbmx3_gold_for_rider", (int)((numGoldRunsCompleted / 50f) * 100f));
            }
        }

        // The stored staystrong flag lets this achievement for more than 20 slams in one run be
        // submitted only once.
        if (bikeState.numSlamsThisRun > 20 && Prime31.P31Prefs.getInt("staystrong") == 0)
        {
            Prime31.P31Prefs.setInt("staystrong", 1);
            GPGSHelper.SubmitAchievement("staystrong", 100);
        }
    }

    public void ForceEndOfLevel(float withDelay)
    {
        // The coroutine runs synchronously up to its WaitForSeconds, so the challenge, achievement
        // and button work happens before the two flags below are set.
        StartCoroutine("ForcedEndOfLevel", withDelay);

        bikeState.forcedLevelFinish = true;
        bikeState.hasFinishedLevel = true;
    }

    public IEnumerator ForcedEndOfLevel(float withDelay)
    {
        uiController.ClearMessageQueue();
        uiController.TopTextTweenOutNow();

        challengeController.SetLevelCompleted(true);
        challengeController.CheckNumJumpsChallengeCompleted();
        UpdateAchievements();

        AchievementManager.Instance.ReportAchievements();

        // Buttons fade only for a bike that has not crashed; EndLevelInTwoFrames fades them every
        // time because EndOfLevel already requires no crash.
        if (!bikeState.hasCrashed)
        {
            uiController.FadeOutButtons();
            uiController.TweenOutTopButtons();

        }

        yield return new WaitForSeconds(withDelay);

        // World unlocks 2 to 6 add a line with the number of challenges left, placed into the
        // {num_challenges} placeholder. Any other non-empty unlock shows its title and
        // description, and an empty name goes straight to the end-of-level panel.
        GameUnlock unlock = challengeController.ChallengeUnlock();

		string unlockName = unlock.unlockName;
		if(unlockName == "unlockWorld2" || 
		   unlockName == "unlockWorld3" ||
		   unlockName == "unlockWorld4" ||
		   unlockName == "unlockWorld5" ||
		   unlockName == "unlockWorld6")
		{
			int numTilNextUnlock = challengeController.numChallengesTilNextUnlock;
	        string nextUnlockText = I2.Loc.ScriptLocalization.Get("Unlocks/challenges_til_next_unlock");
	        nextUnlockText = nextUnlockText.Replace("{num_challenges}", numTilNextUnlock.ToString());
			uiController.UnlockMessageTweenIn(I2.Loc.ScriptLocalization.Get(unlock.notificationTitle), string.Empty + I2.Loc.ScriptLocalization.Get(unlock.notificationDescription) + "\n\n" + nextUnlockText);
		}
		else if(unlockName != string.Empty)
		{
			uiController.UnlockMessageTweenIn(I2.Loc.ScriptLocalization.Get(unlock.notificationTitle), "\n" + I2.Loc.ScriptLocalization.Get(unlock.notificationDescription));
		}
		else
		{
			StartCoroutine(uiController.EndOfLevelTweenIn(0, true));
		}
    }

    public IEnumerator EndLevelInTwoFrames()
    {
        // Waits two frames and the end of a frame before acting, as the tutorial path does.
        yield return null;
        yield return null;
        yield return new WaitForEndOfFrame();

        uiController.ClearMessageQueue();
        uiController.TopTextTweenOutNow();

        challengeController.SetLevelCompleted(true);
        challengeController.CheckNumJumpsChallengeCompleted();
        UpdateAchievements();

        AchievementManager.Instance.ReportAchievements();

        uiController.FadeOutButtons();
        uiController.TweenOutTopButtons();

        // A fixed 0.75 s delay, where ForcedEndOfLevel uses the caller's value.
        yield return new WaitForSeconds(0.75f);
        GameUnlock unlock = challengeController.ChallengeUnlock();
		string unlockName = unlock.unlockName;
		if(unlockName == "unlockWorld2" || 
		   unlockName == "unlockWorld3" ||
		   unlockName == "unlockWorld4" ||
		   unlockName == "unlockWorld5" ||
		   unlockName == "unlockWorld6")
		{
			int numTilNextUnlock = challengeController.numChallengesTilNextUnlock;
	        string nextUnlockText = I2.Loc.ScriptLocalization.Get("Unlocks/challenges_til_next_unlock");
	        nextUnlockText = nextUnlockText.Replace("{num_challenges}", numTilNextUnlock.ToString());
			uiController.UnlockMessageTweenIn(I2.Loc.ScriptLocalization.Get(unlock.notificationTitle), string.Empty + I2.Loc.ScriptLocalization.Get(unlock.notificationDescription) + "\n\n" + nextUnlockText);
		}
		else if(unlockName != string.Empty)
		{
			uiController.UnlockMessageTweenIn(I2.Loc.ScriptLocalization.Get(unlock.notificationTitle), "\n" + I2.Loc.ScriptLocalization.Get(unlock.notificationDescription));
		}
		else
		{
			StartCoroutine(uiController.EndOfLevelTweenIn(0, true));
		}
    }

    public void EndOfLevel()
    {
        // Only a live bike that has not crashed, with no overlay and no finish yet, ends the
        // level. Setting overlayActive also blocks EndOfTutorial and makes EndTutorialInTwoFrames
        // skip its UI.
        if (!bikeState.hasFinishedLevel && !uiController.overlayActive && !bikeState.hasCrashed && bikeState.isActive)
        {
            StartCoroutine("EndLevelInTwoFrames");
            bikeState.hasFinishedLevel = true;

            uiController.overlayActive = true;

            
        }
    }
}
