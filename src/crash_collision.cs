/*
 * Detects crashes for one collider of the player bike. When another collider enters this trigger
 * while the bike is active, not pedalling, not crashed and not finished, certain layers send
 * PlayerCrashed up the hierarchy. They also record on the shared bikeState what was hit and where.
 * SetCrashType chooses the crash type from this object's own name, and SetCrashLayer chooses the
 * surface from the other collider's layer.
 */
using UnityEngine;


public class crash_collision : MonoBehaviour
    {
        //======================================
        // INITIALIZATION
        //======================================
        bikeState bikeState;
        bool glitchModeEnabled;
        public bool ignoreRails;

        void Start()
        {
            bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();

            // The preference is read only once in Start, so changing it mid-level has no effect
            // here.
            if (PlayerPrefs.GetInt("glitchModeEnabled") == 1)
            {
                glitchModeEnabled = true;
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (bikeState.hasCrashed == false && bikeState.isActive == true && !bikeState.isPedalling && !bikeState.hasFinishedLevel)
            {
                // Layers 13, 18 and 12 always count as a crash; layer 9 counts only when neither
                // ignoreRails nor glitch mode is set.
                if (col.gameObject.layer == 13 || col.gameObject.layer == 18 || col.gameObject.layer == 12)
                {
                    // SendMessageUpwards runs its receivers immediately, so they see the crash
                    // type and surface from before these next two calls update them.
                    SendMessageUpwards("PlayerCrashed", SendMessageOptions.DontRequireReceiver);
                    SetCrashType();
                    SetCrashLayer(col.gameObject.layer);
                }
                else if (col.gameObject.layer == 9 && !ignoreRails && !glitchModeEnabled)
                {
                    SendMessageUpwards("PlayerCrashed", SendMessageOptions.DontRequireReceiver);
                    SetCrashType();
                    SetCrashLayer(col.gameObject.layer);
                }
            }
        }

        /// <summary>
        /// Layer 9 maps to the grind surface; every other crashing layer, for example 13, maps to
        /// general.
        /// </summary>
        void SetCrashLayer(int layer)
        {
            if (layer == 9)
            {
                bikeState.crashSurface = CrashSurface.grind;
            }
            else
            {
                bikeState.crashSurface = CrashSurface.general;

            }
        }

    void SetCrashType()
    {
        // Names are compared exactly, so a collider with any other name falls through to the
        // general type and leaves the particle position unchanged.
        if (gameObject.name == "rider_collider")
        {
            bikeState.crashType = CrashType.general;
        }
        else if (gameObject.name == "handlebar_collider")
        {
            bikeState.crashType = CrashType.handlebars;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else if (gameObject.name == "front_wheel_crash_trigger")
        {
            bikeState.crashType = CrashType.frontwheel;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else if (gameObject.name == "rear_wheel_crash_trigger")
        {
            bikeState.crashType = CrashType.backwheel;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else if (gameObject.name == "frame_collider_trigger")
        {
            bikeState.crashType = CrashType.frame;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else if (gameObject.name == "Left_Foot" || gameObject.name == "Right_Foot")
        {
            bikeState.crashType = CrashType.feet;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else if(gameObject.name == "head_collider")
        {
            bikeState.crashType = CrashType.head;
            bikeState.crashParticlesPosition = gameObject.transform.position;
        }
        else
        {
            bikeState.crashType = CrashType.general;
        }
    }
    }
