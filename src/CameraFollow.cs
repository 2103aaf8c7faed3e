/*
 * Makes the camera chase the player bike, using a rolling average of bike speed to pull the camera
 * back and to the side as speed rises, while keeping the bike at a fixed height in the viewport.
 * After a crash it drifts toward the rider, and after the level ends it moves off toward a fixed
 * end point while its rotation eases to zero. Start settles the opening position and stores it so
 * ResetCameraLocation can return to it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	GameObject 		bike;
	GameObject 		player;
	bikeState 		bikeState;
	float 			cameraOffsety;
	float 			cameraOffsetz, cameraOffsetx;

	Vector3 		initialPosition;
	Vector3 		initialRotation;
	Vector3 		endRotation;

	int 			avgCounter = 1;
	int 			avgSize = 150;
	float[] 		avgBikeSpeed = new float[150];
	float 			groundFOV;
	bool 			cameraStopped;
	Vector3 		cameraEndTargetPosition;
	float 			newPosZ;
	float 			bikeInitialPos;
	Camera 			mainCam;
	float 			tweenSpeedMultiplier = 1f;

	void Start () 
	{
		mainCam = Camera.main;
		mainCam.transparencySortMode = TransparencySortMode.Perspective;
		groundFOV = 30f;
		mainCam.fieldOfView = groundFOV;

		bike 	= GameObject.Find("2. P3 Player");
		player 	= GameObject.Find("HipControl");

		bikeState 	= GameObject.Find("2. P3 Player").GetComponent<bikeState>();

		cameraOffsetx 	= transform.position.x - bike.transform.position.x;
		cameraOffsety 	= transform.position.y - bike.transform.position.y;
		cameraOffsetz 	= transform.position.z - bike.transform.position.z;

		// Fifty passes settle the start position: each pass moves the camera so the bike sits at
		// mid-viewport height, and recomputes from there. Each pass also calls AvgBikeSpeed twice,
		// which writes 100 samples into the speed buffer.
		for (int i = 0; i < 50; i++) 
		{
			float offsetY = 0.5f - GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y;

			Vector3 vec = new Vector3(bike.transform.position.x - AvgBikeSpeed() * 0.2f + cameraOffsetx,
			                          transform.position.y - offsetY,
			                          bike.transform.position.z + cameraOffsetz - AvgBikeSpeed() / 1.2f);

			transform.position = vec;
		}

		endRotation 	= new Vector3(0f,0f,0f);
		initialPosition = transform.position;
        cameraOffsety = transform.position.y - bike.transform.position.y;
        initialRotation = transform.eulerAngles;
	}

	/// <summary>
	/// Fills a 150-slot ring buffer with a 1-based counter: when the counter reaches 150 it writes
	/// slot 149 and wraps to 1. The sum is always divided by 150, empty slots included, so the
	/// average rises slowly. For example, 30 samples of 10 give 2. LateUpdate calls this twice per
	/// frame, so the buffer spans about 75 frames.
	/// </summary>
	float AvgBikeSpeed() 
	{
		float bikeSpeed = bike.GetComponent<Rigidbody>().velocity.magnitude;
		avgBikeSpeed[avgCounter - 1] = bikeSpeed;
		if(avgCounter % avgSize == 0) 
		{
			avgCounter = 1;
		}
		else 
		{
			avgCounter++;
		}

		float tot = 0;
		foreach(float i in avgBikeSpeed) 
		{
			tot += i;
		}
		tot /= avgSize;
		return tot;
	}

	public void ResetCameraLocation() 
	{
		// A fresh buffer sets the speed average back to zero, and clearing cameraStopped lets the
		// crash and finish branches pick new targets next time.
		avgBikeSpeed = new float[150];
		Camera.main.fieldOfView = groundFOV;
		transform.position = initialPosition;
		transform.eulerAngles = initialRotation;
		cameraStopped = false;
	}

	void LateUpdate() 
	{
    	if(!GameManager.Instance.isPaused) 
    	{
        	if(!bikeState.hasFinishedLevel && !bikeState.hasCrashed) 
        	{
        		float offsetY = 0f;
        		float currRelativeY = GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y;

				// Before the first pedal stroke the tiny multiplier holds the camera almost still
				// vertically.
				if(!bikeState.hasPedalled)
				{
					tweenSpeedMultiplier = 0.00001f;
				}
				else 
				{
					tweenSpeedMultiplier = 1f;
				}

				float newPosY;
        		// On flat or downhill ground the bike is kept at 0.775 of viewport height; both
        		// branches below apply the same formula.
        		if(bikeState.isGoingUp == false) 
        		{
                   if(currRelativeY > 0.775f) 
                    {
                        offsetY = 0.775f - currRelativeY;
                    }
                    else if(currRelativeY <= 0.775f) 
                    {
                        offsetY = 0.775f - currRelativeY;
                    }

		            newPosY = Mathf.Lerp(transform.position.y, transform.position.y - offsetY, Time.deltaTime * 40f * tweenSpeedMultiplier);
				}
				else 
				{
                    // When going up the bike may sit anywhere from 0.5 to 0.7 of viewport height;
                    // inside that band offsetY stays 0 and the camera does not move vertically.
                    if(currRelativeY > 0.7f) 
                    {
                        offsetY = 0.7f - currRelativeY;
                    }
                    else if(currRelativeY <= 0.5f) 
                    {
                        offsetY = 0.5f - currRelativeY;
                    }
		            newPosY = Mathf.Lerp(transform.position.y, transform.position.y - offsetY, Time.deltaTime * 50f * tweenSpeedMultiplier);
				}

				// Z eases toward 15 units behind the bike plus more distance as the average speed
				// rises. X follows the bike with no smoothing.
				float newPosZ = Mathf.Lerp(transform.position.z, bike.transform.position.z - 15f - AvgBikeSpeed() / 1.1f, Time.deltaTime * 1.001f);
				float newPosX = bike.transform.position.x - AvgBikeSpeed() * 0.06f + cameraOffsetx;
				Vector3 vec = new Vector3(newPosX, newPosY, newPosZ);

				transform.position = vec;
        	}
			else if(bikeState.hasCrashed && !bikeState.hasFinishedLevel)
    		{
    			// The crash target depth is taken once, 10 units behind where the camera was, and
    			// kept until reset.
    			if(!cameraStopped) 
    			{
    				newPosZ = transform.position.z - 10;
    				cameraStopped = true;
    			}

				Vector3 targetPosition = new Vector3(player.transform.position.x + cameraOffsetx, player.transform.position.y + cameraOffsety * 5f, newPosZ);
				Vector3 newPosition = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * .4f);
				transform.position = newPosition;
			}
			else 
			{
    			if(!cameraStopped) 
    			{
    				cameraStopped = true;
    				// The end target is fixed once, relative to where the camera was when the
    				// level finished.
    				cameraEndTargetPosition = new Vector3(transform.position.x + 50f, transform.position.y + 20f, transform.position.z + 10f);
    			}

				transform.position = Vector3.Lerp(transform.position, cameraEndTargetPosition, Time.deltaTime * .2f);
				transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, endRotation, Time.deltaTime * .2f);
			} 
		}
	}
}
