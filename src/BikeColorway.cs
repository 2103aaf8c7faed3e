/*
 * A serialisable set of seventeen per-part bike colours, all set to opaque dark grey (45, 45, 45)
 * by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class BikeColorway
{
	public Color32 TireColor, TireWallColor, RimsColor, SpokesColor, FrameColor, BarsColor , GripsColor, ForksColor, 
	StemColor, HubsColor, SeatColor, SeatpostColor, CranksColor, ChainringColor, PedalsColor, HardwareColor, PegsColor;
	
	/// <summary>
	/// Every part starts with the same value, so a default instance shows one uniform colour across
	/// all seventeen parts.
	/// </summary>
	public BikeColorway()
	{
		TireColor = new Color32(45, 45, 45, 255);
		TireWallColor = new Color32(45, 45, 45, 255);
		RimsColor = new Color32(45, 45, 45, 255);
		SpokesColor = new Color32(45, 45, 45, 255);
		FrameColor = new Color32(45, 45, 45, 255);
		BarsColor = new Color32(45, 45, 45, 255);
		GripsColor = new Color32(45, 45, 45, 255);
		ForksColor = new Color32(45, 45, 45, 255);
		StemColor = new Color32(45, 45, 45, 255);
		HubsColor = new Color32(45, 45, 45, 255);
		SeatColor = new Color32(45, 45, 45, 255);
		SeatpostColor = new Color32(45, 45, 45, 255);
		CranksColor = new Color32(45, 45, 45, 255);
		ChainringColor = new Color32(45, 45, 45, 255);
		PedalsColor = new Color32(45, 45, 45, 255);
		HardwareColor = new Color32(45, 45, 45, 255);
		PegsColor = new Color32(45, 45, 45, 255);
	}
}
