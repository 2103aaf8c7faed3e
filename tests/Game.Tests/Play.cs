using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: typed commands against the host's scenes, with the prefs in
/// a file of the test's own.
/// </summary>
public class Play : IDisposable
{
	public readonly StringWriter Output = new StringWriter();
	public readonly GameHost Host;
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");

	public Play()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefsFile);
		Host = new GameHost(Output);
	}

	/// <summary>Starts (or restarts) the game, as a player opening the app.</summary>
	public Play Start()
	{
		Host.Boot();
		return this;
	}

	public Play Do(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
		return this;
	}

	public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	public void Dispose()
	{
		EngineLoop.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}
}
