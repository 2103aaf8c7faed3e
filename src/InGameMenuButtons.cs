/*
 * Handles pause-menu clicks according to the clicked GameObject's name: resume tweens the menu
 * out, and the menu button returns to PreviousScene through the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameMenuButtons : MonoBehaviour
{

    private UIController uiController;
    
    void Start()
    {
        uiController = GameObject.Find("UI Root").GetComponent<UIController>();
    }

    void OnClick()
    {
        if (gameObject.name == "1. Resume Button")
        {
            uiController.TweenOutMenu(false, false);
        }
        else if (gameObject.name == "4. Menu Button")
        {
            // Time scale persists across scene loads, so it is restored to 1 first.
            Time.timeScale = 1;
            GameManager.Instance.levelToLoad = GameManager.Instance.PreviousScene;
            SceneManager.LoadScene("Loading Scene");
        }

    }

}
