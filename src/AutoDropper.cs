/*
 * Places each direct child on the surface hit by a downward raycast from 20 units above it, and
 * can tilt children about z to follow the surface normal. SetupOffsets stores each child's
 * original height relative to the surface in an AutoDropperOffset, and DropChildren keeps that
 * gap, less dropOffset. Children without an AutoDropperOffset sit dropOffset below the hit point.
 * Children whose ray hits nothing are left unchanged.
 */
using UnityEngine;

public class AutoDropper : MonoBehaviour
{	
	public bool updateOffsetEnabled;
	public bool alignWithNormals;
	[Range(0f, 1f)] public float dropOffset = 0.2f;
	[Range(0f, 1f)] public float alignmentForce = 1; //0.0f - 1.0f

	public void SetupOffsets ()
	{
		// updateOffsetEnabled is read only once here, so every child is measured even though
		// SetOffset clears the flag on the first one.
		if(updateOffsetEnabled)
		{
			foreach (Transform child in transform)
			{
				SetOffset(child);
			}
		}
	}

	public void DropChildren ()
	{	
		foreach (Transform child in transform)  //loop through each children
		{
			UpdateOffset(child);
		}
	}

	public void AngleChildren (bool pos) 
	{
		foreach (Transform child in transform) 
		{
			UpdateAngle(child, pos);
		}
	}
	
	private void SetOffset(Transform child)
	{
		updateOffsetEnabled = false;

		Vector3 rayStart = new Vector3(child.position.x, child.position.y+20, child.position.z);
		RaycastHit hit = new RaycastHit();

		AutoDropperOffset dropperOffset = child.GetComponent<AutoDropperOffset>();
		if(dropperOffset == null)
		{
			dropperOffset = child.gameObject.AddComponent<AutoDropperOffset>();
		}
		
		if (!Physics.Raycast(rayStart, Vector3.down, out hit))
		{
			dropperOffset.yOffset = 0;
		}
		else
		{
			// Negative when the child sits above the surface; e.g. a child at y 3 over ground at 1
			// stores -2, and UpdateOffset later places it at 1 - 0.2 + 2 = 2.8 with the default
			// dropOffset.
			dropperOffset.yOffset = hit.point.y - child.position.y;
		}
	}

	private void UpdateOffset(Transform child)
	{
		Vector3 rayStart = new Vector3(child.position.x, child.position.y+20, child.position.z);
		RaycastHit hit = new RaycastHit();
		float yOffset = 0;

		AutoDropperOffset dropperOffset = child.GetComponent<AutoDropperOffset>();
		if(dropperOffset == null)
		{
			yOffset = 0;
		}
		else
		{
			yOffset = dropperOffset.yOffset;
		}
		
		if (Physics.Raycast(rayStart, Vector3.down, out hit))
		{
			child.position = new Vector3(child.position.x, hit.point.y - dropOffset - yOffset, child.position.z);
		}
	}

	private void UpdateAngle(Transform child, bool pos)
	{
		Vector3 rayStart = new Vector3(child.position.x, child.position.y+20, child.position.z);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(rayStart, Vector3.down, out hit))
		{
			if(alignWithNormals)
			{
				// Crossing the normal with forward gives the surface direction in the xy plane, so
				// a flat floor yields right and an angle of 0; the up fallback covers a normal
				// parallel to forward. Rotate adds to the current rotation, and pos picks the
				// sign.
				Vector3 tmpCross = Vector3.Cross(hit.normal, Vector3.forward);
				if (tmpCross.magnitude == 0) { tmpCross = Vector3.Cross(hit.normal, Vector3.up); }
				Debug.DrawRay(hit.point, tmpCross);
				float angle = Vector3.Angle(Vector3.right, tmpCross);
				if (tmpCross.y < 0) { angle = -angle; } //if on negative side, have angle be negative. Allows for negative z rotation values.
				if (pos)
				{
					child.Rotate(new Vector3(0, 0, angle * alignmentForce));
				}
				else
				{
					child.Rotate(new Vector3(0, 0, -angle * alignmentForce));
				}
			}
		}
	}
}
