/*
 * Asks MusicManager to check and then play music when the scene starts.
 */
using UnityEngine;

public class menuMusicInit : MonoBehaviour {
    void Start() {
        MusicManager.Instance.CheckThenPlayMusic();
    }
}
