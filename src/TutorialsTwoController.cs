/*
 * Shows exactly one of four tutorial stages, or none, based on completion values saved in
 * P31Prefs. Reset checks the four challenge keys in order and activates the colliders and enables
 * the script of the first stage whose stored int is 0, switching off the other three. Start runs
 * Reset once when the component starts.
 */
using UnityEngine;
using Prime31;

public class TutorialsTwoController : MonoBehaviour
{
	public GameObject tutorial1_colliders;
	public GameObject tutorial2_colliders;
	public GameObject tutorial3_colliders;
	public GameObject tutorial4_colliders;
	/// <summary>
	/// Prefs keys read as ints; any nonzero value marks that stage done.
	/// </summary>
	public string tutorial1_challenge_ID;
	public string tutorial2_challenge_ID;
	public string tutorial3_challenge_ID;
	public string tutorial4_challenge_ID;
	
	/// <summary>
	/// Each script is enabled only while its numbered stage is current.
	/// </summary>
	public MonoBehaviour script1;
	public MonoBehaviour script2;
	public MonoBehaviour script3;
	public MonoBehaviour script4;

	public void Reset()
	{
		// Missing keys default to 0, so with nothing saved stage 1 is chosen.
		if (P31Prefs.getInt (tutorial1_challenge_ID, 0) == 0) {
			tutorial1_colliders.SetActive (true);
			tutorial2_colliders.SetActive (false);
			tutorial3_colliders.SetActive (false);
			tutorial4_colliders.SetActive (false);
			script1.enabled = true;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = false;
		} else if (P31Prefs.getInt (tutorial2_challenge_ID, 0) == 0) {
			tutorial1_colliders.SetActive (false);
			tutorial2_colliders.SetActive (true);
			tutorial3_colliders.SetActive (false);
			tutorial4_colliders.SetActive (false);
			script1.enabled = false;
			script2.enabled = true;
			script3.enabled = false;
			script4.enabled = false;
		} else if (P31Prefs.getInt (tutorial3_challenge_ID, 0) == 0) {
			tutorial1_colliders.SetActive (false);
			tutorial2_colliders.SetActive (false);
			tutorial3_colliders.SetActive (true);
			tutorial4_colliders.SetActive (false);
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = true;
			script4.enabled = false;
		} else if (P31Prefs.getInt (tutorial4_challenge_ID, 0) == 0) {
			tutorial1_colliders.SetActive (false);
			tutorial2_colliders.SetActive (false);
			tutorial3_colliders.SetActive (false);
			tutorial4_colliders.SetActive (true);
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = true;
		} else {
			// With all four keys nonzero, every collider group and script is switched off.
			tutorial1_colliders.SetActive (false);
			tutorial2_colliders.SetActive (false);
			tutorial3_colliders.SetActive (false);
			tutorial4_colliders.SetActive (false);
			script1.enabled = false;
			script2.enabled = false;
			script3.enabled = false;
			script4.enabled = false;
		}
	}
	
	void Start ()
	{
		Reset ();
	}
}
