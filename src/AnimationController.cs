/*
 * Drives the rider and bike visuals from the flags on the sibling bikeState component. Each frame
 * it scrubs the "leaning" or "rollers" clip to a pose chosen from the wrapper's z angle and
 * velocity, bends the neck for spins and flips, spins the wheel meshes, and turns the rigidbody's
 * yaw during feeble and smith grinds through coroutines. FixedUpdate measures wheel travel, and
 * LateUpdate turns that travel into wheel spin. Callers start the pedalling, idle and idle-trick
 * clips through the public methods, and coroutines clear isPedalling and _IdleTrickPlaying after
 * 90% of each clip's play time. Reset clears the one-shot end-of-level flag and stops pending
 * coroutines between runs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AnimationController : MonoBehaviour
{
	private bikeState bikeState;
	private trickController trickController;
	/// <summary>
	/// Extra neck rotation in degrees, added on top of the animated pose in each LateUpdate;
	/// spinHeadRot is signed by spin direction and stays within about ±60, and flipHeadRot runs
	/// between about -30 and 0.
	/// </summary>
	private float spinHeadRot = 0, flipHeadRot = 0;
	private bool _IdleTrickPlaying = false;
	/// <summary>
	/// Each is set when its grind coroutine starts, so the coroutine starts only once per grind;
	/// clearing both triggers the reset coroutine.
	/// </summary>
	private bool feebleRotationActive = false, smithRotationActive = false;
	public GameObject neckJoint, bikeAnims, spineJoint;
	public bool shouldPlayMegaCelebrationAnimation = false;
	/// <summary>
	/// Scratch target shared by both grind coroutines; each rebuilds it from the current x and z
	/// angles before use.
	/// </summary>
	private Vector3 bikeRotationVector;
	private GameObject bike, bikeWrapper;
	private Animation bikeAnimation;
	private Transform frontWheelTransform, backWheelTransform;
	private bool wheelsShouldRotate = true;
	/// <summary>
	/// Wheel positions from the previous physics step; UpdateWheelSpeeds takes the change from
	/// these as that step's travel.
	/// </summary>
	private Vector3 previousFrontWheelPos, previousBackWheelPos;
	/// <summary>
	/// fwSpeed and bwSpeed are distance per physics step, negative when the wheel moved toward -x;
	/// fwRot and bwRot accumulate them and wrap past 360.
	/// </summary>
	private float bwSpeed, fwSpeed, fwRot, bwRot;
	private Rigidbody rb;

	void Start () 
	{
		rb = GetComponent<Rigidbody>();
		bikeState = transform.GetComponent<bikeState> ();
		trickController = transform.GetComponent<trickController>();
		bike = (GameObject) GameObject.Find ("player");
		bikeAnimation = (Animation) bike.GetComponent<Animation>();

		bikeWrapper = GameObject.Find ("playerWrapper");
		bikeRotationVector = new Vector3(0,0,0);

		frontWheelTransform = GameObject.Find("bike_mdl_p2_frontTire").transform;
		backWheelTransform = GameObject.Find("bike_mdl_p2_RearTire").transform;
		previousBackWheelPos = backWheelTransform.position;
		previousFrontWheelPos = frontWheelTransform.position;

		// A near-zero speed stops the clip from advancing by itself, so the normalizedTime writes
		// below choose the lean pose directly.
		bikeAnimation["leaning"].speed = 0.00001f;
	}
	
	void Update ()
	{
		// readyToLean needs angular velocity z inside (-3.5, 5), so during fast rotation control
		// passes to the else branch instead.
		if(!bikeState.hasCrashed && bikeState.isActive && readyToLean())
		{
			AnimateCharacter();
		}
		else if(!bikeState.hasCrashed && bikeState.isActive && !GameManager.Instance.isPaused && !bikeState.isTricking && !bikeState.hasFinishedLevel) 
		{
			// Eases the frozen leaning clip toward a fixed pose, closing 2.2*deltaTime of the
			// remaining gap each frame.
			bikeAnimation["leaning"].normalizedTime = Mathf.Lerp(bikeAnimation["leaning"].normalizedTime, 0.24193548f, 2.2f * Time.deltaTime);
			bikeAnimation.CrossFade("leaning", 0.4f);
		}

		// Waits until both wheels are down; endOfLevelAnimationPlayed then blocks a second run
		// until Reset. While riding fakie, a hop revert is requested instead on every frame the
		// condition holds.
		if(bikeState.hasFinishedLevel && !bikeState.forcedLevelFinish && !bikeState.endOfLevelAnimationPlayed && !bikeState.bwInAir && !bikeState.fwInAir && !bikeState.isFakie)
		{
			EndOfLevelAnimation();
		}
		else if(bikeState.hasFinishedLevel && !bikeState.endOfLevelAnimationPlayed && !bikeState.bwInAir && !bikeState.fwInAir && bikeState.isFakie)
		{
			trickController.DoHopRevert();
		}

		bool readyToLean()
		{
			return (rb.angularVelocity.z > -3.5f && rb.angularVelocity.z < 5f && !GameManager.Instance.isPaused && !bikeState.hasFinishedLevel);
		}
		
	}
	
	void EndOfLevelAnimation()
	{
		// Set first so the next Update's check skips this method.
		bikeState.endOfLevelAnimationPlayed = true;
		
		if(bikeState.hasCompletedAnyChallengeOrBeatenHighScore)
		{
			// With int bounds the upper bound is excluded, so randInt is 1 or 2 and one of the two
			// clips always plays.
			int randInt = UnityEngine.Random.Range(1,3);
			if(randInt == 1)
			{
				bikeAnimation["endOfLevel"].speed = 2f;
				bikeAnimation.CrossFade("endOfLevel",0.3f);
			}
			else if(randInt == 2)
			{
				bikeAnimation["endOfLevel_3"].speed = 1.5f;
				bikeAnimation.CrossFade("endOfLevel_3",0.3f);
			}
		}
		else
		{
			int randInt = UnityEngine.Random.Range(1,3);
			if(randInt == 1)
			{
				bikeAnimation["endOfLevel_no_celebration"].speed = 2f;
				bikeAnimation.CrossFade("endOfLevel_no_celebration",0.3f);
			}
			else if(randInt == 2)
			{
				bikeAnimation["endOfLevel_2"].speed = 2f;
				bikeAnimation.CrossFade("endOfLevel_2",0.3f);
			}
		}
	}

	void RotateWheels()
	{
		// Fakie reverses both wheels' spin to match the backward direction of travel.
		int fakieRotationMultiplier = 1;
		if(bikeState.isFakie) {fakieRotationMultiplier = -1;}
		//Front Wheel
		fwRot += (fwSpeed * 100);
		if(fwRot > 360) fwRot = fwRot - 360;
		Vector3 fakeFwRot = new Vector3((fwSpeed * 100), 0, 0);
		frontWheelTransform.Rotate(fakeFwRot * fakieRotationMultiplier);				
		//Back Wheel
		bwRot += (bwSpeed * 100);
		if(bwRot > 360) bwRot = bwRot - 360;
		Vector3 fakeBwRot = new Vector3(0, 0, (bwSpeed * 100));
		backWheelTransform.Rotate(fakeBwRot * fakieRotationMultiplier);	
	}

	void UpdateWheelSpeeds()
	{
		float xSpeedFw = 1;
		float xSpeedBw = 1;

		// Only the sign of the x displacement is used here; the magnitude comes from the full 3D
		// displacement below.
		if(backWheelTransform.position.x - previousBackWheelPos.x < 0)
		{
			xSpeedBw = -1;
		}
		if(frontWheelTransform.position.x - previousFrontWheelPos.x < 0)
		{
			xSpeedFw = -1;
		}

		// A grounded wheel takes its measured travel. An airborne wheel keeps spinning and slows,
		// by 1.5% per step when bpInAir is false and by 0.3% otherwise; e.g. 0.2 falls to about
		// 0.148 after 100 steps at 0.997.
		if(!bikeState.bwInAir) { bwSpeed = (backWheelTransform.position - previousBackWheelPos).magnitude * xSpeedBw; } //back wheel
		else if(!bikeState.bpInAir)  { bwSpeed = bwSpeed * 0.985f; }
		else { bwSpeed = bwSpeed * 0.997f; }
		
		if(!bikeState.fwInAir) { fwSpeed = (frontWheelTransform.position - previousFrontWheelPos).magnitude * xSpeedFw; } //front wheel
		else if(!bikeState.fpInAir)  { fwSpeed = fwSpeed * 0.985f; }
		else { fwSpeed = fwSpeed * 0.997f; }

		// An inactive bike stops the wheels whatever they moved.
		if(!bikeState.isActive)
		{
			fwSpeed = 0;
			bwSpeed = 0;
		}
		previousBackWheelPos = backWheelTransform.position;
		previousFrontWheelPos = frontWheelTransform.position;
	}
	
	void FixedUpdate ()
	{
		// Runs in the physics step, so travel is measured once per rigidbody update.
		UpdateWheelSpeeds();
	}
	
	/// <summary>
	/// LateUpdate runs after animation is applied, so the neck offset in HeadRotate lands on top of
	/// the sampled pose instead of being overwritten.
	/// </summary>
	void LateUpdate ()
	{	
		if(!bikeState.hasCrashed && bikeState.isActive)
		{
			HeadRotate ();
		}
		if(wheelsShouldRotate && !GameManager.Instance.isPaused)
		{
			RotateWheels();
		}

		// Feeble wins when both grind flags are set. Once neither is set, one reset coroutine
		// restores the yaw.
		if(bikeState.isFeebling && !feebleRotationActive)
		{
			feebleRotationActive = true;
			StartCoroutine(RotateBikeForGrinds(1));
		}
		else if(bikeState.isSmithing && !smithRotationActive)
		{
			smithRotationActive = true;
			StartCoroutine(RotateBikeForGrinds(2));
		}
		else if((!bikeState.isSmithing && !bikeState.isFeebling) && (smithRotationActive || feebleRotationActive)) //RESET
		{
			feebleRotationActive = false;
			smithRotationActive = false;
			StartCoroutine("ResetBikeForGrinds");
		}	
	}
	
	IEnumerator RotateBikeForGrinds(int type)
	{
		// i steps from 0 to 5 by 0.5 over eleven frames, ending at yaw -5 for feeble (type 1) or
		// +5 for smith, while x and z keep their current values.
		for (float i = 0; i <= 5; i+=0.5f)
		{
			// make it negative to work for feeble
			if(type == 1) bikeRotationVector = new Vector3(transform.eulerAngles.x, -i, transform.eulerAngles.z);
			// leave positive for smiths
			else bikeRotationVector = new Vector3(transform.eulerAngles.x, i, transform.eulerAngles.z);
			
			rb.MoveRotation(Quaternion.Euler(bikeRotationVector));
			yield return null;
		}
	}
	
	IEnumerator ResetBikeForGrinds()
	{
		float target = 0;
		// A feeble leaves yaw near 355, which eulerAngles reports above 300; easing to 359.9
		// instead of 0 keeps the lerp from sweeping back through 180.
		if(transform.eulerAngles.y > 300) target = 359.9f;
		// Each frame lerps from the current angles by a growing i, so the approach speeds up;
		// after the loop, yaw is snapped to exactly 0.
		for (float i = 0; i <= 1; i+=0.05f)
		{
			bikeRotationVector = new Vector3(transform.eulerAngles.x, target, transform.eulerAngles.z);
			rb.MoveRotation(Quaternion.Euler(Vector3.Lerp(transform.eulerAngles, bikeRotationVector, i)));
			yield return null;
		}
		bikeRotationVector = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
		rb.MoveRotation(Quaternion.Euler(bikeRotationVector));
	}
	
	public void Reset()
	{
		bikeState.endOfLevelAnimationPlayed = false;
		spinHeadRot = 0;
		flipHeadRot = 0;
		feebleRotationActive = false;
		smithRotationActive = false;
		// This also ends grind rotations and pending pedal timers, so StartIdle below is what
		// clears isPedalling.
		StopAllCoroutines();
		// The idle trick's coroutine that would clear this has just been stopped.
		_IdleTrickPlaying = false;
		StartIdle();
	}
	
	void HeadRotate ()
	{
		//NECK ONLY
		if(bikeState.spinDirection == 1)
		{
			// For spinDirection 1, the offset grows at 140 per second up to 60 while spinning
			// fully airborne in the first half turn, unwinds at 150 per second once yRotation
			// passes 300, and unwinds at 300 per second once spinning stops; the -1 branch mirrors
			// this with negative values.
			if(bikeState.yRotation > 300 && spinHeadRot > 0 && !bikeState.hasCrashed)
			{
				spinHeadRot -= Time.deltaTime * 150;
			}
			else if(bikeState.isSpinning && (spinHeadRot < 60) && bikeState.fwInAir && bikeState.bwInAir && bikeState.yRotation < 180 && bikeState.fpInAir && bikeState.bpInAir && !bikeState.hasCrashed)
			{
				spinHeadRot += Time.deltaTime * 140;
			}
			else if (spinHeadRot > 0 && !bikeState.isSpinning)
			{
				spinHeadRot -= Time.deltaTime * 300;
			}
		}
		else if(bikeState.spinDirection == -1)
		{
			if(bikeState.yRotation < 60 && spinHeadRot < 0 && !bikeState.hasCrashed)
			{
				spinHeadRot += Time.deltaTime * 150;
			}
			else if(bikeState.isSpinning && (spinHeadRot > -60) && bikeState.fwInAir && bikeState.bwInAir && bikeState.yRotation > 180 && bikeState.fpInAir && bikeState.bpInAir && !bikeState.hasCrashed)
			{
				spinHeadRot -= Time.deltaTime * 140;
			}
			else if (spinHeadRot < 0 && !bikeState.isSpinning)
			{
				spinHeadRot += Time.deltaTime * 300;
			}
		}

		// While the z angle is between 150 and 280, the head tips toward -30 at 150 per second;
		// otherwise it recovers at 100 per second.
		if(transform.eulerAngles.z > 150 && transform.eulerAngles.z < 280 && !bikeState.hasCrashed && flipHeadRot > -30)
		{
			flipHeadRot -= Time.deltaTime * 150;
		}
		else if((transform.eulerAngles.z > 280 || transform.eulerAngles.z < 150) && flipHeadRot < 0) 
		{
			flipHeadRot += Time.deltaTime * 100;
		}

		// Half of spinHeadRot comes off x and y, and z also loses it, signed by spinDirection,
		// minus flipHeadRot; e.g. spinHeadRot 60, direction 1 and flipHeadRot -30 give x and y
		// offsets of -30 and a z offset of 0.
		Vector3 fakeHeadRot = new Vector3(neckJoint.transform.localEulerAngles.x - (spinHeadRot/2), neckJoint.transform.localEulerAngles.y - (spinHeadRot/2), neckJoint.transform.localEulerAngles.z - ((spinHeadRot/2) * bikeState.spinDirection) - flipHeadRot);
		
		neckJoint.transform.localEulerAngles = fakeHeadRot;
	}
	
	void AnimateCharacter ()
	{
		if(!bikeState.isTricking && !bikeState.isPedalling)
		{
			float currentAngle = bikeWrapper.transform.eulerAngles.z;

			if(bikeState.isManualling && !bikeState.bwInAir)
			{
				// Manual pose: up to 20 degrees gives c = 10, up to 90 gives 2 + angle/3 (30 gives
				// 12), above 270 gives 1, and anything else gives 2; c/62 becomes the clip's
				// normalized time.
				float c = 0;
				
				if(currentAngle <= 20f)
				{
					c = 10;
				}
				else if (currentAngle <= 90)
				{
					c = 2f + currentAngle/3;
				}
				else if (currentAngle > 270)
				{
					c = 1;
				}
				else
				{
					c = 2f;
				}
				
				bikeAnimation["leaning"].normalizedTime = Mathf.Lerp(bikeAnimation["leaning"].normalizedTime, ((c)/(62f)), 5f * Time.deltaTime);
				bikeAnimation.CrossFade("leaning", 0.35f);
			}
			else
			{
				float c = 0;
					
				// Piecewise linear map onto a 0 to 62 scale: 0 degrees gives 31, 60 gives 62, 180
				// gives 31, 300 gives 0 and 360 returns to 31, so the pose is continuous around
				// the circle; e.g. 30 degrees gives 46.5, a normalized time of 0.75.
				if(currentAngle <= 60)
				{
					c = 31 + currentAngle/1.935f;
				}
				else if (currentAngle <= 180)
				{
					c = 62 - ((currentAngle - 60))/3.87f;
				}
				else if (currentAngle <= 300)
				{
					c = 31 - ((currentAngle - 180))/3.87f;
				}
				else if (currentAngle > 300)
				{
					c = (((currentAngle - 300)))/1.935f;
				}
			
				if(bikeState.fwInAir && bikeState.bwInAir && bikeState.isPumping) 
				{
					c = c - 10;
				}
				
				c = Mathf.Clamp(c, 0, 62);

				// All three rollers cases use one formula that scales c down and shifts it by
				// vertical speed; e.g. c 31 with rb.velocity.y -5 gives 13.5 - 15 = -1.5.
				if(bikeState.velocity.y < 2f && bikeState.fwInAir && bikeState.bwInAir)
				{
					c = (c / 2.3f) + (rb.velocity.y * 3);

					bikeAnimation["rollers"].normalizedTime = Mathf.Lerp(bikeAnimation["rollers"].normalizedTime, ((c)/(62f)), 3 * Time.deltaTime);				
					bikeAnimation.CrossFade("rollers", 0.3f);
				}
				else if (bikeState.isInRollerArea)
				{
					c = (c / 2.3f) + (rb.velocity.y * 3);
					
					bikeAnimation["rollers"].normalizedTime = Mathf.Lerp(bikeAnimation["rollers"].normalizedTime, ((c)/(62f)), 3 * Time.deltaTime);				
					bikeAnimation.CrossFade("rollers", 0.3f);
				}
				else if (bikeState.isInFullPipe)
				{
					c = (c / 2.3f) + (rb.velocity.y * 3);
					
					bikeAnimation["rollers"].normalizedTime = Mathf.Lerp(bikeAnimation["rollers"].normalizedTime, ((c)/(62f)), 3 * Time.deltaTime);				
					bikeAnimation.CrossFade("rollers", 0.3f);
				}
				else
				{
					bikeAnimation["leaning"].normalizedTime = Mathf.Lerp(bikeAnimation["leaning"].normalizedTime, ((c)/(62f)), 5 * Time.deltaTime);
					bikeAnimation.CrossFade("leaning", 0.3f);
				}
			}
		}
	}
	
	IEnumerator SetNotPedalling(float time)
	{
		// The flags clear at 90% of the clip's play time, so Pedal can queue the next stroke just
		// before this one ends.
		yield return new WaitForSeconds(time * 0.9f);
		
		bikeState.hasPedalled = true;
		bikeState.isPedalling = false;
	}
	
	public void StartIdle()
	{
		// Stopping by name works because StartIdleHopOn starts StartPedal by its string name.
		StopCoroutine("StartPedal");
		bikeState.isPedalling = false;
		bikeAnimation.Stop();
		bikeAnimation["idle"].speed = 0.7f;
		bikeAnimation.Play("idle");
	}
	
	public void PlayRandomIdleTrick()
	{
		_IdleTrickPlaying = true;
		
		bikeAnimation["Idle_Barspin"].speed = 1 * 0.8f;
		// Blends toward weight 50 over 0.75 seconds on top of the current clips instead of
		// replacing them.
		bikeAnimation.Blend("Idle_Barspin", 50, 0.75f);
		
		// Play time is the clip length divided by speed 0.8; the flag clears at 90% of it.
		StartCoroutine(SetIsDoingRandomIdleTrick( bikeAnimation["Idle_Barspin"].length / bikeAnimation["Idle_Barspin"].speed));
	}
	
	public void StartIdleHopOn()
	{
		CancelInvoke();
		bikeState.isPedalling = true;
		// With a time of 0 there is no added wait; pushoff then plays at speed 2.7 and clears
		// isPedalling after 90% of its play time.
		StartCoroutine("StartPedal", 0);
	}
	
	IEnumerator SetIsDoingRandomIdleTrick(float time)
	{
		yield return new WaitForSeconds(time * 0.9f);
		
		_IdleTrickPlaying = false;
	}
	
	IEnumerator StartPedal(float time)
	{
		yield return new WaitForSeconds(time * 0.7f);
		
		AnimationState pedallingAnim = bikeAnimation.CrossFadeQueued( "pushoff",0.2f,QueueMode.CompleteOthers);
		pedallingAnim.speed = 1 * 2.7f;
		StartCoroutine(SetNotPedalling(bikeAnimation["pushoff"].length / pedallingAnim.speed));
	}
	
	public void Pedal ()
	{
		if(!bikeState.isPedalling)
		{
			bikeState.isPedalling = true;
			
			// The isPedalling guard queues a stroke only after SetNotPedalling has cleared the
			// last one; CompleteOthers makes it wait for the clips already playing.
			AnimationState pedallingAnim = bikeAnimation.CrossFadeQueued( "pedal",0.2f,QueueMode.CompleteOthers);
			pedallingAnim.speed = 1 * 1.3f;
			StartCoroutine(SetNotPedalling(bikeAnimation["pedal"].length / pedallingAnim.speed));
		}
	}
	
	public bool IdleTrickPlaying()
	{
		return _IdleTrickPlaying;
	}
}
