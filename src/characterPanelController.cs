/*
 * Declares a MonoBehaviour whose Start and EnableCharacterSelect methods both have empty bodies.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using ArabicSupport;



    public class characterPanelController : MonoBehaviour
    {
        void Start()
        {
        }

        void EnableCharacterSelect()
        {
        }
    }
