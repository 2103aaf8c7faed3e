/*
 * Sets this object's uniform local scale: 0.9 when asked for exactly 0.9, and 0.7 for any other
 * value.
 */
using UnityEngine;

public class menuButtonsScaleAndPosition : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    void ScaleButtons(float scale) {
        if(scale == 0.9f) {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else {
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }

    /// <summary>
    /// Both branches pass 0.8, which does not equal 0.9, so the scale becomes 0.7.
    /// </summary>
    void CalculateScreenWidth() {
        if(Application.isEditor) {
            ScaleButtons(0.8f);
        }
        else {
            ScaleButtons(0.8f);
        }
    }
}
