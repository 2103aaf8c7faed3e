/*
 * Drives a trick-reference panel. While the panel is shown, the analog joystick's angle picks one
 * of eight labels to highlight, and three tab buttons swap which localized trick names fill those
 * labels. Update reads the joystick every frame but calls HighlightCorrectTrick only when the
 * sector changes. EnableT1, EnableT2 and EnableT3 switch tabs by playing each tab's tween forward
 * or back and recolouring the tab buttons, with the t1enabled to t3enabled flags recording the
 * active tab. TweenInPanel resets to the first tab before the toggles tween in.
 */
using UnityEngine;

public class HowToController : MonoBehaviour {

    public Color enabledColor; // standard, so enabled toggle
    public Color disabledColor; // so not enabled toggles

    /// <summary>
    /// Label colours set by HighlightCorrectTrick: the chosen direction gets highlightedLabel and
    /// every other label gets normalLabel.
    /// </summary>
    public Color normalLabel;
    public Color highlightedLabel;

    /// <summary>
    /// Localization keys for each tab. UpdateTrickNames writes entry i into labels[i], so no array
    /// may be longer than labels.
    /// </summary>
    public string[] t1tricks;
    public string[] t2tricks;
    public string[] t3tricks;

    public UILabel[] labels;

    public VCAnalogJoystickBase joystick;

	public TweenTransform togglesTween;
	public TweenTransform t1tweentransform;
	public TweenTransform t2tweentransform;
	public TweenTransform t3tweentransform;

	public UIButton t1background;
	public UIButton t2background;
	public UIButton t3background;

	/// <summary>
	/// SetActiveTab and TweenInAllToggles leave exactly one flag true; all three start false and
	/// return to false after TweenOutAllToggles.
	/// </summary>
	private bool t1enabled;
	private bool t2enabled;
	private bool t3enabled;

	public TweenTransform trickListTween;

    /// <summary>
    /// No label index matches the sentinel 99, so passing it to HighlightCorrectTrick leaves every
    /// label in normalLabel.
    /// </summary>
    private int currentlyHighlightedTrick = 99; //none highlighted

    private void Start()
    {
    }

    private void Update()
    {
        // A squared magnitude above 0.3 is a magnitude above about 0.548 (√0.3); below that, no
        // direction is chosen.
        if (joystick.MagnitudeSqr > 0.3f)
        {
            // The angle is split into eight 45° sectors: 0° maps to 4, 45° to 3, 90° to 2, 135° to
            // 1, ±180° to 0, -135° to 7, -90° to 6 and -45° to 5. Each test also checks the
            // current index, so a held stick at 50° picks 3 once and later frames fall through
            // every branch.
            if (joystick.AngleDegrees > 22.5 && joystick.AngleDegrees < 67.5 && currentlyHighlightedTrick != 3)
            {
                HighlightCorrectTrick(3);
            }
            else if (joystick.AngleDegrees >= 67.5 && joystick.AngleDegrees < 112.5 && currentlyHighlightedTrick != 2)
            {
                HighlightCorrectTrick(2);
            }
            else if (joystick.AngleDegrees >= 112.5 && joystick.AngleDegrees < 157.5 && currentlyHighlightedTrick != 1)
            {
                HighlightCorrectTrick(1);

            }
            else if (joystick.AngleDegrees < -112.5 && joystick.AngleDegrees >= -157.5 && currentlyHighlightedTrick != 7)
            {
                HighlightCorrectTrick(7);
            }
            else if (joystick.AngleDegrees <= -67.5 && joystick.AngleDegrees > -112.5 && currentlyHighlightedTrick != 6)
            {
                HighlightCorrectTrick(6);
            }
            else if (joystick.AngleDegrees <= -22.5 && joystick.AngleDegrees > -67.5 && currentlyHighlightedTrick != 5)
            {
                HighlightCorrectTrick(5);
            }
            else if ((joystick.AngleDegrees >= 157.5 || joystick.AngleDegrees < -157.5) && currentlyHighlightedTrick != 0)
            {
                HighlightCorrectTrick(0);
            }
            else if (joystick.AngleDegrees >= -22.5 && joystick.AngleDegrees < 22.5 && joystick.MagnitudeSqr != 0 && currentlyHighlightedTrick != 4)
            {
                HighlightCorrectTrick(4);
            }
        }
        else if (currentlyHighlightedTrick != 99 && joystick.MagnitudeSqr <= 0.3f)
        {
            HighlightCorrectTrick(99); // reset all to normal color
        }

    }

    /// <summary>
    /// Colours only the label at index. labels needs indices 0 to 7 for every direction to
    /// show.
    /// </summary>
    void HighlightCorrectTrick (int index)
    {
        currentlyHighlightedTrick = index;

        for (int i = 0; i < labels.Length; i++)
        {
            if (i == index)
            {
                labels[i].color = highlightedLabel;
            } else
            {
                labels[i].color = normalLabel;
            }
        }
    }

    public void TweenInPanel ()
    {
		trickListTween.PlayForward();
        joystick.enabled = true;

        TweenInAllToggles();
    }

    public void TweenOutPanel()
    {
        joystick.enabled = false;
		trickListTween.PlayReverse();

        TweenOutAllToggles();
    }
    
    public void TweenInAllToggles ()
    {
        // Rewinds all three tab tweens and recolours tab 1 as active, then sets the names and
        // flags to match.
        ResetTweens();

		t1enabled = true;
		t2enabled = false;
		t3enabled = false;

		UpdateTrickNames (t1tricks);

		togglesTween.PlayForward ();
    }

    public void TweenOutAllToggles()
    {
		t1enabled = false;
		t2enabled = false;
        t3enabled = false;

		togglesTween.PlayReverse ();
    }

    public void DisableToggles ()
    {
        NGUITools.SetActive(t1tweentransform.gameObject, false);
        NGUITools.SetActive(t2tweentransform.gameObject, false);
        NGUITools.SetActive(t3tweentransform.gameObject, false);
    }

    public void DisableT3Toggle()
    {
        NGUITools.SetActive(t3tweentransform.gameObject, false);
    }

    public void EnableToggles()
    {
        NGUITools.SetActive(t1tweentransform.gameObject, true);
        NGUITools.SetActive(t2tweentransform.gameObject, true);
        NGUITools.SetActive(t3tweentransform.gameObject, true);
    }

    public void EnableT2Toggle()
    {
        NGUITools.SetActive(t2tweentransform.gameObject, true);
    }

    /// <summary>
    /// Values other than 1, 2 or 3 leave all three flags unchanged.
    /// </summary>
    void SetActiveTab (int i)
    {
        if (i == 1)
        {
            t1enabled = true;
            t2enabled = false;
            t3enabled = false;
        }
        else if (i == 2)
        {
            t1enabled = false;
            t2enabled = true;
            t3enabled = false;
        }
        else if (i == 3)
        {
            t1enabled = false;
            t2enabled = false;
            t3enabled = true;
        }
    }

    /// <summary>
    /// Each tween is first pointed in its direction and then rewound by ResetToBeginning, so all
    /// three begin from their starting state; tab 1's button takes enabledColor and the others take
    /// disabledColor.
    /// </summary>
    void ResetTweens ()
    {
        t1tweentransform.PlayForward();
        t2tweentransform.PlayReverse();
        t3tweentransform.PlayReverse();
        t1tweentransform.ResetToBeginning();
        t2tweentransform.ResetToBeginning();
        t3tweentransform.ResetToBeginning();
        t1background.defaultColor = enabledColor;
        t2background.defaultColor = disabledColor;
        t3background.defaultColor = disabledColor;
    }

    /// <summary>
    /// Tapping the tab that is already active returns at once. Otherwise the method loads the tab's
    /// names, sets the flags, plays its own tween forward and the other two backward, and recolours
    /// the three buttons. EnableT2 and EnableT3 follow the same pattern.
    /// </summary>
    public void EnableT1 ()
    {
        if (t1enabled)
        {
            return;
        }
        else
        {
            UpdateTrickNames(t1tricks);
            SetActiveTab(1);
            t1tweentransform.PlayForward();
            t2tweentransform.PlayReverse();
            t3tweentransform.PlayReverse();
            t1background.defaultColor = enabledColor;
            t2background.defaultColor = disabledColor;
            t3background.defaultColor = disabledColor;
        }
    }

    public void EnableT2 ()
    {
        if (t2enabled)
        {
            return;
        }
        else
        {
            UpdateTrickNames(t2tricks);
            SetActiveTab(2);
            t1tweentransform.PlayReverse();
            t2tweentransform.PlayForward();
            t3tweentransform.PlayReverse();
            t1background.defaultColor = disabledColor;
            t2background.defaultColor = enabledColor;
            t3background.defaultColor = disabledColor;
        }
    }

    public void EnableT3()
    {
        if (t3enabled)
        {
            return;
        }
        else
        {
            UpdateTrickNames(t3tricks);
            SetActiveTab(3);
            t1tweentransform.PlayReverse();
            t2tweentransform.PlayReverse();
            t3tweentransform.PlayForward();
            t1background.defaultColor = disabledColor;
            t2background.defaultColor = disabledColor;
            t3background.defaultColor = enabledColor;
        }
    }

    public void UpdateTrickNames(string[] names)
    {
        // The loop runs over names, not labels, so labels past names.Length keep their previous
        // text. Each key goes through I2 localization before display.
        for (int i = 0; i < names.Length; i++)
        {
            labels[i].text = I2.Loc.ScriptLocalization.Get(names[i]);
        }
    }
}
