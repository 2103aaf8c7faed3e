using UnityEngine;

public class LandingParticleController : MonoBehaviour {

	public ParticleSystem particle;
	// Use this for initialization
	void Start () {
		// Picks the tire particle system by this trigger's name; any other name keeps whatever
		// particle was assigned in the Inspector.
		if (gameObject.name == "back_wheel_landing_trigger")
		{
			particle = GameObject.Find("LandingBackTireParticle").GetComponent<ParticleSystem>();
		}
		else if (gameObject.name == "front_wheel_landing_trigger")
		{
			particle = GameObject.Find("LandingFrontTireParticle").GetComponent<ParticleSystem>();
		}
		
	}
	
	/// <summary>
	/// Runs for every collider entering this trigger and replays the particle chosen in Start.
	/// </summary>
	void OnTriggerEnter()
	{
		Debug.Log("BOOM PARTICLE");
		particle.Play();
	}
}
