using System;
using System.IO;
using System.Linq;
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
		PlayerPrefs.Reload();
		Host = new GameHost(Output);
	}

	/// <summary>Progress stored before the game starts, as an earlier session would leave it.</summary>
	public Play Stored(params string[] keys)
	{
		foreach (string key in keys) PlayerPrefs.SetInt(key, 1);
		return this;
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

	/// <summary>From the main menu through world and level select into a level, details dismissed.</summary>
	public Play RideLevel(int world, int level)
	{
		Do("wait 1", "tap Play Button", "wait 2", "tap World " + world, "wait 2", "tap Level " + level);
		if (level != 1) Do("tap Level " + level);
		return Do("wait 3", "tap Dismiss Details Button", "wait 1");
	}

	/// <summary>Pump to start the run, then ride on.</summary>
	public Play StartRun()
	{
		return Do("press New Pump Button", "wait 1", "release New Pump Button", "wait 0.5");
	}

	public Play TakeOff()
	{
		return Do("exit front_wheel_inAir_trigger Ground", "exit back_wheel_inAir_trigger Ground", "wait 0.5");
	}

	/// <summary>Up the tilted jump ramp and off it (the ramp turns forward speed into lift), with what is typed at its lip.</summary>
	public Play TakeOffFromRamp(params string[] atTheLip)
	{
		Do("enter front_wheel_inAir_trigger Jump", "enter back_wheel_inAir_trigger Jump", "wait 0.2").Do(atTheLip);
		return Do("exit front_wheel_inAir_trigger Ground", "exit back_wheel_inAir_trigger Ground", "exit front_wheel_inAir_trigger Jump", "exit back_wheel_inAir_trigger Jump", "wait 0.1");
	}

	public Play Land()
	{
		return Do("enter back_wheel_inAir_trigger Ground", "enter front_wheel_inAir_trigger Ground", "wait 2");
	}

	public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	public string Shown()
	{
		int at = Output.ToString().Length;
		Do("show");
		return Output.ToString().Substring(at);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static T Only<T>() where T : Component
	{
		return EngineLoop.Objects.SelectMany(g => g.GetComponents<T>()).Single();
	}

	public int Pref(string key) { return PlayerPrefs.GetInt(key); }

	public bool Logged(string text) { return Output.ToString().Contains(text); }

	public void Dispose()
	{
		EngineLoop.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}
}
