// Stand-in for UnityEngine.SceneManagement: LoadScene asks the host to build the named scene at
// the end of the frame (EngineLoop); GetActiveScene names the one built last.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;
		public Scene(string name) { sceneName = name; }
		public string name { get { return sceneName ?? ""; } }
	}

	public static class SceneManager
	{
		internal static Scene active = new Scene("");
		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { EngineLoop.PendingScene = sceneName; }
	}
}
