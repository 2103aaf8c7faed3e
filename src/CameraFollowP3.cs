/*
 * Drives a chase camera for the player bike. Start places it behind and beside the bike and
 * settles it so the bike sits at a fixed viewport point. LateUpdate then moves the camera's
 * Rigidbody each frame, blending a ground framing with an airborne one through
 * inAirCameraInfluence and pulling back along z with a rolling speed average plus an outside zoom
 * boost. After a crash it trails the ragdoll, and finishing a level starts one-shot DOTween turns
 * guarded by cameraEndTweenStarted. ResetCameraLocation restores the Start pose and clears the
 * averages two frames later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraFollowP3 : MonoBehaviour
{
	GameObject bike;
    GameObject ragdoll;
    bikeState bikeState;
	float cameraOffsety;
	float cameraOffsetx;
	float cameraOffsetz;
	Vector3 initialPosition;
    Vector3 initialRotation;
    Vector3 levelDetailsPosition;
	float groundFOV;
	/// <summary>
	/// One-shot flag shared by the finish turn in the follow branch, the crash pull-back and the
	/// crashed-after-finish branch; ResetCameraLocationNextFrame clears it.
	/// </summary>
	bool cameraEndTweenStarted;
	public float startCameraDistance = 7.5f;
	float newPosZ;
	/// <summary>
	/// Ring buffer of the last 150 speed samples: avgCounter runs from 1 to 150 and writes slot
	/// avgCounter-1.
	/// </summary>
	int avgCounter = 1;
	int avgSize = 150;
	float[] avgBikeSpeed = new float[150];
	int avgDropCounter = 1;
	int avgDropSize = 100;
	float[] avgDrop = new float[100];
	float bikeInitialPos;
	Vector3 groundAngle;
	Camera mainCam;
	/// <summary>
	/// Blend weight between ground and airborne framing. Mathf.Lerp clamps it, so a small overshoot
	/// past 0 or 1 acts as the end value.
	/// </summary>
	float inAirCameraInfluence;
    GameObject fadeOutSpriteGO;
    Vector3 initialWrapperPos;
    Vector3 adjustedBikePos;
    /// <summary>
    /// Latched at the end of LateUpdate once bikeState reports a crash, so the ragdoll-follow
    /// branch starts on the next frame.
    /// </summary>
    bool playerHasCrashed;
    /// <summary>
    /// Subtracted from the z target, so each unit moves the camera one more unit back once the
    /// halfway lerp settles.
    /// </summary>
    int zoomBoostAmount;
    Rigidbody targetRB;
    Rigidbody thisRB;

    void Awake()
    {
        ragdoll = GameObject.Find("HipControl_");
    }

    public void EnableZoomBoost(int amount)
    {
        zoomBoostAmount = amount;
    }

    public void DisableZoomBoost()
    {
        zoomBoostAmount = 0;
    }

	void Start()
    {
        mainCam = Camera.main;
        mainCam.transparencySortMode = TransparencySortMode.Orthographic;
		groundFOV = 35f;
        mainCam.fieldOfView = groundFOV;
        groundAngle = new Vector3(10f, 19f, 0f);

        fadeOutSpriteGO = GameObject.Find("fadeOutSprite");
		bike = GameObject.Find("2. P3 Player");
        bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
        targetRB = bike.GetComponent<Rigidbody>();

        thisRB = GetComponent<Rigidbody>();

        // Starts 2.5 left, 1.5 up and startCameraDistance behind the bike, so the z offset
        // recorded below is -startCameraDistance, -7.5 by default.
        transform.position = new Vector3(bike.transform.position.x -2.5f, bike.transform.position.y+1.5f, bike.transform.position.z - startCameraDistance);
		transform.eulerAngles = groundAngle;

        adjustedBikePos = new Vector3(bike.transform.position.x, bike.transform.position.y+1.6f, bike.transform.position.z);

		cameraOffsetx = transform.position.x - bike.transform.position.x;
		cameraOffsety = transform.position.y - bike.transform.position.y;
		cameraOffsetz = transform.position.z - bike.transform.position.z;

		// Each pass moves the camera by the gap between the bike's viewport point and (0.3, 0.5),
		// used as world units, while z stays pinned. Example: with the bike at viewport y 0.4,
		// needsY is 0.1, the camera drops 0.1 and the bike rises on screen; 50 passes let it
		// settle.
		for(int i = 0; i < 50; i++)
		{
			float needsY = 0.5f - GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y;
			float needsX = 0.3f - GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).x;
			Vector3 newVec = new Vector3(transform.position.x-needsX, transform.position.y - needsY, bike.transform.position.z - startCameraDistance);
			transform.position = newVec;
		}
		initialPosition = transform.position;
		// Recomputed because the loop changed the height; the crash and finish branches use it.
		cameraOffsety = transform.position.y - bike.transform.position.y;
        initialRotation = transform.localEulerAngles;
        StartCoroutine("FadeIn");
	}

    public void TweenToNormalPosition()
    {
        transform.DOLocalRotate(initialRotation, 1f, RotateMode.Fast).SetEase(Ease.InOutElastic);
    }

	/// <summary>
	/// Stores one sample on each call and returns the window mean; LateUpdate calls it once a frame
	/// in the follow and crash branches.
	/// </summary>
	float AvgBikeSpeed()
	{
		// Speed above 15 counts three times, so 20 is stored as 30 and pushes the camera back
		// harder.
		float bSpeed = bike.GetComponent<Rigidbody>().velocity.magnitude;
        if (bSpeed > 15f) {
            bSpeed = 15f + (bSpeed - 15f) * 3f;
        }
		avgBikeSpeed[avgCounter-1] = bSpeed;

		// When the counter reaches 150 it wraps to 1, so the next sample overwrites slot 0.
		if(avgCounter%avgSize == 0)
		{
			avgCounter = 1;
		}
		else
		{
			avgCounter++;
		}

		// Sums the whole buffer and divides by its size, so unfilled zero slots pull the mean
		// down: one sample of 10 gives about 0.067.
		float total = 0;
		foreach(float val in avgBikeSpeed)
		{
			total+=val;
		}
		total/=avgSize;
		return total;
	}

	float AvgDropDistance()
    {
        float bDist = bikeState.upcomingDropDistance;

        // Drops under 8 count as 0, so only larger upcoming drops raise this 100-sample mean,
        // which is built like AvgBikeSpeed.
        if (bDist < 8)
        {
            bDist = 0;
        }

		avgDrop[avgDropCounter-1] = bDist;

        if (avgDropCounter % avgDropSize == 0)
        {
            avgDropCounter = 1;
        }
        else
        {
            avgDropCounter++;
        }

		float total = 0;
		foreach(float val in avgDrop)
		{
			total+=val;
		}
        total /= avgDropSize;
		return total;
	}

    public void ResetCameraLocation()
    {
        StartCoroutine(ResetCameraLocationNextFrame());
    }

    IEnumerator FadeIn()
    {
        fadeOutSpriteGO.GetComponent<UISprite>().enabled = true;
        fadeOutSpriteGO.GetComponent<UISprite>().alpha = 1f;
        // Fades from opaque to clear over 0.2 s at game time scale; the sprite is disabled after
        // 0.3 s, once the tween is done.
        TweenAlpha.Begin(fadeOutSpriteGO, 0.2f, 0f).ignoreTimeScale = false;
        yield return new WaitForSeconds(0.3f);

        fadeOutSpriteGO.GetComponent<UISprite>().enabled = false;

    }

    IEnumerator FadeOutIn()
    {
        fadeOutSpriteGO.GetComponent<UISprite>().enabled = true;
        // Zero duration snaps the sprite opaque; it holds for 0.1 s, then fades out as in FadeIn.
        TweenAlpha.Begin(fadeOutSpriteGO, 0, 1f);

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(fadeOutSpriteGO, 0.2f, 0f);

        yield return new WaitForSeconds(0.3f);

        fadeOutSpriteGO.GetComponent<UISprite>().enabled = false;
    }

    IEnumerator ResetCameraLocationNextFrame()
    {
        yield return null;
        yield return null;

        inAirCameraInfluence = 0f;

        // Fresh zeroed buffers restart both averages from zero; the counters keep their positions.
        avgBikeSpeed = new float[150];
        avgDrop = new float[100];

        transform.position = initialPosition;
        transform.localEulerAngles = initialRotation;

        cameraEndTweenStarted = false;
        // Stops any DOTween turn still running on this transform so it cannot override the
        // restored angles.
        transform.DOKill();

        playerHasCrashed = false;
        zoomBoostAmount = 0;
    }

	void LateUpdate ()
    {
        // Nothing moves while paused.
        if (!GameManager.Instance.isPaused) {
            if (!bikeState.hasCrashed && bikeState.isActive)
            {
                if (bikeState.hasFinishedLevel && !cameraEndTweenStarted)
                {
                    // One 40 degree yaw turn over 3 s once the level is finished; the flag stops
                    // it restarting every frame.
                    transform.DORotate(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 40f, transform.eulerAngles.z), 3f, RotateMode.Fast).SetEase(Ease.InOutQuad);
                    cameraEndTweenStarted = true;
                }

                // Influence climbs to 1 in about one second, only while both wheels are airborne
                // and the bike is neither rising nor near the ground. Any wheel contact or a
                // landing drains it four times faster.
                if (bikeState.fwInAir && bikeState.bwInAir && inAirCameraInfluence < 1f && !bikeState.isGoingUp && !bikeState.isNearGround)
                {
                    inAirCameraInfluence += Time.deltaTime;
                }
                else if ((!bikeState.fwInAir || !bikeState.bwInAir) || bikeState.isLanding)
                {
                    if (inAirCameraInfluence > 0f)
                    {
                        inAirCameraInfluence -= Time.deltaTime * 4f;
                    }
                }

                adjustedBikePos.x = targetRB.position.x;
                adjustedBikePos.y = targetRB.position.y + 1.6f;
                adjustedBikePos.z = targetRB.position.z;

                var viewportPoint = GetComponent<Camera>().WorldToViewportPoint(adjustedBikePos).y;
                var viewportX = 0.3f - GetComponent<Camera>().WorldToViewportPoint(targetRB.position).x;

                var currentCamPos = 0f;
                // Ground framing: inside the 0.65 to 0.85 dead zone cpChange stays 0. Outside it,
                // the overshoot times 12 is halved by the lerp: at viewport 0.95, cpChange is -1.2
                // and the camera rises 0.6; at 0.5 it is 1.8 and the camera drops 0.9.
                float cpChange = 0f;
                //adjust as the bike gets near the edge
                if (viewportPoint > 0.85f)
                {
                    cpChange = (0.85f - viewportPoint) * 12f;
                }
                else if (viewportPoint < 0.65f)
                {
                    cpChange = (0.65f - viewportPoint) * 12f;
                }

                var groundCamPos = Mathf.Lerp(thisRB.position.y, thisRB.position.y - cpChange, 0.5f);

                // Airborne framing has no dead zone and pulls the bike toward viewport 0.9, near
                // the top of the view.
                if (viewportPoint > 0.9f)
                {
                    cpChange = (0.9f - viewportPoint) * 12f;
                }
                else if (viewportPoint < 0.9f)
                {
                    cpChange = (0.9f - viewportPoint) * 12f;
                }

                currentCamPos = Mathf.Lerp(thisRB.position.y, thisRB.position.y - cpChange, 0.5f);

                // Influence 0 uses the ground result, 1 the airborne one, and 0.5 their midpoint.
                var finalCamPos = Mathf.Lerp(groundCamPos, currentCamPos, inAirCameraInfluence);

                // Moves halfway each frame toward bike z + cameraOffsetz - zoom boost - half the
                // average speed. With offset -7.5, no boost and an average of 10, the target is
                // 12.5 behind the bike.
                var zCamPos = Mathf.Lerp(thisRB.position.z, targetRB.position.z - zoomBoostAmount + cameraOffsetz - AvgBikeSpeed() * 0.5f, 0.5f);
                // Keeps the bike at viewport x 0.3: at 0.35, viewportX is -0.05 and the camera
                // shifts +0.2.
                var xCamPos = thisRB.position.x - viewportX * 4f;

                Vector3 newCamPos = new Vector3(xCamPos, finalCamPos, zCamPos);
                thisRB.position = newCamPos;

            }
            else if (playerHasCrashed && !bikeState.hasFinishedLevel)
            {
                // On the first crash frame the z target is fixed once, 10 behind the current
                // camera. After that x and y ease toward the ragdoll plus the start offsets, 5
                // higher and shifted by half the average speed.
                if (!cameraEndTweenStarted)
                {
                    newPosZ = transform.position.z - 10f;
                    cameraEndTweenStarted = true;
                }
                Vector3 newTransPos = new Vector3(ragdoll.transform.position.x + cameraOffsetx + AvgBikeSpeed() / 2f, ragdoll.transform.position.y + cameraOffsety + 5f, newPosZ);
                Vector3 transPos = Vector3.Lerp(transform.position, newTransPos, Time.deltaTime * .5f);
                transform.position = transPos;
            }
            else if (bikeState.isActive && bikeState.hasFinishedLevel)
            {
                // Runs only for a bike that is active, finished and crashed, since a live bike
                // that has not crashed takes the first branch. If the first branch already set the
                // flag, this 15 degree turn is skipped.
                if (!cameraEndTweenStarted)
                {
                    cameraEndTweenStarted = true;

                    transform.DORotate(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 15f, transform.eulerAngles.z), 3f, RotateMode.Fast).SetEase(Ease.InOutQuad);
                }

                Vector3 newTransPos = new Vector3(targetRB.position.x + cameraOffsetx, targetRB.position.y + cameraOffsety * 2f, transform.position.z);
                Vector3 transPos = Vector3.Lerp(transform.position, newTransPos, Time.deltaTime * 2f);
                transform.position = transPos;
            }

            // Latched after the branches, so on the crash frame itself no follow branch runs
            // unless the level is finished.
            if (bikeState.hasCrashed)
            {
                playerHasCrashed = true;
            }
        }
	}
}
