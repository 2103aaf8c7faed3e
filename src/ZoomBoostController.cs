/*
 * Enables the in-game camera's zoom boost while something is inside this trigger, and disables it
 * on exit.
 */
using UnityEngine;
public class ZoomBoostController : MonoBehaviour {
    CameraFollowP3 cameraController;
    public int zoomBoostAmount = 5;
    // Use this for initialization
    void Start () {
        // The camera is looked up by its exact object name, so both trigger handlers need that
        // object to exist at Start.
        cameraController = GameObject.Find("3. In Game Camera").GetComponent<CameraFollowP3>();
    }

    void OnTriggerEnter (){
        cameraController.EnableZoomBoost(zoomBoostAmount);
    }
    void OnTriggerExit (){
        cameraController.DisableZoomBoost();
    }
}
