/*
 * Keeps the camera at the x and z offsets it had from the bike at Start and changes its height
 * only when the bike leaves the 0.4 to 0.7 band of viewport height. A rolling speed average is
 * also kept, and ResetCameraLocation returns the camera to its start position.
 */
using UnityEngine;

public class CameraFollow_OverShoulder : MonoBehaviour
{
    public GameObject bike;

    float cameraOffsety;
    float cameraOffsetx;
    float cameraOffsetz;
    Vector3 initialPosition;

    float bikeInitialPos;

    int avgCounter = 1;
    int avgSize = 200;
    float[] avgBikeSpeed = new float[200];

    void Start()
    {
        cameraOffsetx = transform.position.x - bike.transform.position.x;
        cameraOffsetz = transform.position.z - bike.transform.position.z;
        initialPosition = transform.position;
    }

    float AvgBikeSpeed()
    {
        // Stores one sample per call in slot avgCounter-1, wrapping after 200, and returns the sum
        // of all slots over 200, so empty slots count as zero.
        float bSpeed = bike.GetComponent<Rigidbody>().velocity.magnitude;
        avgBikeSpeed[avgCounter - 1] = bSpeed;

        if (avgCounter % avgSize == 0)
        {
            avgCounter = 1;
        }
        else
        {
            avgCounter++;
        }

        float total = 0;
        foreach (float val in avgBikeSpeed)
        {
            total += val;
        }
        total /= avgSize;
        return total;
    }

    public void ResetCameraLocation()
    {
        avgBikeSpeed = new float[300];
        transform.position = initialPosition;
    }

    void Update()
    {
        float needsY;
        // The correction is the full overshoot in viewport units, used as world units: at viewport
        // 0.3 the camera drops 0.1. Inside the band needsY is 0 and the height holds.
        if (GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y < .4)
        {
            needsY = 0.4f - GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y;
        }
        else if (GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y > .7)
        {
            needsY = 0.7f - GetComponent<Camera>().WorldToViewportPoint(bike.transform.position).y;
        }
        else
        {
            needsY = 0;
        }
        Vector3 newTransPos = new Vector3(bike.transform.position.x + cameraOffsetx, transform.position.y - needsY, bike.transform.position.z + cameraOffsetz);
        transform.position = newTransPos;
    }
}
