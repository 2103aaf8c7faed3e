/*
 * Keeps a physics ragdoll hidden and frozen until it is swapped in for the animated body. Start
 * pairs eleven source bones with eleven same-named "_" bones and their rigidbodies, records the
 * ragdoll's starting pose, then hides it. EnableRagdoll copies the live source pose onto the
 * ragdoll and lets physics run, while DisableRagdoll freezes it, restores the recorded pose and
 * hides it again. Index i means the same bone in every array, so the lookup order must match
 * across them.
 */
using UnityEngine;

public class PlayerRagdollController : MonoBehaviour
{
    public GameObject targetRagdollParent;
    public Rigidbody targetRigidbodyRoot;

    private Transform[] sourceTransforms;
    private Transform[] targetTransforms;
    private Rigidbody[] targetRigidbodies;
    private Vector3[] resetPosition;
    private Quaternion[] resetRotation;

    public Transform head;
    // Start is called before the first frame update
    void Start()
    {
        sourceTransforms = new Transform[11];
        sourceTransforms[0] = GameObject.Find("HipControl").transform;
        sourceTransforms[1] = GameObject.Find("Left_Hip").transform;
        sourceTransforms[2] = GameObject.Find("Right_Hip").transform;
        sourceTransforms[3] = GameObject.Find("Left_Knee").transform;
        sourceTransforms[4] = GameObject.Find("Right_Knee").transform;
        sourceTransforms[5] = GameObject.Find("SpineB").transform;
        sourceTransforms[6] = GameObject.Find("Left_Shoulder").transform;
        sourceTransforms[7] = GameObject.Find("Right_Shoulder").transform;
        sourceTransforms[8] = GameObject.Find("Left_Elbow").transform;
        sourceTransforms[9] = GameObject.Find("Right_Elbow").transform;
        sourceTransforms[10] = GameObject.Find("Head").transform;

        targetTransforms = new Transform[11];
        // GameObject.Find only returns active objects, so the ragdoll must still be active here;
        // it is deactivated only further down.
        targetTransforms[0] = GameObject.Find("HipControl_").transform;
        targetTransforms[1] = GameObject.Find("Left_Hip_").transform;
        targetTransforms[2] = GameObject.Find("Right_Hip_").transform;
        targetTransforms[3] = GameObject.Find("Left_Knee_").transform;
        targetTransforms[4] = GameObject.Find("Right_Knee_").transform;
        targetTransforms[5] = GameObject.Find("SpineB_").transform;
        targetTransforms[6] = GameObject.Find("Left_Shoulder_").transform;
        targetTransforms[7] = GameObject.Find("Right_Shoulder_").transform;
        targetTransforms[8] = GameObject.Find("Left_Elbow_").transform;
        targetTransforms[9] = GameObject.Find("Right_Elbow_").transform;
        targetTransforms[10] = GameObject.Find("Head_").transform;

        targetRigidbodies = new Rigidbody[11];
        targetRigidbodies[0] = GameObject.Find("HipControl_").GetComponent<Rigidbody>();
        targetRigidbodies[1] = GameObject.Find("Left_Hip_").GetComponent<Rigidbody>();
        targetRigidbodies[2] = GameObject.Find("Right_Hip_").GetComponent<Rigidbody>();
        targetRigidbodies[3] = GameObject.Find("Left_Knee_").GetComponent<Rigidbody>();
        targetRigidbodies[4] = GameObject.Find("Right_Knee_").GetComponent<Rigidbody>();
        targetRigidbodies[5] = GameObject.Find("SpineB_").GetComponent<Rigidbody>();
        targetRigidbodies[6] = GameObject.Find("Left_Shoulder_").GetComponent<Rigidbody>();
        targetRigidbodies[7] = GameObject.Find("Right_Shoulder_").GetComponent<Rigidbody>();
        targetRigidbodies[8] = GameObject.Find("Left_Elbow_").GetComponent<Rigidbody>();
        targetRigidbodies[9] = GameObject.Find("Right_Elbow_").GetComponent<Rigidbody>();
        targetRigidbodies[10] = GameObject.Find("Head_").GetComponent<Rigidbody>();

        resetPosition = new Vector3[11];
        resetRotation = new Quaternion[11];
        
        // The world-space pose is captured now, before physics has ever moved the ragdoll, so it
        // serves as the rest pose DisableRagdoll returns to.
        for (int i = 0; i < targetRigidbodies.Length; i++)
        {
            resetPosition[i] = targetTransforms[i].position;
            resetRotation[i] = targetTransforms[i].rotation;
        }
        
        targetRagdollParent.SetActive(false);
        // This runs after the reset arrays are filled, because DisableRagdoll writes them back
        // onto the ragdoll bones.
        DisableRagdoll();
        
        if(GameManager.Instance.bigHeadModeEnabled)
            head.localScale = new Vector3(1.85f, 1.85f, 1.85f);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so EnableRagdoll runs again each frame
        // and keeps re-snapping the ragdoll to the source pose with zero velocity.
        if (Input.GetKey(KeyCode.Backspace))
        {
            EnableRagdoll(Vector3.zero, Vector3.zero);
        }
    }

    public void EnableRagdoll(Vector3 velocity, Vector3 angularVelocity)
    {
        targetRagdollParent.SetActive(true);

        for (int i = 0; i < sourceTransforms.Length; i++)
        {
            // Turning off kinematic hands each bone to physics, and interpolation smooths its
            // rendered motion between physics steps.
            targetRigidbodies[i].interpolation = RigidbodyInterpolation.Interpolate;
            targetRigidbodies[i].isKinematic = false;
            // Setting Rigidbody position and rotation moves each bone straight onto the matching
            // animated bone.
            targetRigidbodies[i].position = sourceTransforms[i].position;
            targetRigidbodies[i].rotation = sourceTransforms[i].rotation;
        }
        // Only the root rigidbody gets the launch, scaled by three, so a velocity of (2, 0, 0)
        // becomes (6, 0, 0).
        targetRigidbodyRoot.velocity = velocity * 3f;
        targetRigidbodyRoot.angularVelocity = angularVelocity * 3f;
    }

    public void DisableRagdoll()
    {
        for (int i = 0; i < targetRigidbodies.Length; i++)
        {
            // Kinematic bodies are not moved by physics, so the restored rest pose below stays put
            // while hidden.
            targetRigidbodies[i].interpolation = RigidbodyInterpolation.None;
            targetRigidbodies[i].isKinematic = true;
            
            targetTransforms[i].position = resetPosition[i];
            targetTransforms[i].rotation = resetRotation[i];
        }

        // Hiding comes last, after every bone has been frozen and reset.
        targetRagdollParent.SetActive(false);
    }
}
