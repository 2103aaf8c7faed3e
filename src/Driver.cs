/*
 * Loads a level when clicked, either directly by scene name or through a loading scene that gets
 * the name via GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Driver : MonoBehaviour
{
    public string levelName = string.Empty;
    public bool shouldUseLoadingScreen = true;

    void Start()
    {

    }

    void OnClick()
    {
        // Marks the player as having played at least once; the flag is written only while unset.
        if (PlayerPrefs.GetInt("hasPlayedBefore") != 1)
        {
            PlayerPrefs.SetInt("hasPlayedBefore", 1);
        }

        string levelToLoad;
        if (levelName == string.Empty)
        {
            // An empty levelName takes the scene name from the hovered UI object, so one Driver
            // can serve several buttons.
            levelToLoad = UICamera.hoveredObject.name;
        }
        else
        {
            levelToLoad = levelName;
        }

        if (shouldUseLoadingScreen)
        {
            // Stored before switching scenes so the level name is already set when "Loading Scene"
            // loads.
            GameManager.Instance.levelToLoad = levelToLoad;
            SceneManager.LoadScene("Loading Scene");
        }
        else
        {
            SceneManager.LoadScene(levelToLoad);
        }
    }
}
