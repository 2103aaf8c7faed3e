using UnityEngine.UI;
using UnityEngine;

public class debugObjectsController : MonoBehaviour
    {
        bikeState bikeState;
		public Material debugMaterial;
		bool isRed;
        Text debugText1;

		void Start () {
            // bikeState must be on this same object.
            bikeState = transform.GetComponent<bikeState>();
            debugText1 = GameObject.Find("Debug Text").GetComponent<Text>();
		}
		
        //called every frame
		void Update () {
			// isRed holds the last colour, so the material is written only when pumping changes.
			if(bikeState.isPumping && !isRed) {
                debugMaterial.color = Color.red;
                isRed = true;
			} else if(!bikeState.isPumping && isRed) {
                debugMaterial.color = Color.blue;
                isRed = false;
			}

            // Later checks overwrite earlier ones, so ON MANUAL PAD wins when several are true.
            // The text stays unchanged when none are.
            if (bikeState.isIcepicking)
            {
                debugText1.text = "ICEPICK";
            }

            if (bikeState.isNosepicking)
            {
                debugText1.text = "NOSEPICK";
            }

            if (bikeState.isManualling)
            {
                debugText1.text = "MANUALLING";
            }

            if (bikeState.isNoseManualling)
            {
                debugText1.text = "NOSE MANUALLING";
            }

            if (bikeState.isOnManualPad)
            {
                debugText1.text = "ON MANUAL PAD";
            }
        }
	}
