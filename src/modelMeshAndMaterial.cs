/*
 * Groups a model name with its mesh and material names as serializable strings.
 */
using UnityEngine;

[System.Serializable]
public struct modelMeshAndMaterial
{
	public string modelName;
	public string meshName;
	public string materialName;
}
