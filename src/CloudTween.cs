/*
 * Slides the object along local x to target over time seconds, repeating numLoops times through
 * DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class CloudTween : MonoBehaviour {

    public float target;
    public float time;

    public int numLoops;

	// Use this for initialization
	void Start () {
        transform.DOLocalMoveX(target, time, false).SetLoops(numLoops);
    }


}
