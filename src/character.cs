using UnityEngine;

// A character to load up for the player and the wrecking crew.

[System.Serializable]
public struct character
{
    public string characterName;
    public string sponsorLogoName;
    public float characterScale;
    public string characterMeshName;
    public string characterMaterialName;
    public string characterAnimationName;
    /// <summary>
    /// Unlike the name fields, this holds an object reference rather than data.
    /// </summary>
    public Transform characterCamera;
    public float characterRotation;
    /// <summary>
    /// A default instance has a fully transparent black highlight.
    /// </summary>
    public Color logoHighlightColor;

}
