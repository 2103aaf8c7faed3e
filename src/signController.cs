using UnityEngine;

/// <summary>
/// A level sign; ragdollController keeps a reference to one.
/// </summary>
public class signController : MonoBehaviour {
}
