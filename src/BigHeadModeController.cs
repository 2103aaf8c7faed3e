/*
 * Each frame after animation, scales the head uniformly to headSize while big head mode is on, and
 * restores scale 1 when it is off.
 */
using UnityEngine;

public class BigHeadModeController : MonoBehaviour
{
	public Transform head;
	public float headSize = 1.0f;
	
	void LateUpdate()
	{
		if(GameManager.Instance.bigHeadModeEnabled)
		{
			head.localScale = new Vector3(headSize, headSize, headSize);
		}
		else if(!GameManager.Instance.bigHeadModeEnabled)
		{
			if(!Mathf.Approximately(head.localScale.x, 1))
			{
				head.localScale = new Vector3(1,1,1);
			}
		}
	}
}
