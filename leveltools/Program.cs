// The level designer's tools, run as the Unity editor's buttons would run them on a level being
// built: AutoDropper and DecorationDropper drop decorations onto the ground, propPlacementManager
// keeps props on it when the ground moves. One short example in the stand-in engine; it prints
// each object's position and z angle before and after.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float SlopeAngle = 20f;

	public static int Main()
	{
		// The ground: a flat box with its top at y = 0, and beside it a box tilted up by SlopeAngle.
		Transform ground = new GameObject("Ground").transform;
		Box("Flat", ground, new Vector3(0, -0.5f, 0), 0f);
		Box("Slope", ground, new Vector3(20, -0.5f, 0), SlopeAngle);

		// Decorations under a parent with AutoDropper and DecorationDropper: above the ground,
		// sunk into it, and over the slope.
		GameObject decorations = new GameObject("Decorations");
		AutoDropper dropper = decorations.AddComponent<AutoDropper>();
		dropper.alignWithNormals = true;
		DecorationDropper decorationDropper = decorations.AddComponent<DecorationDropper>();
		Transform[] children = { Child("Rock (above)", decorations.transform, new Vector3(-4, 3, 0)), Child("Bush (below)", decorations.transform, new Vector3(4, -1, 0)), Child("Sign (over the slope)", decorations.transform, new Vector3(20, 6, 0)) };

		// Props that propPlacementManager keeps on the ground.
		propPlacementManager props = new GameObject("Props").AddComponent<propPlacementManager>();
		props.alignWithNormals = true;
		props.gameobjectTransforms = new List<Transform> { Child("Tree", props.transform, new Vector3(-8, 0.5f, 0)), Child("Fence", props.transform, new Vector3(22, 5, 0)) };
		props.yOffsets = new List<float>();
		props.angles = new List<float>();

		Console.WriteLine("Decorations, before:");
		Print(children);
		// The editor's buttons: record each child's offset from the surface under it, then drop all.
		dropper.updateOffsetEnabled = true;
		dropper.SetupOffsets();
		decorationDropper.DropAllChildren();
		Console.WriteLine("Decorations, after SetupOffsets and DropAllChildren (dropOffset " + F(dropper.dropOffset) + "):");
		foreach (Transform child in children)
			Console.WriteLine("  " + child.name + ": surface under it at y " + F(Surface(child)) + ", recorded offset " + F(child.GetComponent<AutoDropperOffset>().yOffset));
		Print(children);

		Console.WriteLine("Props, before:");
		Print(props.gameobjectTransforms);
		props.UpdateOffsetsAndAngles();
		for (int i = 0; i < props.gameobjectTransforms.Count; i++)
			Console.WriteLine("  " + props.gameobjectTransforms[i].name + ": recorded offset " + F(props.yOffsets[i]) + ", surface angle " + F(props.angles[i]));
		ground.position += Vector3.up * 3f;
		props.UpdatePositions();
		Console.WriteLine("Props, after the ground moved up by 3 and UpdatePositions:");
		foreach (Transform prop in props.gameobjectTransforms) Console.WriteLine("  " + prop.name + ": surface under it at y " + F(Surface(prop)));
		Print(props.gameobjectTransforms);
		return 0;
	}

	static void Box(string name, Transform parent, Vector3 position, float angle)
	{
		GameObject box = new GameObject(name);
		box.transform.SetParent(parent, false);
		box.transform.position = position;
		box.transform.eulerAngles = new Vector3(0, 0, angle);
		box.AddComponent<BoxCollider>().size = new Vector3(20, 1, 10);
	}

	static float Surface(Transform t)
	{
		RaycastHit hit;
		return Physics.Raycast(t.position + Vector3.up * 20f, Vector3.down, out hit) ? hit.point.y : float.NaN;
	}

	static Transform Child(string name, Transform parent, Vector3 position)
	{
		Transform child = new GameObject(name).transform;
		child.SetParent(parent, false);
		child.position = position;
		return child;
	}

	static void Print(IEnumerable<Transform> objects)
	{
		foreach (Transform t in objects) {
			float z = t.eulerAngles.z > 180f ? t.eulerAngles.z - 360f : t.eulerAngles.z;
			Console.WriteLine("  " + t.name + ": position " + t.position + ", z angle " + F(z));
		}
	}

	static string F(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
}
