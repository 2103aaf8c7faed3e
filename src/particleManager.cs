/*
 * Drives the pump smoke trails every frame from the player's bike state flags, and on request
 * plays crash particles and crash audio at a spot picked from the crash type and surface. Start
 * looks up the two trails, both crash particle systems and the player's bikeState and
 * AudioController by scene object name, so Update and CrashBike only work once Start has run.
 * Update switches trail emission on or off each frame, while CrashBike and Reset are triggered
 * from outside.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class particleManager : MonoBehaviour {

    private SmokeTrail airPumpTrail, groundPumpTrail;
    /// <summary>
    /// Set true in Start and never changed here, so the ground trail is updated every frame.
    /// </summary>
    private bool shouldHaveGroundTrail;
    private ParticleSystem crashParticles, sparkCrashParticles;
    private bikeState bikeState;
    private AudioController audioController;

	// Use this for initialization
	void Start () {
        airPumpTrail = GameObject.Find("Air Pump Trail").GetComponent<SmokeTrail>();
        groundPumpTrail = GameObject.Find("Ground Pump Trail").GetComponent<SmokeTrail>();
        crashParticles = GameObject.Find("CFXM4 Drill Ground Hit (NO COLLISION)").GetComponent<ParticleSystem>();
        sparkCrashParticles = GameObject.Find("CFXM4 Sparks Explosion").GetComponent<ParticleSystem>();
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        audioController = GameObject.Find("2. P3 Player").GetComponent<AudioController>();
        shouldHaveGroundTrail = true;
    }

    public void Reset()
    {
        // Only the ground trail is cleared; the air trail has no clear step and just follows its
        // Emit flag in Update.
        groundPumpTrail.ClearSystem(true);
    }

    public void CrashBike()
    {
        // Every branch below assigns this, so the zero vector is never used.
        Vector3 particlePosition = new Vector3();

        //place the particles where appropriate
        if (bikeState.crashType == CrashType.general || bikeState.crashType == CrashType.none)
        {
            // General or no crash type puts the effect one unit below this object, e.g. an object
            // at y = 3 gives particles at y = 2.
            particlePosition = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);
        }
        else if (bikeState.crashSurface == CrashSurface.grind)
        {
            // A grind surface with any other crash type goes half a unit below this object
            // instead.
            particlePosition = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
        }
        else
        {
            // All other cases use the contact point stored in bikeState, lowered by 0.25.
            particlePosition = new Vector3(bikeState.crashParticlesPosition.x, bikeState.crashParticlesPosition.y - 0.25f, bikeState.crashParticlesPosition.z);
        }

        //clear out any leftover particles or we see odd artifacts
        crashParticles.Clear();
        //activate and play main crash particles
        if(bikeState.crashSurface == CrashSurface.general)
        {
            // Only the general and grind surfaces play an effect; any other surface plays no
            // particles and no crash sound.
            crashParticles.transform.position = particlePosition;
            crashParticles.gameObject.SetActive(true);
            crashParticles.Play();
            audioController.Crash();
        }
        else if(bikeState.crashSurface == CrashSurface.grind)
        {
            sparkCrashParticles.transform.position = particlePosition;
            sparkCrashParticles.gameObject.SetActive(true);
            sparkCrashParticles.Play();
            audioController.Crash();
        }
    }
	
	// Update is called once per frame
	void Update () {

        //Emit air smoke
        if (bikeState.isPumping && bikeState.fpInAir && bikeState.bpInAir && bikeState.fwInAir && bikeState.bwInAir && !bikeState.hasCrashed)
        {
            // Air smoke needs pumping, all four in-air flags set and no crash.
            airPumpTrail.Emit = true;
        }
        else
        {
            airPumpTrail.Emit = false;
        }

        //Emit ground smoke
        if(shouldHaveGroundTrail)
        {
            // Ground smoke checks only the back wheel, so it still emits when the front wheel is
            // in the air.
            if (bikeState.isPumping && !bikeState.bwInAir && !bikeState.hasCrashed)
            {
                groundPumpTrail.Emit = true;
            }
            else
            {
                groundPumpTrail.Emit = false;
            }
        } 
	}
}
