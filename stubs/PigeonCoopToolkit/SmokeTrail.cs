// Stand-in for PigeonCoopToolkit's smoke trail effect: keeps whether it emits; nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class SmokeTrail : MonoBehaviour
	{
		public bool Emit;
		public void ClearSystem(bool emitState) { Emit = emitState; }
	}
}
