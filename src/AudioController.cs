/*
 * Keeps the bike's looping sounds in step with the bikeState flags and rigidbody speed, which
 * Update polls each frame, and plays one-shot sounds for crashes, hits, tricks and a successful
 * finish. Volumes are set once at Start. An SFX_settings value of 3 disables the component, which
 * stops Update and makes PlayTrickWhoosh and Crash return without playing. Reset re-arms the
 * once-per-run finish sound and the louder first crash.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour 
{
	public AudioSource crashSound, wheelNoise, grindSound, freewheelNoise, endOfLevelSound, bikeHitNoise, trickWhoosh;
	
	private bikeState bikeState;
	
	private float 
	crashVolume, 
	grindVolume, 
	endOfLevelVolume,
	bikeHitVolume;
	
	private bool skidSoundPlayed = false, crashSoundPlayed = false;
	
	void Start ()
	{
		bikeState = transform.GetComponent<bikeState>();
		
		SetupVolumes();
		if(PlayerPrefs.GetInt("SFX_settings", 1) == 3)
		{
			enabled = false;
		}
	}
	
	void SetupVolumes()
	{
		crashVolume = 0.1f;
		grindVolume = 0.035f;
		endOfLevelVolume = 0.1f;
		bikeHitVolume = 0.2f;
		
		crashSound.volume = crashVolume;
		grindSound.volume = grindVolume;
		endOfLevelSound.volume = endOfLevelVolume;
		bikeHitNoise.volume = bikeHitVolume;
	}
	
	public void Reset()
	{
		skidSoundPlayed = false;
		crashSoundPlayed = false;
	}
	
	void Update ()
	{
		WheelNoise();
		GrindNoise();
		FreewheelNoise();
		EndOfLevelSound();
	}

	public void PlayTrickWhoosh(TrickSoundType s)
	// also is pitch shifting
	{
		if(s == TrickSoundType.none || enabled == false) 
			return;
		
		// Started by name with the sound type as its argument, so the whoosh plays 0.2 seconds
		// after the call.
		StartCoroutine("PlayTrickNoiseAfterDelay", s);
	}

	IEnumerator PlayTrickNoiseAfterDelay(TrickSoundType s)
	{
		yield return new WaitForSeconds(0.2f);
		
		// Types other than these three leave the pitch as last set.
		if(s == TrickSoundType.slow)
			trickWhoosh.pitch = 0.9f;
		else if(s == TrickSoundType.medium)
			trickWhoosh.pitch = 0.95f;
		else if(s == TrickSoundType.fast)
			trickWhoosh.pitch = 1.05f;

		trickWhoosh.Play();
	}
	
	void EndOfLevelSound ()
	{
		// skidSoundPlayed limits this to one play per run, and it plays only when a challenge was
		// completed or the high score beaten.
		if(bikeState.hasFinishedLevel && !skidSoundPlayed && bikeState.hasCompletedAnyChallengeOrBeatenHighScore)
		{
			endOfLevelSound.Play();
			skidSoundPlayed = true;
		}
	}
	
	void FreewheelNoise ()
	{
		// Starting at volume 0 keeps the loop silent until the speed-based volume below takes
		// over.
		if(!freewheelNoise.isPlaying && !GameManager.Instance.isPaused)
		{
			freewheelNoise.Play();
			freewheelNoise.volume = 0;
		}
		else if(freewheelNoise.volume != 0 && GameManager.Instance.isPaused)
		{
			freewheelNoise.Pause();
		}
		
		if(!bikeState.hasCrashed && !bikeState.bwInAir && !bikeState.hasFinishedLevel)
		{
			// Volume is speed/500, capped at 0.03, so 10 gives 0.02 and 20 hits the cap. With the
			// back wheel airborne it fades by 0.001 per frame down to 0.015, and after the finish
			// down to 0.
			freewheelNoise.volume = GetComponent<Rigidbody>().velocity.magnitude / 500;
			if(freewheelNoise.volume > 0.03f) freewheelNoise.volume = 0.03f;
		}
		else if(bikeState.hasCrashed)
		{
			freewheelNoise.volume = 0;
		}
		else if(bikeState.hasFinishedLevel && freewheelNoise.volume > 0)
		{
			freewheelNoise.volume -= 0.001f;
		}
		else if(freewheelNoise.volume > 0.015f)
		{
			freewheelNoise.volume -= 0.001f;
		}
	}
	
	void WheelNoise ()
	{
		if((!bikeState.bwInAir || !bikeState.fwInAir) && !bikeState.hasFinishedLevel && !wheelNoise.isPlaying && bikeState.isActive && !bikeState.hasCrashed && !GameManager.Instance.isPaused)
		{
			wheelNoise.Play();
		}
		else if(wheelNoise.volume != 0 && GameManager.Instance.isPaused)
		{
			wheelNoise.Pause();
		}
		else if(bikeState.hasFinishedLevel && wheelNoise.volume > 0)
		{
			wheelNoise.volume -= 0.001f;
		}
		else if(bikeState.bwInAir && bikeState.fwInAir && !bikeState.hasCrashed && wheelNoise.volume > 0.002f)
		{
			// With both wheels up, the volume fades by 0.007 per frame and the pitch falls back
			// toward 1.
			wheelNoise.volume -= 0.007f;
			if(wheelNoise.pitch > 1)
			{
				wheelNoise.pitch -= 0.01f;
			}
		}
		else if(bikeState.hasCrashed)
		{
			wheelNoise.volume = 0;
		}
		
		if(!bikeState.bwInAir || !bikeState.fwInAir) //onTheGround
		{
			if(!bikeState.hasCrashed && !bikeState.hasFinishedLevel)
			{
				// On the ground, volume is speed/400 capped at 0.03, and pitch rises with vertical
				// velocity, e.g. a velocity.y of 15 gives pitch 1.1.
				wheelNoise.volume = GetComponent<Rigidbody>().velocity.magnitude / 400;
				if(wheelNoise.volume > 0.03f) wheelNoise.volume = 0.03f;
				wheelNoise.pitch = 1 + (bikeState.velocity.y / 150);
			}
		}		
	}
	
	void GrindNoise ()
	{
		if(grindSound.volume != 0 && GameManager.Instance.isPaused)
		{
			grindSound.Pause();
		}
		
		// The grind loop runs whenever bpInAir or fpInAir is false; it plays at grindVolume and
		// goes silent when both are true or after a crash.
		if((!bikeState.bpInAir || !bikeState.fpInAir) && !grindSound.isPlaying && bikeState.isActive && !GameManager.Instance.isPaused)
		{
			grindSound.Play();
		}	
		else if((!bikeState.bpInAir || !bikeState.fpInAir) && bikeState.isActive && !bikeState.hasCrashed)
		{
			grindSound.volume = grindVolume;
		}
		else if((bikeState.bpInAir && bikeState.fpInAir) || bikeState.hasCrashed)
		{
			if(grindSound.volume != 0) grindSound.volume = 0;
		}
	}

	public void PlayHitNoiseAtVolume(float vol)
	{
		bikeHitNoise.volume = vol;
		bikeHitNoise.Play();
	}

	public void Crash()
	{
		if(enabled)
		{			
			// Repeat crashes before Reset play at half the pitch and half the volume of the first.
			if(crashSoundPlayed)
			{
				crashSound.pitch = 0.5f;
				crashSound.volume = 0.1f;
			}
			else
			{
				crashSound.pitch = 1;
				crashSound.volume = 0.2f;
			}
			crashSoundPlayed = true;

			crashSound.Play();
		}
	}
}
