/*
 * Holds one inspector-set flag, AutoAlignActive, which starts false.
 */
using UnityEngine;

public class AutoAlignControl : MonoBehaviour 
{
	public bool AutoAlignActive = false;
}
