using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the menu music across the menu scenes, and hands over to a level's LevelMusicController.
/// Lives across scenes; Instance can be called from anywhere.
/// </summary>
public class MusicManager : MonoBehaviour {

	public static MusicManager Instance;

	public AudioSource menuMusic;
	public float fadeTime = 1f;

	private float menuMusicVolume;

	void Awake()
	{
		if (Instance) {
			DestroyImmediate(this.gameObject);
		} else {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			menuMusicVolume = menuMusic.volume;
		}
	}

	/// <summary>
	/// In the menus (the scenes that carry menuMusicInit), starts the menu music if SFX_settings is
	/// 1 (music and effects) and stops it otherwise. In a level the menu music stops;
	/// LevelMusicController plays that level's music and ambience as SFX_settings allows.
	/// </summary>
	public void CheckThenPlayMusic()
	{
		bool inMenus = FindObjectOfType(typeof(menuMusicInit)) != null;
		if (inMenus && PlayerPrefs.GetInt("SFX_settings", 1) == 1) {
			if (!menuMusic.isPlaying) {
				StopCoroutine("FadeOutMenuMusic");
				GameManager.Instance.menuMusicIsFading = false;
				menuMusic.volume = menuMusicVolume;
				menuMusic.Play();
			}
		} else if (!GameManager.Instance.menuMusicIsFading) {
			menuMusic.Stop();
		}
	}

	/// <summary>
	/// Fades the menu music out; GameManager.menuMusicIsFading stays true until the fade ends, and
	/// levelLoader waits on it.
	/// </summary>
	public void StopMenuMusic()
	{
		if (menuMusic.isPlaying && !GameManager.Instance.menuMusicIsFading) {
			GameManager.Instance.menuMusicIsFading = true;
			StartCoroutine("FadeOutMenuMusic");
		}
	}

	IEnumerator FadeOutMenuMusic()
	{
		float startVolume = menuMusic.volume;
		float t = 1f;
		while (t > 0f) {
			t -= Time.unscaledDeltaTime / fadeTime;
			menuMusic.volume = startVolume * Mathf.Clamp01(t);
			yield return null;
		}
		menuMusic.Stop();
		menuMusic.volume = menuMusicVolume;
		GameManager.Instance.menuMusicIsFading = false;
	}

	/// <summary>
	/// Stops the level's music and ambience, before leaving the level.
	/// </summary>
	public void StopMusicAndAmbience()
	{
		LevelMusicController levelMusic = FindObjectOfType(typeof(LevelMusicController)) as LevelMusicController;
		if (levelMusic != null) {
			levelMusic.StopAllCoroutines();
			levelMusic.music.Stop();
			levelMusic.StopAmbience();
		}
	}
}
