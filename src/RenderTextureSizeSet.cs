/*
 * Gives the attached camera a new render texture sized from the screen width at start, draws one
 * frame into it, and releases the texture when the object is destroyed.
 */
using UnityEngine;

public class RenderTextureSizeSet : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (GetComponent<Camera>().targetTexture != null)
        {
            GetComponent<Camera>().targetTexture.Release();
        }
        // Height is width divided by 1.84 and truncated, so a 1920-wide screen gives 1043 pixels,
        // with a 16-bit depth buffer.
        RenderTexture renderTexture = new RenderTexture(Screen.width, (int)(Screen.width / 1.84f), 16);
        renderTexture.antiAliasing = 2;
        GetComponent<Camera>().targetTexture = renderTexture;

        GetComponent<Camera>().Render();
    }

    void OnDestroy()
    {
        if (GetComponent<Camera>().targetTexture != null)
        {
            // Frees the texture's GPU memory when the scene unloads.
            GetComponent<Camera>().targetTexture.Release();
        }
    }
}
