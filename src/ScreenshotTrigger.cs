/*
 * Photographs the player once in a photographer zone. Trigger callbacks for colliders on layer 16
 * set the bike's inPhotographerZone flag. When the bike can be photographed and has not been yet,
 * Update renders one frame from a screenshot camera that otherwise stays disabled, plays a shutter
 * sound and runs a short flash. It also sets photoShouldBeProcessed, which ScoreController's
 * challenge check clears after a line.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotTrigger : MonoBehaviour {
	
	bool isColliding;
	
	bikeState bikeState; 
	
	MeshRenderer cameraFlash;
	Transform cameraFlashScale;
	
	Vector3 scaleSmall;
	Vector3 scaleMedium;
	Vector3 scaleNormal;
	
	Camera screenshotCamera;
	MeshRenderer transparencyHackRenderer;
	
	AudioSource cameraNoise;
	
	void Start () {
		
		cameraNoise = GetComponent<AudioSource>();
		
		bikeState = GameObject.Find ("2. P3 Player").GetComponent <bikeState>();
		
		cameraFlash = GameObject.Find ("Camera Flash").GetComponent<MeshRenderer>();
		cameraFlashScale = GameObject.Find ("Camera Flash").GetComponent<Transform>();
		scaleSmall = new Vector3(0.7f, 0.7f, 0.7f);
		scaleMedium = new Vector3(2f, 2f, 2f);
		scaleNormal = new Vector3(4f, 4f, 4f);
		
		screenshotCamera = GameObject.Find ("Screenshot Camera").GetComponent<Camera>();
		transparencyHackRenderer = GameObject.Find ("Transparency in Rendertex Hack").GetComponent <MeshRenderer>();
		
		screenshotCamera.enabled = false;
		transparencyHackRenderer.enabled = false;
		
	}
	
	void OnTriggerEnter(Collider other) {
		// Further enters are ignored until an exit, so a second overlapping collider on layer 16
		// is not counted twice.
		if (isColliding){return;}
		
		if (other.gameObject.layer == 16){
			bikeState.inPhotographerZone = true;
			isColliding = true; 
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (!isColliding){return;}
		 
		if (other.gameObject.layer == 16){
			bikeState.inPhotographerZone = false;
			isColliding = false; 
		}
	}
	
	void Update(){
		if (bikeState.canBePhotographed && bikeState.inPhotographerZone && !bikeState.hasBeenPhotographed){
			bikeState.photoShouldBeProcessed = true;
			
			StartCoroutine("CameraFlash");
			
			// hasBeenPhotographed stops the shot from repeating every frame while the bike is in
			// the zone.
			bikeState.hasBeenPhotographed = true;
			// The hack renderer is visible only for the manual Render call.
			transparencyHackRenderer.enabled = true;
			screenshotCamera.Render();
			cameraNoise.Play();  //Should be played once.
			transparencyHackRenderer.enabled = false;
		}
	}
	
	IEnumerator CameraFlash(){
		
		// The flash grows from 0.7 to 2 to 4 and back to 0.7, two frames at each size, then hides.
		cameraFlashScale.localScale = scaleSmall;
		cameraFlash.enabled = true;
		yield return null;
		yield return null;
		cameraFlashScale.localScale = scaleMedium;
		yield return null;
		yield return null;
		cameraFlashScale.localScale = scaleNormal;
		yield return null;
		yield return null;
		cameraFlashScale.localScale = scaleSmall;
		yield return null;
		yield return null;
		cameraFlash.enabled = false;
	}
	
}
