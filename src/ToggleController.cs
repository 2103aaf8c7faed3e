using UnityEngine;

public class ToggleController : MonoBehaviour {
	
	public string unlockRequired;
	public string playerPrefToToggle;
	
	private UIToggle toggle;
	
	public UILabel onLabel;
	public UILabel offLabel;
	public UILabel disabledLabel;
	
	/// <summary>
	/// Public so the settings reset can rerun it after the prefs are cleared.
	/// </summary>
	public void Start()
	{
		toggle = GetComponent<UIToggle>();
		
		/* Check unlock status for toggle */
		if(Prime31.P31Prefs.getInt(unlockRequired, 0) == 1 || unlockRequired.Equals(string.Empty))
		{
			// An empty unlockRequired means the toggle is always usable. The else-if below is the
			// exact negation, so exactly one branch runs.
			GetComponent<UIToggle>().enabled = true;
			GetComponent<UIButton>().enabled = true;
		}
		else if(Prime31.P31Prefs.getInt(unlockRequired, 0) != 1 && !unlockRequired.Equals(string.Empty))
		{
			GetComponent<UIToggle>().enabled = false;
			GetComponent<UIButton>().enabled = false;
			onLabel.enabled = false;
			offLabel.enabled = false;
			disabledLabel.enabled = true;
		}
		
		
		/* Set the state of the custom controller */
		if(PlayerPrefs.GetInt(playerPrefToToggle, 0) == 1)
		{
			// A missing pref reads as 0, so the toggle defaults to off.
			toggle.value = true;
		}
		else
		{
			toggle.value = false;
		}
		
		/* If this is the record replay toggle, check that recording capability and update UI text accordingly */
		if(playerPrefToToggle == "shouldRecordReplays")
		{
			// The object holding the replay toggle must also carry a RecordingAvailableController,
			// or this call throws.
			GetComponent<RecordingAvailableController>().CheckVideoRecordingCapability();
		}
		
	}
	
	public void Toggle()
	{
		
		if(toggle.value == false)
		{
			/* Need special case for record replays since not all devices support this feature */
			if(playerPrefToToggle == "shouldRecordReplays" && PlayerPrefs.HasKey("shouldRecordReplays"))
			{
				// The replay pref is only written if the key already exists. Where it was never
				// set, the labels change but the stored value does not.
				PlayerPrefs.SetInt(playerPrefToToggle, 0);
			}
			else if(playerPrefToToggle != "shouldRecordReplays")
			{
				PlayerPrefs.SetInt(playerPrefToToggle, 0);
			}
			GameManager.Instance.UpdateOptionsBools();
			onLabel.enabled = false;
			offLabel.enabled = true;
			disabledLabel.enabled = false;
		}
		else if(toggle.value == true)
		{
			/* Need special case for record replays since not all devices support this feature */
			if(playerPrefToToggle == "shouldRecordReplays" && PlayerPrefs.HasKey("shouldRecordReplays"))
			{
				PlayerPrefs.SetInt(playerPrefToToggle, 1);
			}
			else if(playerPrefToToggle != "shouldRecordReplays")
			{
				PlayerPrefs.SetInt(playerPrefToToggle, 1);
			}
			GameManager.Instance.UpdateOptionsBools();
			onLabel.enabled = true;
			offLabel.enabled = false;
			disabledLabel.enabled = false;
		}
	}
}
