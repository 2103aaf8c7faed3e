using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bike mesh's vertex indices, one list per part, filled by bikeCustomiserVertexTool and read
/// by BikeColorController to colour each part.
/// </summary>
[System.Serializable]
public class BikeVerts
{
	public List<int> tireVerts = new List<int>();
	public List<int> tireWallVerts = new List<int>();
	public List<int> rimVerts = new List<int>();
	public List<int> spokeVerts = new List<int>();
	public List<int> frameVerts = new List<int>();
	public List<int> barsVerts = new List<int>();
	public List<int> gripsVerts = new List<int>();
	public List<int> forkVerts = new List<int>();
	public List<int> stemVerts = new List<int>();
	public List<int> hubVerts = new List<int>();
	public List<int> seatVerts = new List<int>();
	public List<int> seatpostVerts = new List<int>();
	public List<int> crankVerts = new List<int>();
	public List<int> chainringVerts = new List<int>();
	public List<int> pegVerts = new List<int>();
	public List<int> pedalVerts = new List<int>();
	public List<int> hardwareVerts = new List<int>();
	public List<int> miscVerts = new List<int>();
}
