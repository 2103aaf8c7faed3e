/*
 * Sets the rider's skinned mesh and material from Resources for the saved character. PlayerPrefs
 * characterNumber gives a 1-based slot, and GameManager.characterOrder maps that slot to a 1-based
 * index into characters. That entry supplies the mesh, material and display name.
 */
using UnityEngine;

public class ModelController : MonoBehaviour {

	public GameObject rider;
	public modelMeshAndMaterial[] characters;

	private SkinnedMeshRenderer riderRenderer;
	public int modelType = 1;

	void Start () {
		riderRenderer = rider.GetComponent<SkinnedMeshRenderer>();
        modelType = PlayerPrefs.GetInt("characterNumber", 1);
        UpdateModel();
	}

	public void UpdateModel ()
	{
        // Example: modelType 2 reads characterOrder[1]; if that holds 3, characters[2] is used.
        riderRenderer.sharedMesh = Resources.Load<Mesh>("Characters/" + characters[(GameManager.Instance.characterOrder[(modelType - 1)] - 1)].meshName);
        riderRenderer.material = Resources.Load("Characters/_Mats/" + characters[(GameManager.Instance.characterOrder[(modelType - 1)] - 1)].materialName) as Material;
        GameManager.Instance.currentCharacterName = characters[(GameManager.Instance.characterOrder[(modelType - 1)] - 1)].modelName;

        // For these two meshes, a localized flag equal to "NO" replaces the material's main
        // texture with one loaded from Characters.
        if (characters[(GameManager.Instance.characterOrder[(modelType - 1)] - 1)].meshName == "bohan_mesh" && I2.Loc.ScriptLocalization.Get("Main Menu/bohan_should_be_redbull") == "NO")
        {
            Debug.Log ("NO REDBULL ON BOHAN");
            riderRenderer.material.mainTexture = Resources.Load("Characters/bohan_tex") as Texture;
        }

        if (characters[(GameManager.Instance.characterOrder[(modelType - 1)] - 1)].meshName == "hucker_mesh" && I2.Loc.ScriptLocalization.Get("Main Menu/hucker_should_be_redbull") == "NO")
        {
            Debug.Log("NO REDBULL ON HUCKER");
            riderRenderer.material.mainTexture = Resources.Load("Characters/hucker_tex") as Texture;
        }


    }
}
