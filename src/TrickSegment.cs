using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tricks of one part of a line, with the spins and flips counted in it.
/// </summary>
[System.Serializable]
public class TrickSegment
{
	public List<Trick> tricks = new List<Trick>();
	public bool isPopulated;
	public int num180s;
	public int numOppo180s;
	public int numSpins;
	public int numOppoSpins;
	public int numBackflips;
	public int numFrontflips;
}
