/*
 * Holds an OnClick handler for this object whose body performs no action.
 */
using UnityEngine;
using DG.Tweening;

public class ReplayVideoButton : MonoBehaviour
{


    private void OnClick()
    {

    }
}
