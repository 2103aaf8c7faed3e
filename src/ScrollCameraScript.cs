/*
 * Pans the object by dragging, with the mouse on platforms other than iPhone and with one finger
 * on iPhone. It moves opposite to the pointer, so the view follows the drag.
 */
using UnityEngine;

public class ScrollCameraScript : MonoBehaviour {

	public float speed = 0.05f;
	public float mouseSpeed = 0.05f;
	public Camera mainCamera;
	
	bool movementActive;

	public bool cameraIsMoving{get; set;}
	
	void Start () 
	{
			
	}
	
	void Update () 
	{
		//Detect if it's a playable platform for an approriate control system
		if(Application.platform != RuntimePlatform.IPhonePlayer){
			if(Input.GetMouseButton(0)){
				float transY = mouseSpeed * Input.GetAxis("Mouse Y");
				float transX = mouseSpeed * Input.GetAxis("Mouse X");
				
				// Panning starts only after an axis moves more than 1 in a single frame, so small
				// moves during a click do not pan; once started, any movement pans until release.
				if (-Input.GetAxis("Mouse X") > 1 || -Input.GetAxis("Mouse Y") > 1 || -Input.GetAxis("Mouse X") < -1 || -Input.GetAxis("Mouse Y") < -1 ){
					movementActive = true;
				}
				
				if (movementActive){
					if (-transX != 0f || -transY !=0f){
						cameraIsMoving = true;
						transform.Translate(-transX, -transY, 0);
					}
				}
			}
			
			//If not still dragging, give control back. 
			if (!Input.GetMouseButton(0) && movementActive){
				cameraIsMoving = false;
				movementActive = false;
			}
		} else {
			
			// cameraIsMoving is set only on the mouse path.
			if (Input.touchCount == 0 && movementActive){
				movementActive = false;
			
			}
			
			if (Input.touchCount == 1 ){
				if (Input.GetTouch(0).phase == TouchPhase.Moved){
					Vector2 delta = Input.GetTouch(0).deltaPosition; 
					// Touch deltas are in pixels, so they are scaled by a fifth of mouseSpeed.
					transform.Translate(-delta.x * (mouseSpeed/5), -delta.y * (mouseSpeed/5), 0f);
				}
			}
		}
	}
}
