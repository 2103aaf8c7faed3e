/*
 * Forwards NGUI clicks on this object to LevelScoreTapped on the detailsController found under
 * "Level Details Panel" at Start.
 */
using UnityEngine;

public class LevelScoreTapController : MonoBehaviour {

    private detailsController detailsController;

    // Use this for initialization
    void Start () {
        detailsController = GameObject.Find("Level Details Panel").GetComponent<detailsController>();
    }

    void OnClick()
    {
        detailsController.LevelScoreTapped();
    }
}
