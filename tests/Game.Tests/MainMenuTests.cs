/*
 * Boots the game to the main menu and checks its screens: music, scenery, showcase rider and
 * sign-in; rider choice; bike recolouring and completes; settings, language and reset; and the way
 * out to world select. Stored keys stand in for unlocks earned earlier. Calling play.Start() again
 * reboots on the same prefs file, so each "kept across a start" check reads back what the menu
 * saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs, played through the host.</summary>
public class MainMenuTests
{
	[Fact]
	public void TheMenuComesUpWithMusicSceneryAShowcaseRiderAndTheGamesServiceAndEscapeQuits()
	{
		using (Play play = new Play().Stored("unlockWorld2").Start()) {
			// After the longer wait, the menu music, both background clones and the showcase rider
			// are up and the local user is signed in.
			play.Do("wait 8");
			Assert.Equal("Main Menu", play.Scene);
			Assert.True(Play.Find<MusicManager>("MusicManager").menuMusic.isPlaying);
			Assert.NotNull(GameObject.Find("1. Desert Background(Clone)"));
			Assert.NotNull(GameObject.Find("Canyon Menu Scenery(Clone)"));
			Assert.StartsWith("Characters/", Play.Find<SkinnedMeshRenderer>("Showcase Rider").sharedMesh.name);
			Assert.Contains("TAP TO PLAY", play.Shown());
			Assert.True(Social.localUser.authenticated);
			play.Do("key Escape");
			// Escape on the main menu ends the host itself rather than changing scene.
			Assert.True(play.Host.Finished);
		}
	}

	[Fact]
	public void ChoosingARiderStoresItForTheLevelAndTheSpecialRiderStaysLocked()
	{
		using (Play play = new Play().Stored("tutorial_1").Start()) {
			// The right arrow is used once as a tap and once as a key, so both inputs step the
			// rider.
			play.Do("wait 1", "tap Rider Button", "wait 1", "tap Right Arrow", "wait 1", "key RightArrow", "wait 1");
			Assert.Contains("Player Name: PRIEST", play.Shown());
			Assert.Equal(3, play.Pref("characterNumber"));
			play.Do("key LeftArrow", "wait 1", "key Escape", "wait 1");
			play.RideLevel(1, 2);
			// The rider the level loads is the one stored when the menu was left after the left
			// arrow step, not the PRIEST shown before it.
			Assert.Equal("Bohan", GameManager.Instance.currentCharacterName);
		}
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Rider Button", "wait 1", "tap Left Arrow", "wait 1");
			Assert.Contains("Player Name: ????", play.Shown());
			// Stepping left from the starting rider lands on number 15, shown as "????" without
			// the unlock.
			Assert.Equal(15, play.Pref("characterNumber"));
			play.Do("key Escape", "wait 1");
			// Escape here does not leave the rider screen.
			Assert.Equal(menuState.rider, Play.Find<mmController>("6. UI Root (2D)").menuState);
		}
		using (Play play = new Play().Stored("specialCharacterUnlocked").Start()) {
			play.Do("wait 1", "tap Rider Button", "wait 1", "tap Left Arrow", "wait 1");
			Assert.Contains("Player Name: SHEPHERD", play.Shown());
			// With the special rider unlocked, the same step lands on 16 instead.
			Assert.Equal(16, play.Pref("characterNumber"));
		}
	}

	[Fact]
	public void RecolouringAPartPaintsItsVerticesAndIsKeptAcrossAStart()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Bike Button", "wait 1");
			// Without the "bikecustomisation" key, the bike screen shows no CUSTOMS tab.
			Assert.DoesNotContain("CUSTOMS", play.Shown());
		}
		using (Play play = new Play().Stored("bikecustomisation").Start()) {
			play.Do("wait 1", "tap Bike Button", "wait 1", "tap Customs Tab Button", "wait 0.5", "tap Customs Scroll Button", "tap pedals", "tap Swatch4", "tap Color Picker", "wait 0.5");
			Mesh bike = Play.Find<SkinnedMeshRenderer>("P3_Bike:Bike_geo").sharedMesh;
			// Colours are compared as strings, so every channel including alpha must match; all
			// pedal vertices must be black.
			foreach (int vertex in GameManager.Instance.bikeVerts.pedalVerts) Assert.Equal(new Color32(0, 0, 0, 255).ToString(), bike.colors32[vertex].ToString());
			Assert.Equal(new Color32(45, 45, 45, 255).ToString(), bike.colors32[GameManager.Instance.bikeVerts.frameVerts[0]].ToString());
			Assert.Equal(1, play.Pref("pedalsAreGold"));
			// The frame keeps its grey, and the default pedal colour is left as it was, so only
			// the chosen part was repainted.
			Assert.Equal(new Color32(45, 45, 45, 255).ToString(), ((Color32)GameManager.Instance.defaultBikeColor.PedalsColor).ToString());

			play.Do("drag rotationPivot 100", "wait 0.5");
			// A drag of 100 on the pivot turns the bike to 325 degrees about y.
			Assert.Equal(325f, GameObject.Find("rotationPivot").transform.eulerAngles.y, 1);
			play.Do("tap rotationPivot", "wait 1");
			Assert.Equal(menuState.main, Play.Find<mmController>("6. UI Root (2D)").menuState);

			play.Start().Do("wait 1");
			bike = Play.Find<SkinnedMeshRenderer>("P3_Bike:Bike_geo").sharedMesh;
			// After a reboot the stored pedal colour is painted onto the mesh again.
			Assert.Equal(new Color32(0, 0, 0, 255).ToString(), bike.colors32[GameManager.Instance.bikeVerts.pedalVerts[0]].ToString());
		}
	}

	[Fact]
	public void TheShowcaseBikeWearsACompleteColourwayAndATapOnOneRecoloursTheBikeForGood()
	{
		using (Play play = new Play().Start()) {
			string blue = new Color32(30, 60, 200, 255).ToString();
			Mesh showcase = Play.Find<SkinnedMeshRenderer>("Showcase Bike").sharedMesh;
			// The showcase bike does not wear the default grey frame.
			Assert.NotEqual(new Color32(45, 45, 45, 255).ToString(), showcase.colors32[GameManager.Instance.bikeVerts.frameVerts[0]].ToString());
			play.Do("wait 1", "tap Bike Button", "wait 1", "tap Completes Tab Button", "wait 0.5", "tap Blue Complete", "wait 0.5");
			Mesh bike = Play.Find<SkinnedMeshRenderer>("P3_Bike:Bike_geo").sharedMesh;
			Assert.Equal(blue, bike.colors32[GameManager.Instance.bikeVerts.frameVerts[0]].ToString());
			// Choosing a complete saves a colour array of 17 entries under "bikeColors".
			Assert.Equal(17, PlayerPrefsX.GetColorArray("bikeColors").Length);

			play.Start().Do("wait 1");
			bike = Play.Find<SkinnedMeshRenderer>("P3_Bike:Bike_geo").sharedMesh;
			Assert.Equal(blue, bike.colors32[GameManager.Instance.bikeVerts.frameVerts[0]].ToString());
		}
	}

	[Fact]
	public void SettingsGateTheOptionsAndResetPutsEverythingBack()
	{
		using (Play play = new Play().Stored("bigHeadModeUnlocked").Start()) {
			play.Do("wait 1", "tap Settings Button", "wait 1", "tap 180s Toggle", "tap Big Head Toggle");
			// Tapping the 180s toggle turns it off, and big head can be switched on because its
			// unlock is stored.
			Assert.Equal(0, play.Pref("_180sEnabled"));
			Assert.Equal(1, play.Pref("bigHeadModeEnabled"));
			Assert.True(GameManager.Instance.bigHeadModeEnabled);
			play.Do("tap Language Button", "tap Language Button", "tap Sound Button", "tap Rider Button");
			// Two taps on the language button reach Italian, matching the order tested below.
			Assert.Contains("Language Label: Italiano", play.Shown());

			play.Start().Do("wait 1");
			Assert.True(GameManager.Instance.bigHeadModeEnabled);
			Assert.Equal("Italian", I2.Loc.LocalizationManager.CurrentLanguage);

			play.Do("tap Settings Button", "wait 1", "tap Reset Button", "tap Reset No Button");
			// Answering no to reset leaves the prefs alone.
			Assert.Equal(1, play.Pref("bigHeadModeEnabled"));
			play.Do("tap Reset Button", "tap Reset Yes Button", "wait 1");
			string shown = play.Shown();
			Assert.Contains("Language Label: English", shown);
			Assert.Contains("Sound Label: SOUND: MUSIC AND EFFECTS", shown);
			Assert.Contains("Sound: Menu Music", shown);
			Assert.Equal(0, play.Pref("bigHeadModeUnlocked"));
			Assert.Equal(0, play.Pref("SFX_settings"));
			// Reset deletes the rider choice outright instead of zeroing it, while the unlock and
			// sound prefs read 0.
			Assert.False(PlayerPrefs.HasKey("characterNumber"));
		}
	}

	[Fact]
	public void TheLanguageButtonStepsThroughTheSixLanguagesInItsOrder()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Settings Button", "wait 1");
			// Starting from English, each tap moves one step; the sixth returns to "en".
			foreach (string code in new[] { "fr", "it", "sp", "ge", "ru", "en" }) {
				play.Do("tap Language Button");
				Assert.Equal(code, PlayerPrefs.GetString("currentLanguage"));
			}
		}
	}

	[Fact]
	public void PlayGoesThroughTheLoadingSceneToWorldSelect()
	{
		using (Play play = new Play().Start()) {
			play.Do("wait 1", "tap Play Button");
			// The fade panel is already showing just after the tap, before the scene changes.
			Assert.True(Play.Find<UIPanel>("FadePanel").alpha > 0f);
			play.Do("wait 1");
			Assert.Equal("World Select", play.Scene);
			// The loading scene is only seen in the host output, since by now the active scene is
			// already World Select.
			Assert.Contains("Scene: Loading Scene", play.Output.ToString());
		}
	}
}
