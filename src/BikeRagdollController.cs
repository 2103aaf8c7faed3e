using UnityEngine;

/// <summary>
/// The bike's half of the crash ragdoll: puts the ragdoll bike where the live bike is and lets it
/// fly with the bike's motion, and puts it away again, as PlayerRagdollController does for the
/// rider.
/// </summary>
public class BikeRagdollController : MonoBehaviour
{
    public GameObject targetRagdollParent;
    public Rigidbody targetRigidbodyRoot;
    public Transform sourceBike;

    private Vector3 resetPosition;
    private Quaternion resetRotation;

    void Start()
    {
        resetPosition = targetRigidbodyRoot.position;
        resetRotation = targetRigidbodyRoot.rotation;

        targetRagdollParent.SetActive(false);
        DisableRagdoll();
    }

    public void EnableRagdoll(Vector3 velocity, Vector3 angularVelocity)
    {
        // Activate first, because rigidbodies under an inactive object are not simulated.
        targetRagdollParent.SetActive(true);

        targetRigidbodyRoot.interpolation = RigidbodyInterpolation.Interpolate;
        targetRigidbodyRoot.isKinematic = false;
        targetRigidbodyRoot.position = sourceBike.position;
        targetRigidbodyRoot.rotation = sourceBike.rotation;
        targetRigidbodyRoot.velocity = velocity;
        targetRigidbodyRoot.angularVelocity = angularVelocity;
    }

    public void DisableRagdoll()
    {
        targetRigidbodyRoot.interpolation = RigidbodyInterpolation.None;
        targetRigidbodyRoot.isKinematic = true;
        targetRigidbodyRoot.velocity = Vector3.zero;
        targetRigidbodyRoot.angularVelocity = Vector3.zero;
        targetRigidbodyRoot.position = resetPosition;
        targetRigidbodyRoot.rotation = resetRotation;

        targetRagdollParent.SetActive(false);
    }
}
