/*
 * Paints a bike mesh with a chosen colorway by writing per-vertex colors. Start locates the
 * skinned bike mesh by its child path and applies the colorway held by bikeColors. ApplyColor
 * builds one color per vertex from the part index lists in GameManager.Instance.bikeVerts and
 * assigns them to the mesh in one step.
 */
using UnityEngine;

public class TempBikeColorwaySetForMarketing : MonoBehaviour
{
	private Mesh targetMesh;
	
	public bikeColorwayButton bikeColors;
	
	public int characterNumber;
	
	// Use this for initialization
	void Start () {
		// sharedMesh is the mesh asset itself, so the colors written later show on every renderer
		// that uses it, not only this one.
		targetMesh = transform.Find("bike_mdl_p2_Bike/bike_mdl_p2_Mesh/Bike_geo").GetComponent<SkinnedMeshRenderer>().sharedMesh;
		SwapCharacterModelMeshAndSkin();
	}

	public void SwapCharacterModelMeshAndSkin()
	{
		ApplyColor(bikeColors.colorway);
	}
	
	public void ApplyColor(BikeColorway colorway)
	{
		Vector3[] vertArray = targetMesh.vertices;
		// Vertices absent from every part list keep the default Color32, all channels zero; an
		// index at or beyond the vertex count throws before any color reaches the mesh.
		Color32[] colorArray = new Color32[vertArray.Length];
		
		//color each part of the bike it's respective color
			
			//tire tread vertices
			foreach(int i in GameManager.Instance.bikeVerts.tireVerts)
			{
				colorArray[i] = colorway.TireColor;
			}
			//tire wall vertices
			foreach(int i in GameManager.Instance.bikeVerts.tireWallVerts)
			{
				colorArray[i] = colorway.TireWallColor;
			}
			//rim vertices	
			foreach(int i in GameManager.Instance.bikeVerts.rimVerts)
			{
				colorArray[i] = colorway.RimsColor;
			}
			//spokes vertices
			foreach(int i in GameManager.Instance.bikeVerts.spokeVerts)
			{
				colorArray[i] = colorway.SpokesColor;
			}
			//frame vertices
			foreach(int i in GameManager.Instance.bikeVerts.frameVerts)
			{
				colorArray[i] = colorway.FrameColor;
			}		
			//bars vertices
			foreach(int i in GameManager.Instance.bikeVerts.barsVerts)
			{
				colorArray[i] = colorway.BarsColor;
			}
			//grips vertices
			foreach(int i in GameManager.Instance.bikeVerts.gripsVerts)
			{
				colorArray[i] = colorway.GripsColor;
			}
			//fork vertices
			foreach(int i in GameManager.Instance.bikeVerts.forkVerts)
			{
				colorArray[i] = colorway.ForksColor;
			}
			//stem vertices
			foreach(int i in GameManager.Instance.bikeVerts.stemVerts)
			{
				colorArray[i] = colorway.StemColor;
			}
			//hub vertices
			foreach(int i in GameManager.Instance.bikeVerts.hubVerts)
			{
				colorArray[i] = colorway.HubsColor;
			}
			//seat vertices
			foreach(int i in GameManager.Instance.bikeVerts.seatVerts)
			{
				colorArray[i] = colorway.SeatColor;
			}
			//seatpost vertices
			foreach(int i in GameManager.Instance.bikeVerts.seatpostVerts)
			{
				colorArray[i] = colorway.SeatpostColor;
			}
			//cranks vertices
			foreach(int i in GameManager.Instance.bikeVerts.crankVerts)
			{
				colorArray[i] = colorway.CranksColor;
			}
			//chainring vertices
			foreach(int i in GameManager.Instance.bikeVerts.chainringVerts)
			{
				colorArray[i] = colorway.ChainringColor;
			}
			//pedal vertices
			foreach(int i in GameManager.Instance.bikeVerts.pedalVerts)
			{
				colorArray[i] = colorway.PedalsColor;
			}
			//hardware vertices
			foreach(int i in GameManager.Instance.bikeVerts.hardwareVerts)
			{
				colorArray[i] = colorway.HardwareColor;
			}
			
			//misc vertices
			foreach(int i in GameManager.Instance.bikeVerts.miscVerts)
			{
				// Misc vertices take the hardware color; no separate misc color is read from the
				// colorway.
				colorArray[i] = colorway.HardwareColor;
			}
			
			//peg vertices 
			foreach(int i in GameManager.Instance.bikeVerts.pegVerts)
			{
				// Lists are applied in order, so an index present in more than one list ends with
				// the later part's color, pegs last.
				colorArray[i] = colorway.PegsColor;
			}
		
		// Assigning colors32 needs the array length to equal the vertex count, which the
		// allocation from vertArray.Length guarantees.
		targetMesh.colors32 = colorArray;
	}
}
