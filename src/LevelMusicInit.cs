using UnityEngine;

/// <summary>
/// Hands music playback to MusicManager when the level scene starts.
/// </summary>
public class LevelMusicInit : MonoBehaviour {

    // Use this for initialization
    void Start () {
        MusicManager.Instance.CheckThenPlayMusic();
	}
	
}
