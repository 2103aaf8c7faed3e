using UnityEngine;

public class AutoDropperOffset : MonoBehaviour
{
	/// <summary>
	/// Surface height minus this object's height, written by AutoDropper.SetOffset.
	/// </summary>
	public float yOffset;

	//look at attached object position.y - raycast y = offset value

	void UpdateOffset (float yVal)
	{
		yOffset = yVal;
	}
}
