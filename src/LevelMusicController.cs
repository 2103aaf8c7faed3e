/*
 * Loads the current world's ambience and music clips from Resources and starts them with fades
 * according to the SFX_settings preference. Start stores each source's inspector volume as its
 * fade target before any fade sets it to zero. The coroutines are started by string name so that
 * FadeOut can cancel FadeInMusic by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelMusicController : MonoBehaviour {

	public AudioSource music;
    public AudioSource ambience;

	float musicVolume = 0f;
    float ambienceVolume = 0f;

    AudioListener audioListener;

    void SetAudioSources()
    {
        // World numbers outside 1 to 6 fall back to the world 1 clips.
        if (GameManager.Instance.currentWorldNumber == 1)
        {
            ambience.clip = Resources.Load("Ambience/1. Foothills") as AudioClip;
            music.clip = Resources.Load("Music/137_full_you-feel-me_0183") as AudioClip;
        }
        else if (GameManager.Instance.currentWorldNumber == 2)
        {
            ambience.clip = Resources.Load("Ambience/2. Woods") as AudioClip;
            music.clip = Resources.Load("Music/216_full_summer-swag_0177") as AudioClip;
        }
        else if (GameManager.Instance.currentWorldNumber == 3)
        {
            ambience.clip = Resources.Load("Ambience/3. Yosemite") as AudioClip;
            music.clip = Resources.Load("Music/202_full_so-sweet-3_0288") as AudioClip;
        }
        else if (GameManager.Instance.currentWorldNumber == 4)
        {
            ambience.clip = Resources.Load("Ambience/4. Desert") as AudioClip;
            music.clip = Resources.Load("Music/205_full_thunderation_0158") as AudioClip;
        }
        else if (GameManager.Instance.currentWorldNumber == 5)
        {
            ambience.clip = Resources.Load("Ambience/5. Wetlands") as AudioClip;
            music.clip = Resources.Load("Music/216_full_dirt-on-my-shoes_0180") as AudioClip;
        }
        else if (GameManager.Instance.currentWorldNumber == 6)
        {
            ambience.clip = Resources.Load("Ambience/6. Trailerpark") as AudioClip;
            music.clip = Resources.Load("Music/233_full_creep-up_0165") as AudioClip;
        }
        else
        {
            //default - something's gone  wrong
            ambience.clip = Resources.Load("Ambience/1. Foothills") as AudioClip;
            music.clip = Resources.Load("Music/137_full_you-feel-me_0183") as AudioClip;
        }
    }

    // Use this for initialization
    void Start () {

        SetAudioSources();

		ambienceVolume = ambience.volume;
		musicVolume = music.volume;

		// SFX_settings defaults to 1, which plays music and ambience; 2 plays ambience only; 3
		// sets the global AudioListener volume to zero and disables both sources. On the main
		// menu, any value other than 1 takes this first branch, so 3 there still plays ambience
		// and leaves the listener volume unchanged.
		if (SceneManager.GetActiveScene().name == "Main Menu" && PlayerPrefs.GetInt ("SFX_settings", 1) != 1)
		{
			music.enabled = false;
			ambience.enabled = true;
			StartCoroutine ("FadeInAmbience");
		} else if (PlayerPrefs.GetInt ("SFX_settings", 1) == 2)
		{
			music.enabled = false;
			ambience.enabled = true;
			StartCoroutine ("FadeInAmbience");
		} else if (PlayerPrefs.GetInt ("SFX_settings", 1) == 3)
        {
            AudioListener.volume = 0f;
            music.enabled = false;
			ambience.enabled = false;
        } else {
			music.enabled = true;
			ambience.enabled = true;
			StartCoroutine ("FadeInMusic");
			StartCoroutine ("FadeInAmbience");
		}
		
	}

	public void StartAmbience()
	{
		// Runs only when ambience is disabled, so a second call does not restart the fade.
		if (!ambience.enabled)
		{
			ambience.enabled = true;
			StartCoroutine("FadeInAmbience");
		}
	}

	public void StopAmbience()
	{
		ambience.Stop ();
		// Disabling the source lets a later StartAmbience fade it in again.
		ambience.enabled = false;
	}

	IEnumerator FadeInAmbience()
	{
		ambience.volume = 0f;
		ambience.Play ();

		float t = 0;
		while (t < ambienceVolume)
		{
			// Volume rises by half a unit per second, so a stored volume of 0.5 is reached after
			// about one second.
			t += Time.deltaTime/2;
			ambience.volume = t;
			yield return null;
		}
	}

	IEnumerator FadeInMusic()
	{

		yield return new WaitForSeconds(5f);

		music.volume = 0f;
		music.Play ();
		
		float t = 0;
		while (t < musicVolume)
		{
			// After the 5 second wait, volume rises by 1/70 per second, so a stored volume of 0.35
			// takes about 24.5 seconds.
			t += Time.deltaTime/70;
			music.volume = t;
			yield return null;
		}
	}

	public void FadeOutMusic ()
	{
		StartCoroutine ("FadeOut");
	}

	IEnumerator FadeOut ()
	{
		StopCoroutine ("FadeInMusic");

		float initMusicVol = music.volume;
		float initAmbienceVol = ambience.volume;

		// t falls from 1 to 0 at 2 per second, so both sources fade over about half a second from
		// the volumes they had when the fade began.
		float t =  1;

		while (t > 0)
		{
			t -= Time.deltaTime * 2;
			music.volume = initMusicVol * t;
			ambience.volume = initAmbienceVol * t;
			yield return null;
		}
	}
}
