/*
 * Drops every AutoDropper beneath this object, then angles each one's children straight after its
 * drop.
 */
using UnityEngine;

public class DecorationDropper : MonoBehaviour
{
    public void DropAllChildren()
    {
        AutoDropper[] autoDroppers = GetComponentsInChildren<AutoDropper>();
        foreach (AutoDropper autoDropper in autoDroppers)
        {
            autoDropper.DropChildren();
            autoDropper.AngleChildren(true);
        }
    }
}
