// One test for each job in JOBS.md, played from the start with the example's commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the whole game through text commands from the state the Play constructor sets up, then
/// checks what a player would see: which panels and scenes are open, the time scale, player
/// headings, positions and colours, result texts, saved PlayerPrefs and lines printed to the
/// console. Each test sends commands with Do and reads the results back through Find, TextOf,
/// Engine.Roots and PlayerOf. The order of commands inside a test matters, because later assertions
/// read the state that earlier steps left behind.
/// </summary>
public class JobTests : Play {
	/// <summary>
	/// Looks at every root object for a PlayerControl with the given number; Single throws when
	/// none or more than one matches, so a test fails here if a match did not spawn exactly one
	/// such player.
	/// </summary>
	static PlayerControl PlayerOf (int playerNum) {
		return Engine.Roots.Select (o => o.GetComponent<PlayerControl> ()).Single (p => p != null && p.playerNum == playerNum);
	}

	[Fact]
	public void MenuButtonsOpenTheirPanelsAndBackReturns () {
		// Each pair links a main-menu button to the panel it opens; the loop goes back to the main
		// menu after each pair, so every click starts from the same screen.
		foreach ((string button, string panel) in new[] { ("CupBut", "TournMenu"), ("MoreGamesBut", "MoreGamesMenu"), ("AboutBut", "AboutMenu"), ("PersBut", "PersMenu") }) {
			Do ("click " + button);
			Assert.NotNull (Find (panel));
			Assert.Null (Find ("MainMenu"));
			// The personalisation panel is closed with its cancel button instead of a back button.
			Do (panel == "PersMenu" ? "click CancelBut" : "click BackBut");
			Assert.Null (Find (panel));
			Assert.NotNull (Find ("MainMenu"));
		}
	}

	[Fact]
	public void SingleMatchPausesForTheTutorialOnTheFirstPlayOnly () {
		Do ("click PlayBut");
		// A time scale of zero means the tutorial hint holds the match until OK is pressed.
		Assert.Equal (0f, Time.timeScale);
		Assert.NotNull (Find ("Hint"));
		Assert.Single (Engine.Roots, o => o.tag == "Enemy");
		// GetComponentsInChildren includes the Levels object's own Transform, so a count of 2
		// means exactly one child level.
		Assert.Equal (2, Find ("Levels").GetComponentsInChildren<Transform> ().Length);
		Do ("click OkBut", "wait 1");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (PlayerOf (1).transform.position.x < 5f);
		// The tutorial has already been seen at this point, so the restarted match runs at once
		// and shows no hint.
		Do ("click PauseBut", "click RestartBut");
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (Find ("Hint"));
	}

	[Fact]
	public void VersusSplitsTheScreenBetweenTwoPlayers () {
		Do ("click VSBut");
		Assert.Equal (0f, Time.timeScale);
		Do ("click OkBut", "tap 100 100", "tap 700 400", "wait 0.5");
		Assert.Equal (2, PlayerOf (2).direction);
		Assert.Equal (0, PlayerOf (1).direction);
		// Player 2's default colour is pure blue.
		Assert.Equal (new Color (0f, 0f, 1f), PlayerOf (2).GetComponent<SpriteRenderer> ().color);
		// Player 2 starts below y = -1.5, in its own half of the split screen.
		Assert.True (PlayerOf (2).transform.position.y < -1.5f);
	}

	[Fact]
	public void TapsTurnThePlayerAndEachVehicleLaysItsOwnColour () {
		Do ("click PlayBut", "click OkBut", "tap 100 100", "wait 0.5");
		PlayerControl player = PlayerOf (1);
		// Direction 2 comes with a y below 0.5, which fits a downward heading.
		Assert.Equal (2, player.direction);
		Assert.True (player.transform.position.y < 0.5f);
		Do ("tap 700 100");
		Assert.Equal (3, player.direction);
		// The set of distinct trail colours must be exactly the player's and the enemy's. Both
		// sides are ordered by red, so the order in which the trails spawned does not matter.
		Color[] colours = Engine.Roots.Where (o => o.name == "Trail(Clone)").Select (o => o.GetComponent<SpriteRenderer> ().color).Distinct ().ToArray ();
		Color enemy = Find ("Enemy(Clone)").GetComponent<SpriteRenderer> ().color;
		Assert.Equal (new[] { player.GetComponent<SpriteRenderer> ().color, enemy }.OrderBy (c => c.r), colours.OrderBy (c => c.r));
	}

	[Fact]
	public void TheLastEnemyOutWinsAndGameOverOffersRestartAndBack () {
		Do ("click PlayBut", "click OkBut");
		// Drive steers away from walls until the scene leaves MainBattle or 60 × 300 = 18000
		// frames pass, so the enemy is the one that crashes.
		Drive ();
		Do ("wait 0.1");
		Assert.Equal ("You Win!", TextOf ("WinText"));
		// A single match has no next event, so the game-over screen has no Next button.
		Assert.Null (Find ("NextBut"));
		Do ("click RestartBut");
		Assert.Equal ("MainBattle", Engine.scene);
		// The tap plus a five-second wait runs the player into a crash, which leads to the
		// game-over screen; its Back button returns to Menu.
		Do ("tap 100 100", "wait 5", "click BackBut");
		Assert.Equal ("Menu", Engine.scene);
	}

	[Fact]
	public void PauseStopsTheMatchAndResumeKeepsSpeedMode () {
		// Speed mode is saved before the match starts. A tap made while the match is paused still
		// changes player 1's heading, here to 3.
		Do ("click PersBut", "toggle SpeedToggle", "click SaveBut", "click PlayBut", "click OkBut", "click PauseBut", "tap 100 100");
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (3, PlayerOf (1).direction);
		// By this point the log shows the pause banner both shown and destroyed.
		Assert.Contains ("banner YOUR_PAUSE_BANNER_AD_UNIT_ID shown", Printed);
		Assert.Contains ("banner YOUR_PAUSE_BANNER_AD_UNIT_ID destroyed", Printed);
		Do ("click ResumeBut");
		// Resuming restores the speed-mode time scale of 2, not 1.
		Assert.Equal (2f, Time.timeScale);
		Do ("click PauseBut", "click RestartBut");
		Assert.False (PauseMenu.paused);
		// Restarting from pause clears the static paused flag and puts player 1 back at its start,
		// (6.79, 1.14).
		Assert.Equal (new Vector3 (6.79f, 1.14f, 0f), PlayerOf (1).transform.position);
		Do ("click PauseBut", "click MenuBut");
		Assert.Equal ("Menu", Engine.scene);
		// Going back to the menu sets the time scale to 1 even though speed mode is still saved.
		Assert.Equal (1f, Time.timeScale);
	}

	// Seed 1: the player crashes in the first and third events and drives through the others, to bronze.
	[Fact]
	public void AFourEventCupEndsWithAMedalThatOpensTheNextCup () {
		// This seed replaces the seed 7 set by the base constructor, so the rivals' random play is
		// the same on every run.
		UnityEngine.Random.InitState (1);
		Do ("click CupBut", "click Cup0But");
		Assert.StartsWith ("1. You  \n", TextOf ("Standings"));
		foreach (bool drive in new[] { false, true, false, true }) {
			Do ("click ContinueBut");
			// Each event has three enemies, and the 12-second wait lets the event end, so a result
			// text is showing before Next is clicked.
			Assert.Equal (3, Engine.Roots.Count (o => o.tag == "Enemy"));
			if (drive) {
				Drive ();
			}
			Do ("wait 12");
			Assert.NotEqual ("", TextOf ("WinText"));
			Do ("click NextBut");
		}
		Assert.Null (Find ("ContinueBut"));
		Assert.Equal ("Bronze Cup", TextOf ("posText"));
		// Bronze is stored as rank 1 under the Cup0 key.
		Assert.Equal (1, PlayerPrefs.GetInt ("Cup0"));
		Assert.Contains ("achievement YOUR_CUP1_ACHIEVEMENT_ID at 100", Printed);
		Do ("click MenuBut", "click CupBut");
		// The stored rank unlocks the Cup1 button and enables the Bronze image in the cup menu.
		Assert.True (Find ("Cup1But").GetComponent<Button> ().interactable);
		Assert.True (Find ("Bronze").GetComponent<RawImage> ().enabled);
		Do ("click Cup0But", "click RestartBut");
		Assert.NotNull (Find ("ContinueBut"));
		// After a restart all four racers are tied at 0, so only the first row shows a points
		// value and the three tied rows are blank.
		Assert.Equal ("0 Points\n\n\n\n", TextOf ("Points"));
	}

	[Fact]
	public void ACupIsPlayableOnceThePreviousOneHasARank () {
		PlayerPrefs.SetInt ("Cup0", 2);
		Do ("click CupBut");
		Assert.True (Find ("Cup1But").GetComponent<Button> ().interactable);
		// Rank 2 in cup 0 unlocks cup 1 only; cup 2 stays locked because cup 1 has no rank.
		Assert.False (Find ("Cup2But").GetComponent<Button> ().interactable);
		// The three images under the Cup0 button are read in child order, and with rank 2 only the
		// middle one is enabled.
		Assert.Equal (new[] { false, true, false }, Find ("Cup0But").GetComponentsInChildren<RawImage> ().Select (i => i.enabled));
		Do ("click Cup2But");
		// Clicking the locked cup 2 button leaves the scene at Menu.
		Assert.Equal ("Menu", Engine.scene);
	}

	[Fact]
	public void SavedColoursAndModesReachTheMatch () {
		Do ("click PersBut");
		// With nothing saved, player 1's picker starts at grey 0.406.
		Assert.Equal (new Color (0.406f, 0.406f, 0.406f), Find ("Player1Picker").GetComponent<HSVPicker> ().currentColor);
		// The pick command sets a picker colour from three components, here (1, 0.5, 0) for player
		// 2. Both toggles are flipped before saving.
		Do ("pick Player2Picker 1 0.5 0", "toggle MiniToggle", "toggle SpeedToggle", "click SaveBut", "click VSBut", "click OkBut");
		Assert.Equal (2f, Time.timeScale);
		// With mini mode on, player 2 is spawned from the MiniPlayer prefab.
		Assert.Equal ("MiniPlayer(Clone)", PlayerOf (2).gameObject.name);
		Assert.Equal (new Color (1f, 0.5f, 0f), PlayerOf (2).GetComponent<SpriteRenderer> ().color);
		Do ("click PauseBut", "click MenuBut", "click PersBut");
		// Reopening the menu loads the saved prefs back into the toggle and the picker.
		Assert.True (Find ("MiniToggle").GetComponent<Toggle> ().isOn);
		Assert.Equal (new Color (1f, 0.5f, 0f), Find ("Player2Picker").GetComponent<HSVPicker> ().currentColor);
	}

	[Fact]
	public void PlayGamesSignsInAndShowsTheAchievementsReported () {
		// The sign-in line is printed during Program.Start, before any command runs.
		Assert.Contains ("Authentication successful", Printed);
		Do ("click PlayBut", "click OkBut", "tap 100 100", "wait 5", "click BackBut", "click AchievBut");
		Assert.Contains ("Play Games: achievements ACHIEVEMENT_ID_SINGLE", Printed);
	}

	[Fact]
	public void OneAdsObjectShowsTheBannersAcrossScenes () {
		// The Ads object is captured before any scene change so it can be compared by reference
		// afterwards.
		GameObject ads = Find ("Ads");
		Assert.Contains ("banner YOUR_MENU_BANNER_AD_UNIT_ID shown", Printed);
		Do ("click CupBut", "click Cup0But");
		Assert.Contains ("banner YOUR_MENU_BANNER_AD_UNIT_ID hidden", Printed);
		// By the time the cup screen opens, the cup banner has already been shown and destroyed.
		Assert.Contains ("banner YOUR_CUP_BANNER_AD_UNIT_ID shown", Printed);
		Assert.Contains ("banner YOUR_CUP_BANNER_AD_UNIT_ID destroyed", Printed);
		Do ("click MenuBut");
		Assert.Contains ("banner YOUR_MENU_BANNER_AD_UNIT_ID destroyed", Printed);
		Assert.Same (ads, Find ("Ads"));
		// The same Ads instance survives every scene change, and no second copy exists among the
		// roots.
		Assert.Single (Engine.Roots, o => o.name == "Ads");
	}

	[Fact]
	public void MoreGamesOpensTheStoreLinks () {
		Do ("click MoreGamesBut", "click DownloadBut", "click StudioBut");
		Assert.Contains ("Open URL: market://details?id=com.example.lightcycles", Printed);
		Assert.Contains ("Open URL: https://play.google.com/store/apps/developer?id=Sample+Studio", Printed);
	}

	[Fact]
	public void TheMenuTiltsTowardThePointerUpToItsRange () {
		// Pointing far to the right and waiting three seconds lets the canvas tilt reach its
		// limit. Its y component must match a 5-degree turn about y to three decimals, with no
		// tilt about x.
		Do ("point 1600 240", "wait 3");
		Quaternion turn = Find ("Canvas").transform.localRotation;
		Quaternion range = Quaternion.Euler (0f, 5f, 0f);
		Assert.Equal (range.y, turn.y, 3);
		Assert.Equal (0f, turn.x, 3);
	}
}
