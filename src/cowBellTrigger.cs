/*
 * Rings a cowbell once per reset. On the first trigger entry while the player bike is active, not
 * pedalling and not crashed, it pushes the parent rigidbody along X, reports the entering object's
 * layer to the challenge controller and plays its sound. Reset re-arms it and settles the parent
 * body.
 */
using UnityEngine;


public class cowBellTrigger : MonoBehaviour
    {
        //======================================
        // HIDDEN VARIABLES
        //======================================
        bikeState bikeState;
        Rigidbody rb;
        challengeController challengeController;
        AudioSource cowbellNoise;

        //Private
        bool hasBeenRung;

        //======================================
        // INITIALIZATION
        //======================================
        void Start()
        {
            bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
            challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
            rb = transform.parent.GetComponent<Rigidbody>();
            cowbellNoise = GetComponent<AudioSource>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (!hasBeenRung && !bikeState.hasCrashed)
            {
                if (bikeState.isActive && !bikeState.isPedalling)
                {
                    // Set before the other effects, so further entries are ignored until Reset is
                    // called.
                    hasBeenRung = true;
                    rb.AddForce(30, 0, 0);
                    challengeController.CowBellRung(col.gameObject.layer);

                    cowbellNoise.Play();
                }
            }
        }


        public void Reset()
        {
            hasBeenRung = false;
            // Sleeping clears leftover motion from the push before the rotation is zeroed.
            rb.Sleep();
            rb.transform.eulerAngles = Vector3.zero;
        }

}
