using UnityEngine;

/// <summary>
/// Gap challenge trigger. The gap counts as cleared only if all four contact points stay airborne
/// from entering the volume until leaving it.
/// </summary>
public class ClearTheGapController : MonoBehaviour
{
    bikeState bikeState;
    challengeController challengeController;
    bool isGapping;
    public int gapID;
    bool isInGapArea;

    void Start()
    {
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
    }


    void OnTriggerEnter(Collider col)
    {
        // The first collider entering starts an attempt and reports this gap's ID; the bike's other
        // colliders following it in do not undo a failure.
        if (!isInGapArea)
        {
            isGapping = true;
            challengeController.SetGapID(gapID);
        }
        isInGapArea = true;
    }

    void OnTriggerExit()
    {
        isInGapArea = false;
        if (isGapping)
        {
            challengeController.GapCleared();
        }
    }

    void Update()
    {
        if (isInGapArea && isGapping)
        {
            // The first ground contact fails the attempt once. Clearing isGapping stops repeat
            // failure reports and the cleared report on exit.
            if (!bikeState.fwInAir || !bikeState.bwInAir || !bikeState.fpInAir || !bikeState.bpInAir)
            {
                isGapping = false;
                challengeController.GapNotCleared();
            }
        }
    }
}
