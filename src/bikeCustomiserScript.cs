/*
 * Recolours a bike mesh found in the scene by writing vertex colours at precomputed vertex
 * indices, with one index list per bike part. ApplyColors rebuilds the whole colour array from the
 * part colours held in targetColorway. ChangeSingleColor instead reads the mesh's current colours
 * and overwrites only the part named by a string. Both locate the mesh by a fixed scene object
 * name and write into its sharedMesh, so the index lists must already hold valid indices for that
 * mesh before either is called. SaveColorsToPlayerPrefs stores the colorway's part colours under
 * one key in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

public class bikeCustomiserScript : MonoBehaviour {

	public Mesh referenceBikeMesh;
	public GameObject targetBike;
	private Mesh targetBikeMesh;

	/// <summary>
	/// Supplies every part colour for ApplyColors and SaveColorsToPlayerPrefs, so it must be
	/// assigned before either runs.
	/// </summary>
	public BikeColorway targetColorway;

	//make lists to store all the vertex positions that should be colored
	public List<int> tireVerts;
	public List<int> tireWallVerts;
	public List<int> rimVerts;
	public List<int> spokeVerts;
	public List<int> frameVerts;
	public List<int> barsVerts;
	public List<int> gripsVerts;
	public List<int> forkVerts;
	public List<int> stemVerts;
	public List<int> hubVerts;
	public List<int> seatVerts;
	public List<int> seatpostVerts;
	public List<int> crankVerts;
	public List<int> chainringVerts;
	public List<int> pedalVerts;
	public List<int> hardwareVerts;
	public List<int> pegVerts;
	/// <summary>
	/// The freewheel has no colour of its own in the colorway; both apply methods paint it with
	/// HardwareColor.
	/// </summary>
	public List<int> freewheelVerts;


	// Use this for initialization
	void Start () {

	}

	private void SetupColors () {

	}

	public void ApplyColors () {

		SetupColors();
		// GameObject.Find returns null when no object has this exact name, which would throw here;
		// the mesh is fetched again on every call rather than cached.
		targetBikeMesh = GameObject.Find("P3_Bike:Bike_geo").GetComponent<SkinnedMeshRenderer>().sharedMesh;
		// Only the vertex count is used, to size a colour array that matches the mesh one to one.
		Vector3[] vertices = targetBikeMesh.vertices;

		// A fresh array starts all zero, so any vertex not listed in a part list below ends up
		// with colour (0,0,0,0).
		Color32[] colors = new Color32[vertices.Length];

		// Lists are applied in this order, so if an index appears in two lists the later one wins;
		// an index at or beyond the vertex count throws IndexOutOfRangeException.
		foreach(int i in tireVerts){
				colors[i] = targetColorway.TireColor;
		}
		foreach(int i in tireWallVerts){
				colors[i] = targetColorway.TireWallColor;
		}
		foreach(int i in rimVerts){
				colors[i] = targetColorway.RimsColor;
		}
		foreach(int i in spokeVerts){
				colors[i] = targetColorway.SpokesColor;
		}
		foreach(int i in frameVerts){
				colors[i] = targetColorway.FrameColor;
		}
		foreach(int i in barsVerts){
				colors[i] = targetColorway.BarsColor;
		}
		foreach(int i in gripsVerts){
				colors[i] = targetColorway.GripsColor;
		}
		foreach(int i in forkVerts){
				colors[i] = targetColorway.ForksColor;
		}
		foreach(int i in stemVerts){
				colors[i] = targetColorway.StemColor;
		}
		foreach(int i in hubVerts){
				colors[i] = targetColorway.HubsColor;
		}
		foreach(int i in seatVerts){
				colors[i] = targetColorway.SeatColor;
		}
		foreach(int i in seatpostVerts){
				colors[i] = targetColorway.SeatpostColor;
		}
		foreach(int i in crankVerts){
				colors[i] = targetColorway.CranksColor;
		}
		foreach(int i in chainringVerts){
				colors[i] = targetColorway.ChainringColor;
		}
		foreach(int i in pedalVerts){
				colors[i] = targetColorway.PedalsColor;
		}
		foreach(int i in hardwareVerts){
				colors[i] = targetColorway.HardwareColor;
		}
		foreach(int i in pegVerts){
				colors[i] = targetColorway.PegsColor;
		}
		foreach(int i in freewheelVerts){
				colors[i] = targetColorway.HardwareColor;
		}

		// Assigning to the shared mesh changes it for every renderer using that mesh, and the
		// array must hold exactly one colour per vertex.
		targetBikeMesh.colors32 = colors;

	}

	/// <summary>
	/// Repaints one part and leaves the others alone. bikePart must match one of the names below
	/// exactly, case included; any other string writes the colours back unchanged.
	/// </summary>
	public void ChangeSingleColor (string bikePart, Color32 color) {

		targetBikeMesh = GameObject.Find("P3_Bike:Bike_geo").GetComponent<SkinnedMeshRenderer>().sharedMesh;

		// Starts from the colours already on the mesh so other parts keep their current colours;
		// if the mesh has no colours this array is empty and any index write throws, so the mesh
		// needs colours first, for example from ApplyColors.
		Color32[] colors = targetBikeMesh.colors32;

		if (bikePart == "Chainring") {
			foreach(int i in chainringVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Cranks") {
			foreach(int i in crankVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Forks") {
			foreach(int i in forkVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Frame") {
			foreach(int i in frameVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Grips") {
			foreach(int i in gripsVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Handlebars") {
			foreach(int i in barsVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Hardware") {
			foreach(int i in hardwareVerts){
					colors[i] = color;
			}
			// The freewheel takes the hardware colour, as in the full apply.
			foreach(int i in freewheelVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Hubs") {
			foreach(int i in hubVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Pedals") {
			foreach(int i in pedalVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Pegs") {
			foreach(int i in pegVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Rims") {
			foreach(int i in rimVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Seat") {
			foreach(int i in seatVerts){
				colors[i] = color;
			}
		} else if (bikePart == "Seatpost") {
			foreach(int i in seatpostVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Spokes") {
			foreach(int i in spokeVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Stem") {
			foreach(int i in stemVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Tire Walls") {
			foreach(int i in tireWallVerts){
					colors[i] = color;
			}
		} else if (bikePart == "Tires") {
			foreach(int i in tireVerts){
				colors[i] = color;
			}
		}

		targetBikeMesh.colors32 = colors;

	}

	/// <summary>
	/// Packs the 17 colorway part colours into a fixed slot order, from tires at 0 to pegs at 16,
	/// and any reader must use the same order; each channel scales from 0-255 to 0-1, so 255
	/// becomes 1.0.
	/// </summary>
	private void SaveColorsToPlayerPrefs() {
		//convert our Color32 into Color
        Color[] colors = new Color[17];
        colors[0] = targetColorway.TireColor;
        colors[1] = targetColorway.TireWallColor;
        colors[2] = targetColorway.RimsColor;
        colors[3] = targetColorway.SpokesColor;
        colors[4] = targetColorway.FrameColor;
        colors[5] = targetColorway.BarsColor;
        colors[6] = targetColorway.GripsColor;
        colors[7] = targetColorway.ForksColor;
        colors[8] = targetColorway.StemColor;
        colors[9] = targetColorway.HubsColor;
        colors[10] = targetColorway.SeatColor;
        colors[11] = targetColorway.SeatpostColor;
        colors[12] = targetColorway.CranksColor;
        colors[13] = targetColorway.ChainringColor;
        colors[14] = targetColorway.PedalsColor;
        colors[15] = targetColorway.HardwareColor;
        colors[16] = targetColorway.PegsColor;
        // The freewheel gets no slot of its own because it reuses HardwareColor at index 15.
        PlayerPrefsX.SetColorArray("bikeColors", colors);
    }
}
