using UnityEngine;

/// <summary>
/// Both methods are empty, so attaching this component adds no behaviour.
/// </summary>
public class GCController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
