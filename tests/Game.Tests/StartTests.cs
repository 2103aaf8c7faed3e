/*
 * Starts the game, waits a second, and checks the resulting scene, the single GameManager's level
 * table, and that the captured output holds no lines starting with Exception or Error.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartingTheGameEndsInTheMainMenuWithOneGameManagerHoldingEveryLevel()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1");

			Assert.Equal("Main Menu", play.Scene);
			GameManager[] managers = EngineLoop.Objects.SelectMany(g => g.GetComponents<GameManager>()).ToArray();
			Assert.Single(managers);
			// Six worlds of ten levels each give sixty keys, from lvl_1_1 to lvl_6_10.
			Assert.Equal(60, managers[0].challengeDictionary.Count);
			for (int world = 1; world <= 6; world++)
				for (int level = 1; level <= 10; level++)
					Assert.Equal(world, managers[0].challengeDictionary["lvl_" + world + "_" + level].levelWorld);
			Assert.DoesNotContain(play.Output.ToString().Split('\n'), l => l.StartsWith("Exception") || l.StartsWith("Error"));
		}
	}
}
