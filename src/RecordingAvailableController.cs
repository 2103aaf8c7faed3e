using UnityEngine;

/// <summary>
/// On the replay-recording toggle: asks the device whether it can record replays and sets the
/// toggle and its labels to match. The pref is created only where recording is possible.
/// </summary>
public class RecordingAvailableController : MonoBehaviour {

	public void CheckVideoRecordingCapability()
	{
		ToggleController toggleController = GetComponent<ToggleController>();

		if (ReplayRecorder.IsRecordingAvailable) {
			if (!PlayerPrefs.HasKey("shouldRecordReplays")) {
				PlayerPrefs.SetInt("shouldRecordReplays", 0);
			}
			return;
		}

		GetComponent<UIToggle>().enabled = false;
		GetComponent<UIButton>().enabled = false;
		toggleController.onLabel.enabled = false;
		toggleController.offLabel.enabled = false;
		toggleController.disabledLabel.enabled = true;
	}
}
