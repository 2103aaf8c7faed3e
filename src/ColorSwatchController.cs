/*
 * Drives a colour picker texture. Each of the eight swatch methods sets a hue and saturation on
 * the texture, moves a highlight onto that swatch and records whether swatch four, the gold one,
 * is active. Clicking the texture reads the screen pixel under the click and passes that colour
 * and the gold flag to mmController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorSwatchController : MonoBehaviour
{
    UITexture tex;
    public Material origMaterial;
    GameObject swatchHighlight;
    Vector3 s1Pos;
    Vector3 s2Pos;
    Vector3 s3Pos;
    Vector3 s4Pos;
    Vector3 s5Pos;
    Vector3 s6Pos;
    Vector3 s7Pos;
    Vector3 s8Pos;

    public Color testColor;
    Texture2D savedColor;

    Vector2 touchPos;

    mmController mmController;

    bool goldSwatchSelected;

    void Start()
    {
        tex = GetComponent<UITexture>();
        swatchHighlight = GameObject.Find("Color Highlight");
        // Positions are cached once, so the Swatch1 to Swatch8 objects must exist when Start runs,
        // and later moves of them are not followed.
        s1Pos = GameObject.Find("Swatch1").transform.localPosition;
        s2Pos = GameObject.Find("Swatch2").transform.localPosition;
        s3Pos = GameObject.Find("Swatch3").transform.localPosition;
        s4Pos = GameObject.Find("Swatch4").transform.localPosition;
        s5Pos = GameObject.Find("Swatch5").transform.localPosition;
        s6Pos = GameObject.Find("Swatch6").transform.localPosition;
        s7Pos = GameObject.Find("Swatch7").transform.localPosition;
        s8Pos = GameObject.Find("Swatch8").transform.localPosition;

        savedColor = new Texture2D(1, 1);
        mmController = GameObject.Find("6. UI Root (2D)").GetComponent<mmController>();
    }

    void UpdateTexture(float hue, float sat)
    {
        // UITexture renders through its draw call's dynamicMaterial, so the values go there for an
        // immediate change as well as onto origMaterial.
        tex.drawCall.dynamicMaterial.SetFloat("_HueAdjust", hue);
        tex.drawCall.dynamicMaterial.SetFloat("_Saturation", sat);

        origMaterial.SetFloat("_HueAdjust", hue);
        origMaterial.SetFloat("_Saturation", sat);
    }

    void OnClick() {
        touchPos = UICamera.lastEventPosition;
        StartCoroutine("GrabColor");
    }

    IEnumerator GrabColor() {
        // ReadPixels reads the current render target, so it waits until the frame has been drawn;
        // the 1x1 rect at the click is copied into pixel (0,0).
        yield return new WaitForEndOfFrame();
        savedColor.ReadPixels(new Rect(touchPos.x, touchPos.y, 1, 1), 0, 0);
        savedColor.Apply();
        testColor = savedColor.GetPixel(0, 0);

        // Only Swatch4 sets this flag.
        if (goldSwatchSelected)
        {
            mmController.BikeColorSelected(testColor, true);
        }
        else {
            mmController.BikeColorSelected(testColor, false);
        }
    }

    public void Swatch1()
    {
        UpdateTexture(0f, 1f);
        swatchHighlight.transform.localPosition = s1Pos;
        goldSwatchSelected = false;
    }

    public void Swatch2()
    {
        // Every swatch but Swatch1 uses saturation 0; Swatch1 keeps hue 0 and saturation 1.
        UpdateTexture(0.642f, 0f);
        swatchHighlight.transform.localPosition = s2Pos;
        goldSwatchSelected = false;
    }

    public void Swatch3()
    {
        UpdateTexture(0.716f, 0f);
        swatchHighlight.transform.localPosition = s3Pos;
        goldSwatchSelected = false;
    }

    public void Swatch4()
    {
        UpdateTexture(0.75f, 0f);
        swatchHighlight.transform.localPosition = s4Pos;
        goldSwatchSelected = true;
    }

    public void Swatch5()
    {
        UpdateTexture(0.42f, 0f);
        swatchHighlight.transform.localPosition = s5Pos;
        goldSwatchSelected = false;
    }

    public void Swatch6()
    {
        UpdateTexture(0.198f, 0f);
        swatchHighlight.transform.localPosition = s6Pos;
        goldSwatchSelected = false;
    }

    public void Swatch7()
    {
        UpdateTexture(0f, 0f);
        swatchHighlight.transform.localPosition = s7Pos;
        goldSwatchSelected = false;
    }


    public void Swatch8()
    {
        UpdateTexture(0.06f, 0f);
        swatchHighlight.transform.localPosition = s8Pos;
        goldSwatchSelected = false;
    }
}
