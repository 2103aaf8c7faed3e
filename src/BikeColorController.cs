/*
 * Recolours a bike mesh by writing one colour per vertex, with the colour picked by which part's
 * index list the vertex is in. The chosen colours are kept in a BikeColorway, saved to
 * PlayerPrefsX under "bikeColors" and restored from there. On enable it loads the saved
 * seventeen-colour array, or uses GameManager's default colorway when nothing has been saved.
 * Whole colorways go through ApplyColor, and single parts go through ChangeSingleColor. Both read
 * vertex index lists from GameManager.Instance.bikeVerts. The slot order written by
 * SaveColorsToPlayerPrefs must match the order OnEnable reads back.
 */
using UnityEngine;

public class BikeColorController : MonoBehaviour
{

    public GameObject targetGameObject;
    /// <summary>
    /// This is the SkinnedMeshRenderer's shared mesh, so the vertex colours written to it show on
    /// every renderer that uses the same mesh asset.
    /// </summary>
    private Mesh targetMesh;

    /// <summary>
    /// Holds the colours currently shown. SaveColorsToPlayerPrefs writes out this object rather
    /// than the mesh, so every colour change has to update it as well as the mesh.
    /// </summary>
    private BikeColorway currentColorway;

    // Use this for initialization
    void OnEnable()
    {

        // Needs targetGameObject to be assigned and to carry a SkinnedMeshRenderer. The mesh is
        // fetched again each time the component is enabled.
        targetMesh = targetGameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh;

        currentColorway = new BikeColorway();

        // A fresh colorway is made before loading, so values from a previous enable never leak
        // into this one.
        Color[] savedColorArray = PlayerPrefsX.GetColorArray("bikeColors");

        // An empty array means nothing has been saved yet. The default is shown and copied into
        // currentColorway but not saved, so the next save comes with the first real colour change.
        if (savedColorArray.Length == 0)
        {
            UpdateColorway(GameManager.Instance.defaultBikeColor);
            ApplyColor(GameManager.Instance.defaultBikeColor);
        }
        else
        {
            // Slots 0 to 16 follow the order SaveColorsToPlayerPrefs writes, so the saved array
            // must hold at least seventeen colours. Reordering one method without the other swaps
            // part colours after a reload.
            currentColorway.TireColor = savedColorArray[0];
            currentColorway.TireWallColor = savedColorArray[1];
            currentColorway.RimsColor = savedColorArray[2];
            currentColorway.SpokesColor = savedColorArray[3];
            currentColorway.FrameColor = savedColorArray[4];
            currentColorway.BarsColor = savedColorArray[5];
            currentColorway.GripsColor = savedColorArray[6];
            currentColorway.ForksColor = savedColorArray[7];
            currentColorway.StemColor = savedColorArray[8];
            currentColorway.HubsColor = savedColorArray[9];
            currentColorway.SeatColor = savedColorArray[10];
            currentColorway.SeatpostColor = savedColorArray[11];
            currentColorway.CranksColor = savedColorArray[12];
            currentColorway.ChainringColor = savedColorArray[13];
            currentColorway.PedalsColor = savedColorArray[14];
            currentColorway.HardwareColor = savedColorArray[15];
            currentColorway.PegsColor = savedColorArray[16];
            // The mesh is painted only after all seventeen fields are filled, so the first frame
            // already shows the saved colours.
            ApplyColor(currentColorway);
        }
    }

    /// <summary>
    /// Going through ApplyColorAndSave shows the default, copies it into currentColorway and
    /// overwrites whatever colours were saved.
    /// </summary>
    public void ResetColor()
    {
        ApplyColorAndSave(GameManager.Instance.defaultBikeColor);
    }

    /// <summary>
    /// UpdateColorway has to run before SaveColorsToPlayerPrefs, because saving reads
    /// currentColorway and not the argument.
    /// </summary>
    public void ApplyColorAndSave(BikeColorway colorwayName)
    {
        ApplyColor(colorwayName);
        UpdateColorway(colorwayName);
        SaveColorsToPlayerPrefs();
    }

    /// <summary>
    /// Copies field by field into currentColorway, so later single-part edits in ChangeSingleColor
    /// change only currentColorway and never c.
    /// </summary>
    private void UpdateColorway(BikeColorway c)
    {
        currentColorway.TireColor = c.TireColor;
        currentColorway.TireWallColor = c.TireWallColor;
        currentColorway.RimsColor = c.RimsColor;
        currentColorway.SpokesColor = c.SpokesColor;
        currentColorway.FrameColor = c.FrameColor;
        currentColorway.BarsColor = c.BarsColor;
        currentColorway.GripsColor = c.GripsColor;
        currentColorway.ForksColor = c.ForksColor;
        currentColorway.StemColor = c.StemColor;
        currentColorway.HubsColor = c.HubsColor;
        currentColorway.SeatColor = c.SeatColor;
        currentColorway.SeatpostColor = c.SeatpostColor;
        currentColorway.CranksColor = c.CranksColor;
        currentColorway.ChainringColor = c.ChainringColor;
        currentColorway.PedalsColor = c.PedalsColor;
        currentColorway.HardwareColor = c.HardwareColor;
        currentColorway.PegsColor = c.PegsColor;
    }


    /// <summary>
    /// Builds a new colour array sized to the vertex count, so a vertex listed in no part gets the
    /// default Color32 (0,0,0,0) instead of keeping its old colour. Parts are written one after
    /// another, so where two lists share an index the later loop wins: a vertex in both frameVerts
    /// and pegVerts ends up PegsColor. Neither currentColorway nor the saved colours are changed
    /// here.
    /// </summary>
    public void ApplyColor(BikeColorway colorway)
    {

        Vector3[] verts = targetMesh.vertices;
        Color32[] meshColors = new Color32[verts.Length];

        //go through the bikeverts and colour the mesh colour accordingly

        foreach (int tyre in GameManager.Instance.bikeVerts.tireVerts)
        {
            // Every index in the bikeVerts lists must be below the mesh's vertex count, or this
            // write runs off the array.
            meshColors[tyre] = colorway.TireColor;
        }

        foreach (int tyreWall in GameManager.Instance.bikeVerts.tireWallVerts)
        {
            meshColors[tyreWall] = colorway.TireWallColor;
        }

        foreach (int rim in GameManager.Instance.bikeVerts.rimVerts)
        {
            meshColors[rim] = colorway.RimsColor;
        }

        foreach (int spoke in GameManager.Instance.bikeVerts.spokeVerts)
        {
            meshColors[spoke] = colorway.SpokesColor;
        }

        foreach (int frame in GameManager.Instance.bikeVerts.frameVerts)
        {
            meshColors[frame] = colorway.FrameColor;
        }

        foreach (int bars in GameManager.Instance.bikeVerts.barsVerts)
        {
            meshColors[bars] = colorway.BarsColor;
        }

        foreach (int grips in GameManager.Instance.bikeVerts.gripsVerts)
        {
            meshColors[grips] = colorway.GripsColor;
        }

        foreach (int fork in GameManager.Instance.bikeVerts.forkVerts)
        {
            meshColors[fork] = colorway.ForksColor;
        }

        foreach (int stem in GameManager.Instance.bikeVerts.stemVerts)
        {
            meshColors[stem] = colorway.StemColor;
        }

        foreach (int hub in GameManager.Instance.bikeVerts.hubVerts)
        {
            meshColors[hub] = colorway.HubsColor;
        }

        foreach (int seat in GameManager.Instance.bikeVerts.seatVerts)
        {
            meshColors[seat] = colorway.SeatColor;
        }

        foreach (int seatpost in GameManager.Instance.bikeVerts.seatpostVerts)
        {
            meshColors[seatpost] = colorway.SeatpostColor;
        }

        foreach (int crank in GameManager.Instance.bikeVerts.crankVerts)
        {
            meshColors[crank] = colorway.CranksColor;
        }

        foreach (int chainring in GameManager.Instance.bikeVerts.chainringVerts)
        {
            meshColors[chainring] = colorway.ChainringColor;
        }

        foreach (int pedal in GameManager.Instance.bikeVerts.pedalVerts)
        {
            meshColors[pedal] = colorway.PedalsColor;
        }

        foreach (int hardware in GameManager.Instance.bikeVerts.hardwareVerts)
        {
            meshColors[hardware] = colorway.HardwareColor;
        }

        // Misc vertices have no colour of their own and take HardwareColor, the same pairing
        // ChangeSingleColor uses for "hardware".
        foreach (int misc in GameManager.Instance.bikeVerts.miscVerts)
        {
            meshColors[misc] = colorway.HardwareColor;
        }

        foreach (int peg in GameManager.Instance.bikeVerts.pegVerts)
        {
            meshColors[peg] = colorway.PegsColor;
        }

        //apply the new colours
        targetMesh.colors32 = meshColors;
    }

    /// <summary>
    /// Recolours one part, starting from the mesh's current colours so the other parts keep theirs.
    /// It then records the colour in currentColorway and saves at once. bikePart must exactly match
    /// one of the lowercase keys below. For example, "tire_walls" with red paints every
    /// tireWallVerts index red and sets TireWallColor. A name that matches no branch changes no
    /// colour, but the unchanged colours are still reassigned and saved.
    /// </summary>
    public void ChangeSingleColor(string bikePart, Color32 color)
    {

        // The part indices written below must fit inside this array. That holds once ApplyColor
        // has set a full-length array, which OnEnable does on every enable.
        Color32[] meshColors = targetMesh.colors32;

        Debug.Log(bikePart);

        if (bikePart == "chainring")
        {
            //Change chainring
            foreach (int chainring in GameManager.Instance.bikeVerts.chainringVerts)
            {
                meshColors[chainring] = color;
            }
            currentColorway.ChainringColor = color;
        }
        else if (bikePart == "cranks")
        {
            // Change Cranks
            foreach (int cranks in GameManager.Instance.bikeVerts.crankVerts)
            {
                meshColors[cranks] = color;
            }
            currentColorway.CranksColor = color;
        }
        else if (bikePart == "forks")
        {
            //Change forks
            foreach (int fork in GameManager.Instance.bikeVerts.forkVerts)
            {
                meshColors[fork] = color;
            }
            currentColorway.ForksColor = color;
        }
        else if (bikePart == "frame")
        {
            //change frame
            foreach (int frame in GameManager.Instance.bikeVerts.frameVerts)
            {
                meshColors[frame] = color;
            }
            currentColorway.FrameColor = color;
        }
        else if (bikePart == "grips")
        {
            //change grips
            foreach (int grips in GameManager.Instance.bikeVerts.gripsVerts)
            {
                meshColors[grips] = color;
            }
            currentColorway.GripsColor = color;
        }
        else if (bikePart == "handlebars")
        {
            //change handlebars
            foreach (int bars in GameManager.Instance.bikeVerts.barsVerts)
            {
                meshColors[bars] = color;
            }
            currentColorway.BarsColor = color;
        }
        else if (bikePart == "hardware")
        {
            //change hardware
            foreach (int hardware in GameManager.Instance.bikeVerts.hardwareVerts)
            {
                meshColors[hardware] = color;
            }
            currentColorway.HardwareColor = color;

            // Misc vertices follow the hardware colour so both stay in step with ApplyColor, which
            // paints misc with HardwareColor.
            foreach (int misc in GameManager.Instance.bikeVerts.miscVerts)
            {
                meshColors[misc] = color;
            }
            currentColorway.HardwareColor = color;
        }
        else if (bikePart == "hubs")
        {
            //change hubs
            foreach (int hub in GameManager.Instance.bikeVerts.hubVerts)
            {
                meshColors[hub] = color;
            }
            currentColorway.HubsColor = color;
        }
        else if (bikePart == "pedals")
        {
            //change pedals
            foreach (int pedal in GameManager.Instance.bikeVerts.pedalVerts)
            {
                meshColors[pedal] = color;
            }
            currentColorway.PedalsColor = color;
        }
        else if (bikePart == "pegs")
        {
            //change pegs
            foreach (int peg in GameManager.Instance.bikeVerts.pegVerts)
            {
                meshColors[peg] = color;
            }
            currentColorway.PegsColor = color;
        }
        else if (bikePart == "rims")
        {
            //change rims
            foreach (int rims in GameManager.Instance.bikeVerts.rimVerts)
            {
                meshColors[rims] = color;
            }
            currentColorway.RimsColor = color;
        }
        else if (bikePart == "seat")
        {
            //change seat
            foreach (int seat in GameManager.Instance.bikeVerts.seatVerts)
            {
                meshColors[seat] = color;
            }
            currentColorway.SeatColor = color;
        }
        else if (bikePart == "seatpost")
        {
            //change seatpost
            foreach (int seatpost in GameManager.Instance.bikeVerts.seatpostVerts)
            {
                meshColors[seatpost] = color;
            }
            currentColorway.SeatpostColor = color;
        }
        else if (bikePart == "spokes")
        {
            //change spokes
            foreach (int spoke in GameManager.Instance.bikeVerts.spokeVerts)
            {
                meshColors[spoke] = color;
            }
            currentColorway.SpokesColor = color;
        }
        else if (bikePart == "stem")
        {
            //change stem
            foreach (int stem in GameManager.Instance.bikeVerts.stemVerts)
            {
                meshColors[stem] = color;
            }
            currentColorway.StemColor = color;
        }
        else if (bikePart == "tire_walls")
        {
            //change tire_walls
            foreach (int tyreWall in GameManager.Instance.bikeVerts.tireWallVerts)
            {
                meshColors[tyreWall] = color;
            }
            currentColorway.TireWallColor = color;
        }
        else if (bikePart == "tires")
        {
            //change tires
            foreach (int tires in GameManager.Instance.bikeVerts.tireVerts)
            {
                meshColors[tires] = color;
            }
            currentColorway.TireColor = color;
        }


        //apply the new colours
        targetMesh.colors32 = meshColors;

        // Saving on every single-part change means a reload restores the most recent edit.
        SaveColorsToPlayerPrefs();
    }

    /// <summary>
    /// Packs currentColorway into seventeen slots in the fixed order OnEnable reads back. Each part
    /// colour is cast to the Color type that PlayerPrefsX.SetColorArray receives.
    /// </summary>
    private void SaveColorsToPlayerPrefs()
    {
        Color[] ColorArray = new Color[17];
        ColorArray[0] = (Color)currentColorway.TireColor;
        ColorArray[1] = (Color)currentColorway.TireWallColor;
        ColorArray[2] = (Color)currentColorway.RimsColor;
        ColorArray[3] = (Color)currentColorway.SpokesColor;
        ColorArray[4] = (Color)currentColorway.FrameColor;
        ColorArray[5] = (Color)currentColorway.BarsColor;
        ColorArray[6] = (Color)currentColorway.GripsColor;
        ColorArray[7] = (Color)currentColorway.ForksColor;
        ColorArray[8] = (Color)currentColorway.StemColor;
        ColorArray[9] = (Color)currentColorway.HubsColor;
        ColorArray[10] = (Color)currentColorway.SeatColor;
        ColorArray[11] = (Color)currentColorway.SeatpostColor;
        ColorArray[12] = (Color)currentColorway.CranksColor;
        ColorArray[13] = (Color)currentColorway.ChainringColor;
        ColorArray[14] = (Color)currentColorway.PedalsColor;
        ColorArray[15] = (Color)currentColorway.HardwareColor;
        ColorArray[16] = (Color)currentColorway.PegsColor;

        PlayerPrefsX.SetColorArray("bikeColors", ColorArray);

    }
}
