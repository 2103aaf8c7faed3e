/*
 * Tints the mask to otherColor when a level is queued, then uses DOTween to ease its _Cutoff to 0
 * over 0.8 s and deactivate the fade-in camera.
 */
using UnityEngine;
using DG.Tweening;

public class MaskTweenIn : MonoBehaviour {

	public Renderer r;
	private GameObject fadeInCamera;
	public Color otherColor;
	
	// Use this for initialization
	void Start ()
	{
		if (GameManager.Instance.levelToLoad != string.Empty)
		{
			r.material.SetColor("_Color", otherColor);
		}
		
		fadeInCamera = GameObject.Find("6. Fade In Camera");
		r.material.DOFloat(0f, "_Cutoff", 0.8f).SetEase(Ease.InExpo).OnComplete(DisableCamera);
	}

	void DisableCamera()
	{
		fadeInCamera.SetActive(false);
	}


}
