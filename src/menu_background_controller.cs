/*
 * Picks the menu backdrop from the furthest unlocked world, checking Prime31.P31Prefs flags from
 * world 5 down to world 2. It then instantiates the matching background prefab from Resources at a
 * fixed position and installs that backdrop's far lightmap. Awake passes the same type to both
 * steps, so prefab and lightmap match.
 */
using UnityEngine;
using Prime31;

public class menu_background_controller : MonoBehaviour {

	private int backgroundType;
	private Vector3 woods_bg_position;
	private Vector3 canyon_bg_position;
	private Vector3 ranch_bg_position;
	private Vector3 peak_bg_position;
	
	void Awake () {
		woods_bg_position = new Vector3(-161f, 73.68f, 217.7212f);
		canyon_bg_position = new Vector3(-204.4615f, 34.85f, -23.36678f);
		ranch_bg_position = new Vector3(432.4748f, -120.58f, 212.4802f);
		peak_bg_position = new Vector3(-255.949f, -4.75f, 232.672f);
		
		// Unlocking world 5 gives type 1, the same woodland backdrop as having nothing unlocked;
		// world 6 is not checked.
		if (P31Prefs.getInt("unlockWorld5") == 1) {
			backgroundType = 1;
		} else if (P31Prefs.getInt("unlockWorld4") == 1) {
			backgroundType = 4;
		} else if (P31Prefs.getInt("unlockWorld3") == 1) {
			backgroundType = 3;
		} else if (P31Prefs.getInt("unlockWorld2") == 1) {
			backgroundType = 2;
		} else {
			backgroundType = 1;
		}
		
		InstantiateTerrain (backgroundType);
		LoadLightmap (backgroundType);
	}
	
	void InstantiateTerrain (int type) {
		if (type == 1) {
			GameObject terrain = (GameObject) Instantiate(Resources.Load("1. Woodland Background"));
			terrain.transform.position = woods_bg_position;
		} else if (type == 2) {
			GameObject terrain = (GameObject) Instantiate(Resources.Load("1. Desert Background"));
			terrain.transform.position = canyon_bg_position;
		} else if (type == 3) {
			GameObject terrain = (GameObject) Instantiate(Resources.Load("1. Ranch Background"));
			terrain.transform.position = ranch_bg_position;
		} else if (type == 4) {
			GameObject terrain = (GameObject) Instantiate(Resources.Load("1. Mountain Background"));
			terrain.transform.position = peak_bg_position;
		}
	}
	
	void LoadLightmap (int type) {
		// Assigning a one-entry array replaces every lightmap the scene had, leaving only index 0;
		// a type outside 1 to 4 leaves lightmapFar unset.
		LightmapData[] lightMapData = new LightmapData[1];
        lightMapData[0] = new LightmapData();
		if (type == 1) {
			lightMapData[0].lightmapFar = Resources.Load("LightmapFar-0_woods") as Texture2D;
		} else if (type == 2) {
			lightMapData[0].lightmapFar = Resources.Load("LightmapFar-0_canyon") as Texture2D;
		} else if (type == 3) {
			lightMapData[0].lightmapFar = Resources.Load("LightmapFar-0_ranch") as Texture2D;
		} else if (type == 4) {
			lightMapData[0].lightmapFar = Resources.Load("LightmapFar-0_peak") as Texture2D;
		}
		LightmapSettings.lightmaps = lightMapData; 
	}
}
