using UnityEngine;

public class rotateWindmillBlade : MonoBehaviour
{

    float rotationSpeed;
    public GameObject blade;

    // Use this for initialization
    void Start()
    {
        // Degrees added per frame, so the actual spin rate depends on frame rate.
        rotationSpeed = Random.Range(0.8f, 2);
    }

    // Update is called once per frame
    void Update()
    {
        blade.transform.Rotate(Vector3.forward, rotationSpeed,Space.Self);
    }
}
