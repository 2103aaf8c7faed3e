using UnityEngine;

/// <summary>
/// The sound option of the settings screen. "SFX_settings" is 1 for music and effects, 2 for
/// ambience only and 3 for all muted, as LevelMusicController reads it; a tap steps 1, 2, 3 and
/// back to 1.
/// </summary>
public class SFXOptionsController : MonoBehaviour {

	public UILabel label;

	/// <summary>
	/// Public so the settings reset can rerun it after the prefs are cleared. The music follows the
	/// setting too, once the MusicManager is there.
	/// </summary>
	public void Start()
	{
		ShowSetting(PlayerPrefs.GetInt("SFX_settings", 1));
		if (MusicManager.Instance) {
			MusicManager.Instance.CheckThenPlayMusic();
		}
	}

	void OnClick()
	{
		int setting = PlayerPrefs.GetInt("SFX_settings", 1) % 3 + 1;
		PlayerPrefs.SetInt("SFX_settings", setting);
		ShowSetting(setting);
		MusicManager.Instance.CheckThenPlayMusic();
	}

	void ShowSetting(int setting)
	{
		// Only 3 mutes; any other choice brings the sound back.
		AudioListener.volume = setting == 3 ? 0f : 1f;
		label.text = I2.Loc.ScriptLocalization.Get("Main Menu/sound_" + setting);
	}
}
