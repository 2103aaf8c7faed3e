/*
 * Shows the background of the highest unlocked world, checking the unlock prefs for worlds 4, 3
 * and 2 in that order and falling back to w1 when none equals 1.
 */
using UnityEngine;

public class DifficultySelectBackgroundController : MonoBehaviour
{
	public Texture2D w1;
	public Texture2D w2;
	public Texture2D w3;
	public Texture2D w4;

	// Use this for initialization
	void Start ()
    {
        UITexture thisTexture = gameObject.GetComponent<UITexture>();

		if(Prime31.P31Prefs.getInt("unlockWorld4") == 1)
    	{
    		thisTexture.mainTexture = w4;
    	}
    	else if(Prime31.P31Prefs.getInt("unlockWorld3") == 1)
    	{
    		thisTexture.mainTexture = w3;
    	}
    	else if(Prime31.P31Prefs.getInt("unlockWorld2") == 1)
    	{
    		thisTexture.mainTexture = w2;
    	}
    	else
    	{
    		thisTexture.mainTexture = w1;
    	}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
