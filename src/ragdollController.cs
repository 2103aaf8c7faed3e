/*
 * Switches the rider and bike between the animated rig and a physics ragdoll, and back again.
 * Start records the local pose of every rider and bike transform, along with the player's
 * position, rotation, drag and mass. It also caches the ragdoll's bodies and colliders and puts
 * everything into the riding state. EnableRagdoll detaches the rider and handlebars, hinges the
 * handlebars to the player body and hands the bones to physics with the player's velocity.
 * ApplyCrashForce or ApplyBailForce then pushes them apart. DisableRagdoll reverses all this,
 * restores the recorded poses and settles the physics over the next fixed steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ragdollController : MonoBehaviour {

    public GameObject ragdoll, bike, ragdollRoot, playerObj, riderAndBike, riderAnims, centerOfGravity;
    public PhysicMaterial crashMaterial, bailMaterial, normalMaterial;
    private GameObject bikeFrontEnd, bikeFrontEndParent;
    /// <summary>
    /// Filled in Start from the ragdoll's children; each foreach below casts the elements to the
    /// concrete type it asked for.
    /// </summary>
    private Component[] ragdollJoints, ragdollBoxColliders, ragdollCapsuleColliders, ragdollSphereColliders;
    private signController signController;
    private bikeState bikeState;
    private GameObject frontWheel, backWheel;
    public GameObject riderRoot;
    /// <summary>
    /// The player body's drag and mass as read in Start, written back by DisableRagdoll.
    /// </summary>
    private float angDrag, mass;
    private CapsuleCollider riderCollider;
    private Vector3 initialPlayerPos, initialPlayerRot;
    /// <summary>
    /// Local pose of every transform, keyed by the transform, read by ResetRiderPosition and
    /// ResetBikePosition.
    /// </summary>
    private Dictionary<Transform, Vector3> initialRiderPositions, initialBikePositions;
    private Dictionary<Transform, Quaternion> initialRiderRotations, initialBikeRotations;
    private RagdollPose armsUpPose, balledUpPose, spreadEaglePose;

	// Use this for initialization
	void Start () {
        // Must run before DisableRagdoll below, which reads these dictionaries and the initial
        // player position; otherwise it would find them null.
        RecordRiderStartPosition();
        RecordBikeStartPosition();

        initialPlayerPos = transform.position;
        initialPlayerRot = transform.eulerAngles;

		// GetComponentsInChildren skips inactive objects by default, so bones under inactive
		// objects are never switched.
		ragdollJoints = ragdoll.GetComponentsInChildren <Rigidbody>();
        ragdollBoxColliders = ragdoll.GetComponentsInChildren<BoxCollider>();
        ragdollCapsuleColliders = ragdoll.GetComponentsInChildren<CapsuleCollider>();
        ragdollSphereColliders = ragdoll.GetComponentsInChildren<SphereCollider>();
        bikeState = transform.GetComponent<bikeState>();
        frontWheel = GameObject.Find("front_wheel_collider");
        backWheel = GameObject.Find("rear_wheel_collider");
        bikeFrontEnd = GameObject.Find("bike_mdl_p2_HandelBars");
        bikeFrontEndParent = GameObject.Find("bike_mdl_p2_Base");
        riderCollider = GameObject.Find("rider_collider").GetComponent<CapsuleCollider>();
        // Read before DisableRagdoll, which writes the same values back, so the riding state keeps
        // the body's authored drag and mass.
        angDrag = playerObj.GetComponent<Rigidbody>().angularDrag;
        mass = playerObj.GetComponent<Rigidbody>().mass;

        DisableRagdoll();
		DisableColliders();
        DisableRigidbodies();
    }

    void SetupRagdollPoses()
    {
    }

	public void DisableRigidbodies() {
		foreach(Rigidbody rb in ragdollJoints) {
            // Bodies stop colliding but keep their kinematic setting; SetKinematicNextFixedStep is
            // what makes them kinematic.
            rb.detectCollisions = false;
		}
	}
	
	public void DisableColliders() {
		foreach(BoxCollider c in ragdollBoxColliders) {
            // Feet boxes, rider_collider and head_collider stay enabled while riding; every other
            // ragdoll collider is switched off.
            if (c.gameObject.name != "Left_Foot" && c.gameObject.name != "Right_Foot")
            {
                c.enabled = false;
            }
		}

        foreach (CapsuleCollider c in ragdollCapsuleColliders)
        {
            if (c.gameObject.name != "rider_collider")
            {
                c.enabled = false;
            }
        }

        foreach (SphereCollider c in ragdollSphereColliders)
        {
            if (c.gameObject.name != "head_collider")
            {
                c.enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns on every collider, including the ones DisableColliders leaves alone.
    /// </summary>
    public void EnableColliders()
    {
        foreach (BoxCollider c in ragdollBoxColliders)
        {
            c.enabled = true;
        }

        foreach (CapsuleCollider c in ragdollCapsuleColliders)
        {
            c.enabled = true;
        }

        foreach (SphereCollider c in ragdollSphereColliders)
        {
            c.enabled = true;
        }
    }
	
    public void EnableRagdoll(int type)
    {
        EnableColliders();
        // Type 1 gives the wheels the crash material and type 2 the bail material; any other value
        // leaves their current material.
        if(type == 1)
        {
            frontWheel.GetComponent<Collider>().material = crashMaterial;
            backWheel.GetComponent<Collider>().material = crashMaterial;
        }
        else if(type == 2)
        {
            frontWheel.GetComponent<Collider>().material = bailMaterial;
            backWheel.GetComponent<Collider>().material = bailMaterial;
        }

        //stop the animation and detach riderRoot and bikeFE from main structure
        riderAnims.GetComponent<Animation>().Stop();

        // Cleared again in DisableRagdoll.
        bikeState.isRagdoll = true;
        //don't have the capsule collider enabled while in the air to keep from getting in the way 
        riderCollider.enabled = false;
		// Unparenting lets the rider and handlebars move on their own; DisableRagdoll puts them
		// back under riderAndBike and bikeFrontEndParent.
		riderRoot.transform.parent = null;
        bikeFrontEnd.transform.parent = null;

        // DisableRagdoll destroys this Rigidbody and HingeJoint, so each enable and disable pair
        // leaves the handlebar object as it was.
        bikeFrontEnd.AddComponent<Rigidbody>();
        bikeFrontEnd.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        bikeFrontEnd.AddComponent<HingeJoint>();
        bikeFrontEnd.GetComponent<HingeJoint>().connectedBody = transform.GetComponent<Rigidbody>();
        // Joint axes are in the handlebars' local space: mostly vertical, tilted back along z.
        bikeFrontEnd.GetComponent<HingeJoint>().axis = new Vector3(0, 1, -0.3f);

        // Temporary collider, destroyed again in DisableRagdoll.
        BoxCollider tempCOG = centerOfGravity.AddComponent<BoxCollider>();
        //size it to allow it to not smash the bike
        tempCOG.size = new Vector3(0.01f, 0.01f, 0.01f);

        // Heavy and slow to spin while ragdolled; ResetPhysicsNextFixedStep later overwrites both
        // values.
        GetComponent<Rigidbody>().mass = 40;
        GetComponent<Rigidbody>().angularDrag = 50;

        // Foot ball bodies are skipped and keep colliding off.
        foreach(Rigidbody rb in ragdollJoints) {

            //ignore feet balls
            if (rb.gameObject.name != "Left_FootBall" && rb.gameObject.name != "Right_FootBall")
            {
                //do the switch
                rb.detectCollisions = true;

                // The position is read before isKinematic is cleared and passed to MovePosition,
                // so each bone starts where the animation left it. Copying the player's velocity
                // makes it carry on with the bike's motion.
                Vector3 bonePosition = rb.transform.position;
                rb.isKinematic = false;
                rb.MovePosition(bonePosition);
                rb.velocity = playerObj.GetComponent<Rigidbody>().velocity;
                rb.angularVelocity = playerObj.GetComponent<Rigidbody>().angularVelocity;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
            }
        }
    }

    /// <summary>
    /// Spins the player around its right axis and makes it light and loose. Dropping every
    /// constraint lets it leave the locked plane, and DisableRagdoll locks it again.
    /// </summary>
    public void ApplyCrashForce()
    {
        //add forward force to rider and bike to simulate still moving (enough to get it out of the area with the collider bubbles)
        playerObj.GetComponent<Rigidbody>().AddTorque(playerObj.transform.right * 200);
        playerObj.GetComponent<Rigidbody>().angularDrag = .01f;
        playerObj.GetComponent<Rigidbody>().mass = 2;
        //free up position constraints
        playerObj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    public void ApplyBailForce()
    {
        // Pushes the rider root along -x with 2000 and the player along +x with 200, which drives
        // rider and bike apart. Constraints stay as they are, so the player keeps its locked axes.
        ragdollRoot.GetComponent<Rigidbody>().AddForce(-Vector3.right * 2000);

        //add forward force to rider and bike to simulate still moving (enough to get it out of the area with the collider bubbles)
        playerObj.GetComponent<Rigidbody>().AddForce(Vector3.right * 200);
        playerObj.GetComponent<Rigidbody>().angularDrag = .01f;
        playerObj.GetComponent<Rigidbody>().mass = 2;
    }

	public void DisableRagdoll() {
        //reparent root and handlebar objects
        riderRoot.transform.parent = riderAndBike.transform;
        // Destroy removes the components at the end of the frame, not at once.
        Destroy(bikeFrontEnd.GetComponent<HingeJoint>());
        Destroy(bikeFrontEnd.GetComponent<Rigidbody>());
        bikeFrontEnd.transform.parent = bikeFrontEndParent.transform;

        //destroy center of gravity 
        Destroy(centerOfGravity.GetComponent<BoxCollider>());

        //Reset everything so that it's frame perfect
        DisableColliders ();
		DisableRigidbodies ();

        // Runs after reparenting, so the stored local poses apply under the original parents.
        ResetRiderPosition();
        ResetBikePosition();

        // Puts the player back at the position and rotation recorded in Start.
        transform.position = initialPlayerPos;
        transform.eulerAngles = initialPlayerRot;

        bikeState.isRagdoll = false;
        frontWheel.GetComponent<Collider>().material = normalMaterial;
        backWheel.GetComponent<Collider>().material = normalMaterial;
        playerObj.GetComponent<Rigidbody>().angularDrag = angDrag;
        playerObj.GetComponent<Rigidbody>().mass = mass;
        riderCollider.enabled = true;

        //lock position once again
        playerObj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

        // Both coroutines wait one fixed step. ResetPhysicsNextFixedStep then sets angular drag to
        // 10 and mass to 2, replacing the values restored just above.
        StartCoroutine("SetKinematicNextFixedStep");
        StartCoroutine("ResetPhysicsNextFixedStep");
    }

    IEnumerator SetKinematicNextFixedStep()
    {
        //scary setting the velocity to zero
        yield return new WaitForFixedUpdate();
        foreach (Rigidbody rb in ragdollJoints)
        {
            // Velocities are zeroed only on bodies still simulating; every body then becomes
            // kinematic with interpolation off.
            if (rb.isKinematic == false)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
            rb.isKinematic = true;
            rb.interpolation = RigidbodyInterpolation.None;
        }
    }

    IEnumerator ResetPhysicsNextFixedStep()
    {
        yield return new WaitForFixedUpdate();
        // Resets this body's inertia to a unit tensor and its centre of mass to its origin.
        GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
        GetComponent<Rigidbody>().inertiaTensor = new Vector3(1, 1, 1);
        GetComponent<Rigidbody>().angularDrag = 10;
        GetComponent<Rigidbody>().drag = 0.1f;
        GetComponent<Rigidbody>().mass = 2;
        GetComponent<Rigidbody>().centerOfMass = Vector3.zero;
    }

    void RecordRiderStartPosition()
    {
        Transform[] trans = ragdoll.GetComponentsInChildren<Transform>();
        initialRiderPositions = new Dictionary<Transform, Vector3>();
        initialRiderRotations = new Dictionary<Transform, Quaternion>();
        foreach (Transform child in trans)
        {
            // The array includes the ragdoll object itself, so its own local pose is recorded and
            // restored as well.
            initialRiderPositions.Add(child, child.localPosition);
            initialRiderRotations.Add(child, child.localRotation);
        }
    }

    void RecordBikeStartPosition()
    {
        Transform[] trans = bike.GetComponentsInChildren<Transform>();
        initialBikePositions = new Dictionary<Transform, Vector3>();
        initialBikeRotations = new Dictionary<Transform, Quaternion>();
        foreach (Transform child in trans)
        {
            // As with the rider, the bike root itself is included.
            initialBikePositions.Add(child, child.localPosition);
            initialBikeRotations.Add(child, child.localRotation);
        }
    }

    void ResetRiderPosition()
    {
        foreach (KeyValuePair<Transform, Vector3> entry in initialRiderPositions)
        {
            // Local values are written per transform, so the order parents and children are
            // visited in doesn't change the result.
            entry.Key.localPosition = entry.Value;
        }

        foreach (KeyValuePair<Transform, Quaternion> entry in initialRiderRotations)
        {
            entry.Key.localRotation = entry.Value;
        }
    }

    void ResetBikePosition()
    {
        foreach (KeyValuePair<Transform, Vector3> entry in initialBikePositions)
        {
            entry.Key.localPosition = entry.Value;
        }

        foreach (KeyValuePair<Transform, Quaternion> entry in initialBikeRotations)
        {
            entry.Key.localRotation = entry.Value;
        }
    }
}
