/*
 * Lets a single-finger drag spin an object around a pivot, and treats a short tap on it as a menu
 * button press. A touch counts only if it began on a collider named "rotationPivot". Its
 * horizontal movement is summed over the touch to tell a tap from a swipe. The pose captured in
 * OnEnable or SetInitialRot is the one DisableColliderAndRotateBackToStart tweens back to with
 * DOTween.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BikeCustomiseRotate : MonoBehaviour {

    private Quaternion initialRotation;
    private Vector3 initialPosition;
    private bool initialTouchIsOnBike = false;


    GameObject rotationPivot;

    public GameObject objToRotate;

    float totalXVectorThisTouch;

    private mmController mmController;

    // Use this for initialization
    void OnEnable () {
        initialRotation = objToRotate.transform.rotation;
        initialPosition = objToRotate.transform.position;
        GetComponent<BoxCollider>().enabled = false;
        rotationPivot = GameObject.Find("rotationPivot");

        mmController = GameObject.Find("6. UI Root (2D)").GetComponent<mmController>();
    }

    public void SetInitialRot()
    {
        initialRotation = objToRotate.transform.rotation;
        initialPosition = objToRotate.transform.position;
    }

    // Update is called once per frame
    void Update () {

        // Clearing the flag once no finger is down stops a new touch that starts off the bike from
        // rotating it.
        if(Input.touchCount == 0)
        {
            initialTouchIsOnBike = false;
        }

        if (Input.touchCount == 1)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit))
                {
                    if (hit.transform.name == "rotationPivot")
                    {
                        initialTouchIsOnBike = true;
                        totalXVectorThisTouch = 0;
                    }
                    else
                    {
                        initialTouchIsOnBike = false;
                    }
                }
            }
        }

        if(Input.touchCount == 1)
        {
            // A tap is a touch that began on the pivot and ended with less than 5 pixels of net
            // horizontal drag either way. This check runs before the final frame's delta is added
            // below.
            if((Input.GetTouch(0).phase == TouchPhase.Ended) && initialTouchIsOnBike && totalXVectorThisTouch < 5 && totalXVectorThisTouch > -5)
            {
                mmController.MenuButtonPressed();
            }
        }

        if (Input.touchCount == 1 && initialTouchIsOnBike)
        {
            // Each pixel of horizontal drag turns 0.35 degrees about the pivot's up axis, with the
            // sign flipped: a 20-pixel drag right gives -7 degrees.
            float angle = -Input.GetTouch(0).deltaPosition.x;

            totalXVectorThisTouch += angle;

            float speed = 0.35f;

            objToRotate.transform.RotateAround(rotationPivot.transform.position, rotationPivot.transform.up, angle *speed);
        }
    }

    public void EnableCollider()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    public void DisableColliderAndRotateBackToStart()
    {
        GetComponent<BoxCollider>().enabled = false;

        // Both tweens take 0.15 seconds and return to the pose last captured.
        objToRotate.transform.DORotate(initialRotation.eulerAngles, 0.15f, RotateMode.Fast);
        objToRotate.transform.DOMove(initialPosition, 0.15f, false);
    }

    IEnumerator RotateToStart()
    {
        for (float i = 0; i < 1f; i += 0.1f)
        {
            objToRotate.transform.rotation = Quaternion.Lerp(transform.rotation, initialRotation, i);
            objToRotate.transform.position = Vector3.Lerp(transform.position, initialPosition, i);
            yield return null;
        }
    }

}
