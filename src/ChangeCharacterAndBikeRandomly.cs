/*
 * Shows a random character on targetMesh by loading its mesh, material and bike colorway from
 * resources, never repeating the current pick or the player's saved character.
 */
using UnityEngine;

public class ChangeCharacterAndBikeRandomly : MonoBehaviour {

    mmController mmController;
    public SkinnedMeshRenderer targetMesh;

    public BikeColorController colorwayController;
    public bikeColorwayButton[] bikeColors;

    int currentCharacter;


    void Start() {
        mmController = GameObject.Find("6. UI Root (2D)").GetComponent<mmController>();
        SwapCharacterModelMeshAndSkin();
    }

    public void SwapCharacterModelMeshAndSkin()
    {

        // A random index into characterOrder, passed through characterOrder a second time, gives a
        // 1-based character number that is then used as characters[n-1].
        int randomCharacterNumber = GameManager.Instance.characterOrder[ GameManager.Instance.characterOrder[Random.Range(0, mmController.characters.Length)]-1];
        if (randomCharacterNumber == 16) { //skip "random" character
            randomCharacterNumber = 15;
        }
        // A rejected pick retries by recursion until one differs from both.
        if (randomCharacterNumber == currentCharacter || GameManager.Instance.characterOrder[ PlayerPrefs.GetInt("characterNumber", 1) -1 ] == randomCharacterNumber) {

            SwapCharacterModelMeshAndSkin();
            return;
        }

        currentCharacter = randomCharacterNumber;
        
        targetMesh.sharedMesh = Resources.Load<Mesh>("Characters/" + mmController.characters[randomCharacterNumber - 1].characterMeshName);
        targetMesh.material = Resources.Load("Characters/_Mats/" + mmController.characters[randomCharacterNumber - 1].characterMaterialName) as Material; 
        colorwayController.ApplyColor(bikeColors[randomCharacterNumber-1].colorway);
    }
}
