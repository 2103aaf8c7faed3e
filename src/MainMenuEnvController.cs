/*
 * Dresses the main-menu scene for one world each time the component is enabled. A world of 0 means
 * choose automatically: the highest world whose unlockWorldN preference is 1, checked from 6 down
 * to 2, or else world 1. A non-zero value set in the inspector is used as is. UpdateScene then
 * instantiates that world's light and its prefab loaded from Resources by name, sets the skybox,
 * and gives both jump renderers the world's materials.
 */
using UnityEngine;
using Prime31;

public class MainMenuEnvController : MonoBehaviour {

	public int world;

	public MeshRenderer jump1;
	public MeshRenderer jump2;

	private Material[] mats;

	[Header("Prefabs")]
	public string w1PrefabName;
	public string w2PrefabName;
	public string w3PrefabName;
	public string w4PrefabName;
	public string w5PrefabName;
	public string w6PrefabName;

	[Header("Lights")]
	public GameObject w1Light;
	public GameObject w2Light;
	public GameObject w3Light;
	public GameObject w4Light;
	public GameObject w5Light;
	public GameObject w6Light;

	[Header("Skyboxes")]
	public Material w1Skybox;
	public Material w2Skybox;
	public Material w3Skybox;
	public Material w4Skybox;
	public Material w5Skybox;
	public Material w6Skybox;

	[Header("Jump Textures")]
	public Material w1JumpTop;
	public Material w2JumpTop;
	public Material w3JumpTop;
	public Material w4JumpTop;
	public Material w5JumpTop;
	public Material w6JumpTop;

	public Material w1JumpSide;
	public Material w2JumpSide;
	public Material w3JumpSide;
	public Material w4JumpSide;
	public Material w5JumpSide;
	public Material w6JumpSide;

    private void OnEnable()
    {
		if (world == 0)
		{
			// Example: with unlockWorld3 and unlockWorld5 both set to 1, world 5 is chosen.
			if (P31Prefs.getInt("unlockWorld6", 0) == 1)
			{
				world = 6;
			} else if (P31Prefs.getInt("unlockWorld5", 0) == 1)
			{
				world = 5;
			} else if (P31Prefs.getInt("unlockWorld4", 0) == 1)
			{
				world = 4;
			} else if (P31Prefs.getInt("unlockWorld3", 0) == 1)
			{
				world = 3;
			} else if (P31Prefs.getInt("unlockWorld2", 0) == 1)
			{
				world = 2;
			} else 
			{
				world = 1;
			}
		}


		// Two slots: UpdateScene puts the top material in slot 0 and the side material in slot 1,
		// and assigns the same array to both jumps.
		mats = new Material[2];

		UpdateScene();
    }

    /// <summary>
    /// A world outside 1 to 6 matches no branch and leaves the scene unchanged.
    /// </summary>
    void UpdateScene ()
	{
		if (world == 1)
		{
			Instantiate(w1Light);
			RenderSettings.skybox = w1Skybox;
			// Resources.Load returns the prefab asset, and Instantiate places a copy of it in the
			// scene.
			Instantiate(Resources.Load(w1PrefabName));

			mats[0] = w1JumpTop;
			mats[1] = w1JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;

		} else if (world == 2)
		{
			Instantiate(w2Light);
			RenderSettings.skybox = w2Skybox;
			Instantiate(Resources.Load(w2PrefabName));

			mats[0] = w2JumpTop;
			mats[1] = w2JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;

		} else if (world == 3)
		{
			Instantiate(w3Light);
			RenderSettings.skybox = w3Skybox;
			Instantiate(Resources.Load(w3PrefabName));

			mats[0] = w3JumpTop;
			mats[1] = w3JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;

		} else if (world == 4)
		{
			Instantiate(w4Light);
			RenderSettings.skybox = w4Skybox;
			Instantiate(Resources.Load(w4PrefabName));

			mats[0] = w4JumpTop;
			mats[1] = w4JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;

		} else if (world == 5)
		{
			Instantiate(w5Light);
			RenderSettings.skybox = w5Skybox;
			Instantiate(Resources.Load(w5PrefabName));

			mats[0] = w5JumpTop;
			mats[1] = w5JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;

		} else if (world == 6)
		{
			Instantiate(w6Light);
			RenderSettings.skybox = w6Skybox;
			Instantiate(Resources.Load(w6PrefabName));

			mats[0] = w6JumpTop;
			mats[1] = w6JumpSide;
			jump1.materials = mats;
			jump2.materials = mats;
		}
	}


}
