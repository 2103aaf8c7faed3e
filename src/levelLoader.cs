/*
 * Loads the scene named by GameManager.levelToLoad, or "Main Menu" when that name is empty, but
 * only once GameManager no longer reports the menu music as fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class levelLoader : MonoBehaviour {
    void Start() {
        if(!GameManager.Instance.menuMusicIsFading) {
            LoadLevel();
        }
        else {
            StartCoroutine("WaitForMenuMusicToStop");
        }
    }

    void LoadLevel() {
        Resources.UnloadUnusedAssets();

        if(GameManager.Instance.levelToLoad != string.Empty) {
            SceneManager.LoadScene(GameManager.Instance.levelToLoad);
        }
        else {
            SceneManager.LoadScene("Main Menu");
        }
    }

    IEnumerator WaitForMenuMusicToStop() {
        // Checks once per frame, so the scene loads only after the fading flag clears.
        while(GameManager.Instance.menuMusicIsFading) {
            yield return null;
        }

        LoadLevel();
    }
}
