// Stand-in for the ArabicSupport plug-in: the game only names its namespace, so it holds one
// empty type to make the namespace exist.
namespace ArabicSupport
{
	public static class ArabicFixer { }
}
