/*
 * Walks world select and level select through the host, starting from stored progress keys, and
 * checks that stars, locks, progress text and selection details follow from them. Tapping a locked
 * world or level does nothing. A first tap on an open level selects it and fills its details, and
 * a tap on the level already selected loads it through the loading scene. Back and Escape walk the
 * screens back to the main menu.
 */
using UnityEngine;
using Xunit;

/// <summary>World select, level select with its details, and going back, through the host.</summary>
public class MenuTests
{
	[Fact]
	public void WorldButtonsShowStarsLocksAndProgressAndOpenTheirLevels()
	{
		using (Play play = new Play().Stored("unlockWorld2", "lvl_2_1_levelCompleted", "lvl_2_1_skillChallenge1", "lvl_2_2_levelScore1").Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "wait 2");
			Assert.Equal("World Select", play.Scene);
			// World 3's stars are looked up through child paths of the world object, so those
			// names must stay.
			Assert.Equal("newStar_filled", GameObject.Find("World 3").transform.Find("Stars/Star 3").GetComponent<UISprite>().spriteName);
			Assert.Equal("newStar_empty", GameObject.Find("World 3").transform.Find("Stars/Star 4").GetComponent<UISprite>().spriteName);
			string shown = play.Shown();
			Assert.Contains("Percent Complete Text: 98 CHALLENGES TO UNLOCK!", shown);
			Assert.Contains("Percent Complete Text: 448 CHALLENGES TO UNLOCK!", shown);
			Assert.Contains("Percent Complete Text: 3% COMPLETE", shown);
			// World 6's collider is disabled, so it cannot be tapped at all.
			Assert.False(GameObject.Find("World 6").GetComponent<BoxCollider>().enabled);
			play.Do("tap World 3", "wait 2");
			// World 3 is tapped but does not open; only the unlocked world 2 leads on to level
			// select.
			Assert.Equal("World Select", play.Scene);

			play.Do("tap World 2", "wait 2");
			Assert.Equal("Level Select", play.Scene);
			Assert.Equal(2, GameManager.Instance.currentWorldNumber);
			Assert.Contains("Bottom Level Name: Canyon 2", play.Shown());
		}
	}

	[Fact]
	public void LevelTilesSelectFillTheDetailsAndLoadTheirLevel()
	{
		using (Play play = new Play().Stored("lvl_1_1_levelScore1", "lvl_1_1_skillChallenge2", "lvl_1_1_trickScore1").Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "tap World 1", "wait 3");
			// With no tutorial key stored, level 2 is locked even though level 1 has progress.
			Assert.True(GameObject.Find("Level 2").transform.Find("Lock").GetComponent<UISprite>().enabled);
			Assert.False(GameObject.Find("Level 1").transform.Find("Lock").GetComponent<UISprite>().enabled);
			Assert.Contains("Level Progress: 25", play.Shown());
			Assert.Equal("circle_filled", Play.Find<UISprite>("Skill Two Tick").spriteName);
			Assert.Equal("circle_empty", Play.Find<UISprite>("Skill One Tick").spriteName);
			Assert.Contains("4. Level Score: LEVEL SCORE ( ★ 4000)", play.Shown());
			// Two taps on the level score line move its target from 4000 to 8000; a third shows
			// 2000.
			play.Do("tap 4. Level Score", "tap 4. Level Score");
			Assert.Contains("4. Level Score: LEVEL SCORE ( ★ 8000)", play.Shown());
			play.Do("tap 4. Level Score");
			Assert.Contains("4. Level Score: LEVEL SCORE ( ★ 2000)", play.Shown());
			// The "tap to play" marker sits on level 1 because it is selected when the screen
			// opens.
			Assert.Equal(GameObject.Find("Level 1").transform.position, GameObject.Find("tap_to_play_wrapper").transform.position);

			play.Do("tap Level 2");
			// Tapping the locked level 2 leaves level 1 selected.
			Assert.Equal("lvl_1_1", GameManager.Instance.levelIdentifier);
			// Level 1 is already selected, so this one tap loads it; RideLevel taps other levels
			// twice for the same reason.
			play.Do("tap Level 1", "wait 0.3");
			Assert.Equal("Loading Scene", play.Scene);
			// While the loading scene is up the menu music is fading; after the load it has
			// stopped.
			Assert.True(GameManager.Instance.menuMusicIsFading);
			play.Do("wait 1");
			Assert.False(GameManager.Instance.menuMusicIsFading);
			Assert.False(Play.Find<MusicManager>("MusicManager").menuMusic.isPlaying);
			Assert.Equal("1_1", play.Scene);
			Assert.Equal("lvl_1_1", GameManager.Instance.levelIdentifier);
			Assert.Equal(1, GameManager.Instance.currentLevelChallenges.levelNumber);
		}
		using (Play play = new Play().Stored("tutorial_1").Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "tap World 1", "wait 2", "tap Level 3");
			Assert.Contains("Level Name: CREEK LINE", play.Shown());
			// Once the tutorial key is stored, level 3 opens to a tap and its details move the
			// marker onto it.
			Assert.Equal(GameObject.Find("Level 3").transform.position, GameObject.Find("tap_to_play_wrapper").transform.position);
			play.Do("tap 5. Trick Score");
			Assert.Contains("5. Trick Score: TRICK SCORE ( ★ 3000)", play.Shown());
		}
	}

	[Fact]
	public void BackGoesFromLevelSelectToWorldSelectToTheMainMenu()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Play Button", "wait 2", "tap World 1", "wait 2", "tap Back Button", "wait 1");
			Assert.Equal("World Select", play.Scene);
			// Escape does the same as the back button, one screen at a time.
			play.Do("key Escape", "wait 1");
			Assert.Equal("Main Menu", play.Scene);
		}
	}
}
