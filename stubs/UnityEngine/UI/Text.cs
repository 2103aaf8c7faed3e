// Stand-in for UnityEngine.UI's Text: keeps its string.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
}
