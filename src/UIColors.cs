using UnityEngine;

/// <summary>
/// The interface's palette, set in the inspector on GameManager.
/// </summary>
[System.Serializable]
public class UIColors
{
	public Color red;
	public Color offWhite;
	public Color darkBlue;
	public Color grey;
	public Color orange;
	public Color yellow;
	public Color green;
	public Color lightBlue;
}
