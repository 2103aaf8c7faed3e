/*
 * Shows the bikeState on this same object for debugging: a shared material turns red while pumping
 * and back to blue when pumping stops, and a UI text names the current trick state.
 */
using UnityEngine.UI;
using UnityEngine;

public class debugObjectsController : MonoBehaviour
    {
        bikeState bikeState;
		public Material debugMaterial;
		bool isRed;
        Text debugText;

		void Start () {
            bikeState = transform.GetComponent<bikeState>();
            debugText = GameObject.Find("Debug Text").GetComponent<Text>();
		}
		
        //called every frame
		void Update () {
			// The isRed flag means the colour is written only when pumping changes, not every
			// frame.
			if(bikeState.isPumping && !isRed) {
                debugMaterial.color = Color.red;
                isRed = true;
			} else if(!bikeState.isPumping && isRed) {
                debugMaterial.color = Color.blue;
                isRed = false;
			}

            // Checks run in order and each one overwrites the text, so the last true state wins;
            // when none is true, the old text stays.
            if (bikeState.isIcepicking)
            {
                debugText.text = "ICEPICK";
            }

            if (bikeState.isNosepicking)
            {
                debugText.text = "NOSEPICK";
            }

            if (bikeState.isManualling)
            {
                debugText.text = "MANUALLING";
            }

            if (bikeState.isNoseManualling)
            {
                debugText.text = "NOSE MANUALLING";
            }

            if (bikeState.isOnManualPad)
            {
                debugText.text = "ON MANUAL PAD";
            }
        }
	}
