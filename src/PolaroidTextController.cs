/*
 * Sets this object's UILabel text once at start to the current character name followed by the
 * localized level name and world name.
 */
using UnityEngine;
using I2.Loc;

public class PolaroidTextController : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        string worldName = ScriptLocalization.Get("World Select/world_" + GameManager.Instance.currentLevelChallenges.levelWorld);
        // The key joins world and level numbers, so world 2, level 5 looks up "Level
        // Names/lvl_2_5_name".
        string levelNumberName = ScriptLocalization.Get("Level Names/lvl_" + GameManager.Instance.currentLevelChallenges.levelWorld + "_" + GameManager.Instance.currentLevelChallenges.levelNumber + "_name");

        GetComponent<UILabel>().text = GameManager.Instance.currentCharacterName + " - " + levelNumberName + ", " + worldName + ".";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
