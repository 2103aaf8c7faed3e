/*
 * Runs one level tile on the level-select screen. Start finds shared panels by GameObject name and
 * the tile's own child widgets, builds the level ID and shows the localized level name. It then
 * either locks the tile behind its world's tutorial flag or animates the tile's completion
 * percentage. The tile whose ID matches GameManager.levelIdentifier (or level 1 when none is set)
 * takes the highlight and drives the details panel. OnClick needs two taps: the first selects the
 * tile, and a tap on the already selected tile stores the level in GameManager and fades to the
 * loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class LevelSelectButton : MonoBehaviour {

    /// <summary>
    /// Cleared by the tutorial lock in Start; OnClick ignores taps while it is false.
    /// </summary>
    bool levelUnlocked = true;
    public int levelNum;
    private int worldNum;
    private string levelID;

    private UILabel levelProgress;
    private UISprite levelProgressBackground;
    private UISprite worldBackground;
    private UISprite lockSprite;
    private UIButton button;
    private UISprite highlightSprite;
    private UILabel levelNameLabel;

    private GameObject fadeOutPanel;

    private detailsController detailsController;
    private HighlightController highlightController;

    private TapToPlayReminderController tapToPlayReminder;

    // Use this for initialization
    void Start () {

        //-------------------------
        // Populate References
        //-------------------------

        detailsController = GameObject.Find("Level Details Panel").GetComponent<detailsController>();
        highlightController = GameObject.Find("Scroll View").GetComponent<HighlightController>();
        tapToPlayReminder = GameObject.Find("tap_to_play_wrapper").GetComponent<TapToPlayReminderController>();

        fadeOutPanel = GameObject.Find("FadePanel");

		highlightSprite = transform.Find("Highlight").GetComponent<UISprite>();
		levelNameLabel = transform.Find("Bottom Level Name").GetComponent<UILabel>();
		levelProgress = transform.Find("Level Progress").GetComponent<UILabel>();
		levelProgressBackground = transform.Find("Level Progress BG").GetComponent<UISprite>();
		lockSprite = transform.Find("Lock").GetComponent<UISprite>();
		worldBackground = GetComponent<UISprite>();
		button = GetComponent<UIButton>();

        worldNum = GameManager.Instance.currentWorldNumber;
        // The background is chosen from the world number before the fallback below, so a world
        // below 1 keeps its current sprite while the ID uses targetTestWorld.
        UpdateWorldbackground(worldNum);

		if (worldNum < 1)
		{
			worldNum = GameManager.Instance.targetTestWorld;
		}

		// Example: world 2, level 3 gives "lvl_2_3" and the name key "Level Names/lvl_2_3_name".
		levelID = "lvl_" + worldNum + "_" + levelNum;

		levelNameLabel.text = I2.Loc.ScriptLocalization.Get("Level Names/" + "lvl_" + worldNum + "_" + levelNum + "_name"); 

        // With nothing selected yet, level 1 claims the selection. Otherwise only the tile whose
        // ID is stored takes it, and that tile also scrolls the list to itself through
        // FocusOnThisItem.
        if (GameManager.Instance.levelIdentifier == null && levelNum == 1)
        {
            GameManager.Instance.levelIdentifier = levelID;
            highlightSprite.enabled = true;
            detailsController.UpdateDisplayedLevel(levelID, true);
            tapToPlayReminder.UpdateTarget(gameObject);
        }
        else if (GameManager.Instance.levelIdentifier == levelID)
        {
            detailsController.UpdateDisplayedLevel(GameManager.Instance.levelIdentifier , true);
            FocusOnThisItem();
            tapToPlayReminder.UpdateTarget(gameObject);
        }


        //-------------------------
        // Tutorial Level Locking
        //-------------------------

        bool noShowTutorial = false;

        if (worldNum == 1)
            {
                if (noShowTutorial == false && levelNum != 1 && P31Prefs.getInt("tutorial_" + (worldNum), 0) == 0)
                {
					// A locked tile shows the lock, greys its progress background, hides the
					// percentage and disables its UIButton and UIButtonScale.
					lockSprite.enabled = true;
					levelProgressBackground.color = GameManager.Instance.uiColors.grey;
					levelProgress.enabled = false;
					levelUnlocked = false;
					GetComponent<UIButton>().enabled = false;
					GetComponent<UIButtonScale>().enabled = false;
				} else {
					StartCoroutine(AnimateProgressText(GameManager.Instance.ReturnPercentageCompletionForLevel(levelID)));
				}
            }

		else if (worldNum == 2)
		{
			if (noShowTutorial == false && levelNum != 1 && P31Prefs.getInt("tutorial_" + (worldNum), 0) == 0)
			{
				lockSprite.enabled = true;
				levelProgressBackground.color = GameManager.Instance.uiColors.grey;
				levelProgress.enabled = false;
				levelUnlocked = false;
				GetComponent<UIButton>().enabled = false;
				GetComponent<UIButtonScale>().enabled = false;
			} else {
				StartCoroutine(AnimateProgressText(GameManager.Instance.ReturnPercentageCompletionForLevel(levelID)));
			}
		}

		else if (worldNum == 3)
		{
			if (noShowTutorial == false && levelNum != 1 && P31Prefs.getInt("tutorial_" + (worldNum), 0) == 0)
			{
				lockSprite.enabled = true;
				levelProgressBackground.color = GameManager.Instance.uiColors.grey;
				levelProgress.enabled = false;
				levelUnlocked = false;
				GetComponent<UIButton>().enabled = false;
				GetComponent<UIButtonScale>().enabled = false;
			} else {
				StartCoroutine(AnimateProgressText(GameManager.Instance.ReturnPercentageCompletionForLevel(levelID)));
			}
		}

		else if (worldNum == 4)
		{
			if (noShowTutorial == false && levelNum != 1 && P31Prefs.getInt("tutorial_" + (worldNum), 0) == 0)
			{
				lockSprite.enabled = true;
				levelProgressBackground.color = GameManager.Instance.uiColors.grey;
				levelProgress.enabled = false;
				levelUnlocked = false;
				GetComponent<UIButton>().enabled = false;
				GetComponent<UIButtonScale>().enabled = false;
			} else {
				StartCoroutine(AnimateProgressText(GameManager.Instance.ReturnPercentageCompletionForLevel(levelID)));
			}
		}

		else
		{
			StartCoroutine(AnimateProgressText(GameManager.Instance.ReturnPercentageCompletionForLevel(levelID)));
		}

        


    }

    void UpdateWorldbackground(int worldNum)
    {
        if (worldNum == 1)
        {
            worldBackground.spriteName = "w1bg_small";
            button.normalSprite = "w1bg_small";
        }
        else if (worldNum == 2)
        {
            worldBackground.spriteName = "w2bg_small";
            button.normalSprite = "w2bg_small";
        }
        else if (worldNum == 3)
        {
            worldBackground.spriteName = "w3bg_small";
            button.normalSprite = "w3bg_small";
        }
        else if (worldNum == 4)
        {
            worldBackground.spriteName = "w4bg_small";
            button.normalSprite = "w4bg_small";
        }
        else if (worldNum == 5)
        {
            worldBackground.spriteName = "w5bg_small";
            button.normalSprite = "w5bg_small";
        }
        else if (worldNum == 6)
        {
            worldBackground.spriteName = "w6bg_small";
            button.normalSprite = "w6bg_small";
        }
    }

    IEnumerator AnimateProgressText (int percentage)
    {
        yield return new WaitForSeconds(0.2f);

        // Counts up in steps of percentage/50, waiting two fixed updates per step; for 60 the step
        // is 1.2, showing 0, 1, 2, 3, 4, 6 and so on. The float steps may not land on the exact
        // value, so the lines after the loop set it.
        for (float i = 0; i <= percentage; i += percentage/50f)
        {
            levelProgress.text = ((int)i).ToString();
            UpdateBGColor((int)i);
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
        }

        levelProgress.text = percentage.ToString();
        UpdateBGColor(percentage);
    }

    void UpdateBGColor (int progress)
    {
        // Colour bands: below 25 red, below 50 orange, below 75 yellow, below 100 green, and 100
        // or more light blue. For example, 74 gives yellow.
        if (progress < 25)
        {
            levelProgressBackground.color = GameManager.Instance.uiColors.red;
        } else if (progress < 50)
        {
            levelProgressBackground.color = GameManager.Instance.uiColors.orange;
        } else if (progress < 75)
        {
            levelProgressBackground.color = GameManager.Instance.uiColors.yellow;
        } else if (progress < 100)
        {
            levelProgressBackground.color = GameManager.Instance.uiColors.green;
        } else
        {
            levelProgressBackground.color = GameManager.Instance.uiColors.lightBlue;
        }
    }

    void OnClick()
    {
        if (levelUnlocked)
        {
            // A first tap on an unselected tile only selects it and moves the highlight and the
            // tap-to-play reminder to it.
            if (GameManager.Instance.levelIdentifier != levelID)
            {
                GameManager.Instance.levelIdentifier = levelID;
                detailsController.UpdateDisplayedLevel(levelID, true);

                highlightController.TurnOffAllHighlights();
                highlightSprite.enabled = true;

                tapToPlayReminder.UpdateTarget(gameObject);
            } else
            {
                // Second tap: PreviousScene lets the in-game menu return here, and levelToLoad
                // comes from the level's challenge data. Menu music then stops and the fade
                // begins.
                GameManager.Instance.lastPlayedLevel = levelID;
			
				GameManager.Instance.PreviousScene = SceneManager.GetActiveScene().name;
				GameManager.Instance.currentLevelChallenges = GameManager.Instance.ReturnChallengesForLevel(levelID);
				GameManager.Instance.levelIdentifier = levelID;
			
                GameManager.Instance.levelToLoad = GameManager.Instance.currentLevelChallenges.levelFileName;
                GameManager.Instance.shouldDisplayInfoAtStart = true;
                MusicManager.Instance.StopMenuMusic();
                StartCoroutine("FadeThenLoad");
            }
        }
    }

    IEnumerator FadeThenLoad()
    {
        // Fades the panel to full alpha over 0.1 s and waits the same time before loading.
        TweenAlpha.Begin(fadeOutPanel, 0.1f, 1f);
        yield return new WaitForSeconds(0.1f);

        SceneManager.LoadScene("Loading Scene");
    }

    private void FocusOnThisItem ()
    {
        // Offsets by 540 units for each level before this one, capped at 3309. Level 3 gives 1080;
        // level 8 would give 3780 and is capped.
        int focus = 540 * (levelNum - 1);
        if (focus > 3309)
        {
            focus = 3309;
        }

        UIPanel panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
        // Moving the panel left by focus and its clipOffset right by the same amount scrolls the
        // content while the clipped window stays in place.
        Vector3 newCenter = new Vector3(panel.gameObject.transform.localPosition.x - focus, panel.gameObject.transform.localPosition.y, panel.gameObject.transform.localPosition.z);
        panel.gameObject.transform.localPosition = newCenter; 

        highlightController.TurnOffAllHighlights();
        highlightSprite.enabled = true;

        Vector2 newClipOffset = new Vector2(panel.clipOffset.x + focus, panel.clipOffset.y);
        panel.clipOffset = newClipOffset;
    }

    /// <summary>
    /// Dragging the list resets the tap-to-play reminder.
    /// </summary>
    void OnDragStart()
    {
        tapToPlayReminder.Reset();
    }
}
