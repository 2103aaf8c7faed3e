/*
 * Advances a four-stage tutorial by stored challenge progress. Reset reads each stage's challenge
 * ID from P31Prefs in order. It enables only the colliders and trigger script of the first stage
 * whose value is 0. Once all four are nonzero, it destroys the tutorial sign and disables
 * everything. Start finds the sign by name before calling Reset.
 */
using UnityEngine;

public class TutorialsController : MonoBehaviour {
	
	public GameObject tutorial1_colliders;
	public GameObject tutorial2_colliders;
	public GameObject tutorial3_colliders;
	public GameObject tutorial4_colliders;
	
	public string tutorial1_challenge_ID;
	public string tutorial2_challenge_ID;
	public string tutorial3_challenge_ID;
	public string tutorial4_challenge_ID;
	
	//tutorial trigger scripts
	public MonoBehaviour script1;
	public MonoBehaviour script2;
	public MonoBehaviour script3;
	public MonoBehaviour script4;
	
	/// <summary>
	/// Found by name in Start; Reset destroys it only when every stage is complete.
	/// </summary>
	private GameObject tutorialSign;
	
	//call whenever need to do logic on what state the tuts are in by calling
	//gameObject.GetComponent<TutorialsController>().Reset() on any object
	public void Reset()
	{
		//make sure tutorials are active
		if(Prime31.P31Prefs.getInt(tutorial1_challenge_ID, 0) == 0)
		{
			// A missing key reads as 0, so a fresh save always lands on this branch, whatever the
			// later stages hold.
			tutorial1_colliders.SetActive(true);
			tutorial2_colliders.SetActive(false);
			tutorial3_colliders.SetActive(false);
			tutorial4_colliders.SetActive(false);
			
			script1.enabled = true;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = false;
		}
		else if(Prime31.P31Prefs.getInt(tutorial2_challenge_ID, 0) == 0)
		{
			// Stages are checked in order: with stage 1 at 1 and stage 2 at 0, this branch runs
			// even if stage 3 is already 1. Any nonzero value counts as complete, not just 1.
			tutorial1_colliders.SetActive(false);
			tutorial2_colliders.SetActive(true);
			tutorial3_colliders.SetActive(false);
			tutorial4_colliders.SetActive(false);
			
			script1.enabled = false;
			script2.enabled = true;
			script3.enabled = false;
			script4.enabled = false;
		}
		else if(Prime31.P31Prefs.getInt(tutorial3_challenge_ID, 0) == 0)
		{
			tutorial1_colliders.SetActive(false);
			tutorial2_colliders.SetActive(false);
			tutorial3_colliders.SetActive(true);
			tutorial4_colliders.SetActive(false);
			
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = true;
			script4.enabled = false;
		}
		else if(Prime31.P31Prefs.getInt(tutorial4_challenge_ID, 0) == 0)
		{
			tutorial1_colliders.SetActive(false);
			tutorial2_colliders.SetActive(false);
			tutorial3_colliders.SetActive(false);
			tutorial4_colliders.SetActive(true);
			
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = true;
		}
		else //tutorial is complete, turn tutorials off
		{
			Destroy(tutorialSign);
			
			tutorial1_colliders.SetActive(false);
			tutorial2_colliders.SetActive(false);
			tutorial3_colliders.SetActive(false);
			tutorial4_colliders.SetActive(false);
			
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Assigned before Reset so the completed branch has the sign to destroy.
		tutorialSign = GameObject.Find("tutorialSign");
		Reset();
	}
}
