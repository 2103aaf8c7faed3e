/*
 * Switches a rigidbody-driven rider between normal riding and separate player and bike ragdolls,
 * with the shared bikeState.isRagdoll flag recording which mode is active. Releasing T, or calling
 * EnableRagdoll, passes the current motion to both ragdolls, then one physics step later hides
 * playerRoot and freezes this body. DisableRagdoll clears the flag, turns off both ragdolls, shows
 * playerRoot and reapplies the fixed rigidbody settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P3RagdollController : MonoBehaviour
{
    BikeRagdollController bikeRagdoll;
    PlayerRagdollController playerRagdoll;

    public GameObject playerRoot;
    Rigidbody rb;

    bikeState bikeState;
    
    void Start()
    {
        bikeState = GetComponent<bikeState>();

        // Both objects are found by exact scene name, so renaming either makes this line throw.
        bikeRagdoll = GameObject.Find("2. Ragdoll Bike").GetComponent<BikeRagdollController>();
        playerRagdoll = GameObject.Find("2. Ragdoll Player").GetComponent<PlayerRagdollController>();
        rb = GetComponent<Rigidbody>();
        SetRigidbodyVals();
    }

    void SetRigidbodyVals()
    {
        // Fixed values replace the ones Unity would derive from the colliders, giving equal
        // resistance to rotation about every axis.
        rb.inertiaTensorRotation = Quaternion.identity;
        rb.inertiaTensor = new Vector3(1, 1, 1);
        rb.angularDrag = 10;
        rb.drag = 0.1f;
        rb.mass = 2;
        rb.centerOfMass = Vector3.zero;
    }

    private void FixedUpdate()
    {
        if (Input.GetKeyUp(KeyCode.T) && !bikeState.isRagdoll)
        {
            EnableRagdoll();
        }
    }
    public void EnableRagdoll()
    {
        bikeState.isRagdoll = true;
        // Velocities are read while the body still moves, so both ragdolls carry on the rider's
        // motion.
        Vector3 velocity = rb.velocity;
        Vector3 angularVelocity = rb.angularVelocity;
        playerRagdoll.EnableRagdoll(velocity, angularVelocity);
        bikeRagdoll.EnableRagdoll(velocity, angularVelocity);
        StartCoroutine("DisablePlayerAfterOneFrame");
    }

    IEnumerator DisablePlayerAfterOneFrame()
    {
        // Waiting one physics step lets the ragdolls start before the original body is hidden and
        // made kinematic.
        yield return new WaitForFixedUpdate();

        playerRoot.SetActive(false);
        rb.isKinematic = true;

    }

    public void DisableRagdoll()
    {
        bikeState.isRagdoll = false;
        playerRagdoll.DisableRagdoll();
        bikeRagdoll.DisableRagdoll();

        playerRoot.SetActive(true);

        SetRigidbodyVals();

    }

}
