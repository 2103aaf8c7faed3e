// Stand-in for UnityEngine.Events: the game only names the namespace, so it holds one empty type
// to make the namespace exist.
namespace UnityEngine.Events
{
	public class UnityEvent { }
}
