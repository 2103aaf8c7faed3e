using UnityEngine;

public class logoAnimController : MonoBehaviour {
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
