/*
 * Tilts the object about X and Z from a smoothed accelerometer reading, as offsets from the
 * rotation captured at start, and leaves Y fixed.
 */
using UnityEngine;

public class cameraTiltController : MonoBehaviour {

	Vector3 initialRotation;
	float AccelerometerUpdateInterval = 1.0f / 60.0f;
	float LowPassKernelWidthInSeconds = 1.0f;
	float LowPassFilterFactor;
	Vector3 lowPassValue = Vector3.zero;

	void Start () {
		initialRotation = transform.eulerAngles;
		lowPassValue = Input.acceleration;
		// With these values the factor is about 0.0167, so each step moves under 2% of the way
		// toward the new reading.
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
	}
	
	void Update () {
	
		// Each call advances the filter, so it steps once per frame and both tilts read that step.
		Vector3 filtered = LowPassFilterAccelerometer();
		// Ten degrees per unit of acceleration, so a filtered y of 0.5 adds 5 degrees.
		float tiltAroundX = filtered.y * 10f;
		float tiltAroundZ = - filtered.x * 10f;
		
		
		transform.eulerAngles = new Vector3(initialRotation.x + tiltAroundX, initialRotation.y , initialRotation.z + tiltAroundZ);
			
		}
    
    Vector3 LowPassFilterAccelerometer() {
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
        return lowPassValue;
    }
}
