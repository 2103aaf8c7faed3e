/*
 * Plays a hit sound whose volume grows with impact speed, but only once the player's bike state
 * reports a crash.
 */
using UnityEngine;

public class BikeHitAudioController : MonoBehaviour {

    AudioController audioController;
    bikeState bikeState;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("2. P3 Player").GetComponent<AudioController>();
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
	}

    private void OnCollisionEnter(Collision collision)
    {
        if (bikeState.hasCrashed) {
            // Volume is squared speed over 100, capped at 0.25: a 3 m/s impact gives 0.09.
            float collisionVolume = collision.relativeVelocity.sqrMagnitude / 100f;

            if (collisionVolume > 0.25f)
            {
                collisionVolume = 0.25f;
            }

            audioController.PlayHitNoiseAtVolume(collisionVolume);
        }
    }
}
