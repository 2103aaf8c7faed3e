/*
 * Sorts the vertices of this object's skinned mesh into per-part index lists by reading each
 * vertex's painted colour. Start first fills the key colour fields via DefineColors, then empties
 * the shared lists on GameManager.Instance.bikeVerts. It then walks every vertex and appends its
 * index to the list of the first key colour it equals. Vertices matching no key go to miscVerts,
 * so every index lands in exactly one list.
 */
using UnityEngine;

public class bikeCustomiserVertexTool : MonoBehaviour {

	public BikeVerts bikeVerts;

	/// <summary>
	/// Copy of the mesh's vertex colours; the array index i is the vertex index stored in the
	/// lists.
	/// </summary>
	private Color32[] colors;
	private Color currentColor;

	/// <summary>
	/// Key colours that identify each part in the mesh's painted vertex colours; they are set by
	/// DefineColors and hold (0,0,0,0) until then.
	/// </summary>
	private Color32 TireColor;
	private Color32 TireWallColor;
	private Color32 RimsColor;
	private Color32 SpokesColor;
	private Color32 FrameColor;
	private Color32 BarsColor;
	private Color32 GripsColor;
	private Color32 ForksColor;
	private Color32 StemColor;
	private Color32 HubsColor;
	private Color32 SeatColor;
	private Color32 SeatpostColor;
	private Color32 CranksColor;
	private Color32 ChainringColor;
	private Color32 PedalsColor;
	private Color32 HardwareColor;
	private Color32 PegsColor;

    // Use this for initialization
    void Start () {
		// Must run before the loop; otherwise every key is (0,0,0,0), so any vertex with that
		// colour would be sorted as a tire and the rest would go to misc.
		DefineColors();

		// If the mesh has no vertex colours this is an empty array, the loop adds nothing and
		// every list stays empty.
		colors = GetComponent<SkinnedMeshRenderer>().sharedMesh.colors32;

		currentColor = new Color();

		// The lists live on a shared object, so they are cleared first; running Start again
		// without this would append each index a second time.
		GameManager.Instance.bikeVerts.tireVerts.Clear();
		GameManager.Instance.bikeVerts.tireWallVerts.Clear();
		GameManager.Instance.bikeVerts.rimVerts.Clear();
		GameManager.Instance.bikeVerts.spokeVerts.Clear();
		GameManager.Instance.bikeVerts.frameVerts.Clear();
		GameManager.Instance.bikeVerts.barsVerts.Clear();
		GameManager.Instance.bikeVerts.gripsVerts.Clear();
		GameManager.Instance.bikeVerts.forkVerts.Clear();
		GameManager.Instance.bikeVerts.stemVerts.Clear();
		GameManager.Instance.bikeVerts.hubVerts.Clear();
		GameManager.Instance.bikeVerts.seatVerts.Clear();
		GameManager.Instance.bikeVerts.seatpostVerts.Clear();
		GameManager.Instance.bikeVerts.crankVerts.Clear();
		GameManager.Instance.bikeVerts.chainringVerts.Clear();
		GameManager.Instance.bikeVerts.pegVerts.Clear();
		GameManager.Instance.bikeVerts.pedalVerts.Clear();
		GameManager.Instance.bikeVerts.hardwareVerts.Clear();
		GameManager.Instance.bikeVerts.miscVerts.Clear();

		//evaluate every point on the mesh one by one to sort them into lists
		for(int i = 0; i < colors.Length; i++)
		{
			// Each Color32 becomes a Color here, and each key colour goes through the same
			// conversion when compared, so identical byte values compare equal.
			currentColor = colors[i];

			// The chain stops at the first match, so the key colours must stay distinct; if two
			// were equal, the later part would never receive any vertices.
			if(currentColor == TireColor){
				GameManager.Instance.bikeVerts.tireVerts.Add (i);
			} else if (currentColor == TireWallColor) {
				GameManager.Instance.bikeVerts.tireWallVerts.Add (i);
			} else if (currentColor == RimsColor) {
				GameManager.Instance.bikeVerts.rimVerts.Add (i);
			} else if (currentColor == SpokesColor) {
				GameManager.Instance.bikeVerts.spokeVerts.Add (i);
			} else if (currentColor == FrameColor) {
				GameManager.Instance.bikeVerts.frameVerts.Add (i);
			} else if (currentColor == BarsColor) {
				GameManager.Instance.bikeVerts.barsVerts.Add (i);
			} else if (currentColor == GripsColor) {
				GameManager.Instance.bikeVerts.gripsVerts.Add (i);
			} else if (currentColor == ForksColor) {
				GameManager.Instance.bikeVerts.forkVerts.Add (i);
			} else if (currentColor == StemColor) {
				GameManager.Instance.bikeVerts.stemVerts.Add (i);
			} else if (currentColor == HubsColor) {
				GameManager.Instance.bikeVerts.hubVerts.Add (i);
			} else if (currentColor == SeatColor) {
				GameManager.Instance.bikeVerts.seatVerts.Add (i);
			} else if (currentColor == SeatpostColor) {
				GameManager.Instance.bikeVerts.seatpostVerts.Add (i);
			} else if (currentColor == CranksColor) {
				GameManager.Instance.bikeVerts.crankVerts.Add (i);
			} else if (currentColor == ChainringColor) {
				GameManager.Instance.bikeVerts.chainringVerts.Add (i);
			} else if (currentColor == PedalsColor) {
				GameManager.Instance.bikeVerts.pedalVerts.Add (i);
			} else if (currentColor == HardwareColor) {
				GameManager.Instance.bikeVerts.hardwareVerts.Add (i);
			} else if (currentColor == PegsColor) {
				GameManager.Instance.bikeVerts.pegVerts.Add (i);
			} else {
				//if not one of those, add to misc
				GameManager.Instance.bikeVerts.miscVerts.Add (i);
			}
		}

	}

	/// <summary>
	/// Each part key is an exact RGBA value with full alpha; changing one here without repainting
	/// the mesh's vertex colours moves that part's vertices into miscVerts.
	/// </summary>
	private void DefineColors () {
		TireColor = new Color32 (255,0,0,255);
		TireWallColor = new Color32 (255,48,0,255);
		RimsColor = new Color32 (255,183,0,255);
		SpokesColor = new Color32 (69,69,0,255);
		FrameColor = new Color32 (0,255,0,255);
		BarsColor = new Color32 (226,15,0,255);
		GripsColor = new Color32 (96, 0,0,255);
		ForksColor = new Color32 (0,0,255,255);
		StemColor = new Color32(226,76,0, 255);
		HubsColor = new Color32(69,255,0, 255);
		SeatColor = new Color32(0,255,255, 255);
		SeatpostColor = new Color32(0,61,255, 255);
		CranksColor = new Color32(82,0,255, 255);
		ChainringColor = new Color32(255,0,255, 255);
		PedalsColor = new Color32(54,7,7, 255);
		HardwareColor = new Color32(0,63,0, 255);
		PegsColor = new Color32(0,15,90, 255);
	}

}
