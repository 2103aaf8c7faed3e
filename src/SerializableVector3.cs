/*
 * Stores vector components as 16-bit shorts, each limited to -32768 through 32767.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableVector3
{
    public short x;
    public short y;
    public short z;
}
