/*
 * Drives the settings screen: the reset button swaps itself for a yes/no confirmation and prompt
 * label. Confirming wipes every PlayerPrefs and P31Prefs entry, then re-runs the setup of the
 * character, bike color, sound, language and option toggle controllers so they show the cleared
 * values.
 */
using UnityEngine;

public class SettingsButtonsController : MonoBehaviour
{
	
	public bool tapToConfirm;
		
	public GameObject resetButton;
	public GameObject resetYesButton;
	public GameObject resetNoButton;
	public GameObject areYouSureLabel;
	
	public BikeColorController colorController;
	public SFXOptionsController sfxOptionsController;
	public LanguageToggleController languageToggle;
	
	public ToggleController oneeightyToggle;
	public ToggleController bigHeadToggle;
	public ToggleController slowMoToggle;
	public ToggleController megaSpinToggle;
	public ToggleController megaFlipToggle;
	public ToggleController megaBoostToggle;
	public ToggleController recordingToggle;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ResetProgressPressed()
	{
		resetButton.SetActive(false);
		resetYesButton.SetActive(true);
		resetNoButton.SetActive(true);
		areYouSureLabel.SetActive(true);
	}
	
	public void YesButtonPressed()
	{
		resetButton.SetActive(true);
		resetYesButton.SetActive(false);
		resetNoButton.SetActive(false);
		areYouSureLabel.SetActive(false);
		ResetProgress();
	}
	
	public void NoButtonPressed()
	{
		resetButton.SetActive(true);
		resetYesButton.SetActive(false);
		resetNoButton.SetActive(false);
		areYouSureLabel.SetActive(false);
	}
	
	public void ResetProgress()
	{
		// Both stores are cleared before any controller re-runs, because each
		// ToggleController.Start reads its on state and unlock key from these prefs. A missing key
		// then reads as 0, so each toggle comes back off, and locked unless its unlockRequired is
		// empty.
		PlayerPrefs.DeleteAll();
		Prime31.P31Prefs.removeAll();
		
		GameObject.Find("6. UI Root (2D)").GetComponent<mmController>().ResetCharacter();
		colorController.ResetColor();
		sfxOptionsController.Start();
		languageToggle.Start();
		
		oneeightyToggle.Start();
		bigHeadToggle.Start();
		slowMoToggle.Start();
		megaSpinToggle.Start();
		megaFlipToggle.Start();
		megaBoostToggle.Start();
		recordingToggle.Start();
	}
}
