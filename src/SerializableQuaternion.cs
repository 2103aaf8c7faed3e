/*
 * Stores quaternion components as 16-bit shorts, each limited to -32768 through 32767.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableQuaternion
{
    public short w;
    public short x;
    public short y;
    public short z;
}
