using UnityEngine;
using UnityEngine.SceneManagement;

public class loadMainMenu : MonoBehaviour {
    void Start() {
        // Loads Main Menu as soon as this object starts.
        SceneManager.LoadScene("Main Menu");
    }

    // Update is called once per frame
    void Update() {
        
    }
}
