/*
 * Adds a second, head-type crash effect after a crash. Once the bike has crashed, a 0.7 s timer
 * arms a flag, and the next hit of the Head or SpineB part on anything outside layer 9 while
 * HipControl moves faster than 7 records a head crash, calls particleManager.CrashBike and
 * disarms. The flags are static, so all instances share one timer and one shot per crash, and they
 * reset when the bike becomes inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtraCrashParticlesController : MonoBehaviour
{
    bikeState bikeState;
    particleManager pManager;
    static bool followupTimerStarted;
    static bool followupParticleEnabled = false;

    Rigidbody playerRigidbody;

    void Start()
    {
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        pManager = GameObject.Find("2. P3 Player").GetComponent<particleManager>();
        playerRigidbody = GameObject.Find("HipControl").GetComponent<Rigidbody>();
    }

    void Update()
    {
        // The timer flag stops other instances from starting more timers. After the shot fires it
        // stays set, so no new timer starts until the reset below.
        if (bikeState.hasCrashed && !followupParticleEnabled && !followupTimerStarted)
        {
            followupTimerStarted = true;
            StartCoroutine("FollowUpParticleTimer");
        }
        else if (!bikeState.isActive && followupTimerStarted)
        {
            followupParticleEnabled = false;
            followupTimerStarted = false;
        }
    }

    IEnumerator FollowUpParticleTimer()
    {
        yield return new WaitForSeconds(.7f);
        followupParticleEnabled = true;
    }

    void OnCollisionEnter(Collision col)
    {
        if (name == "Head" || name == "SpineB")
        {
            if (followupParticleEnabled)
                if (col.gameObject.layer != 9) { 
                    // Speed is read from the HipControl rigidbody, not from the part that
                    // collided.
                    if (playerRigidbody.velocity.magnitude > 7)
                    {
                        bikeState.crashSurface = CrashSurface.general;
                        bikeState.crashType = CrashType.head;
                        bikeState.crashParticlesPosition = gameObject.transform.position;
                        pManager.CrashBike();
                        followupParticleEnabled = false;
                    }
                }
        }
    }
}
