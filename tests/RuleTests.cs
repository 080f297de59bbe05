// The rules that the jobs rest on: crash results, the enemy's turns, cup points and standings, and
// the saved preferences.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Sets up narrow situations, either through commands, by moving objects directly, or by writing
/// PlayerPrefs before a scene loads, and then checks one rule at a time. The rules covered are the
/// result text each crash gives in each mode, the enemy's choice of turn, how a rival behaves once
/// it is out, how places become cup points, how standings show ties and medals, and that cancelling
/// the personalisation menu saves nothing. Standings writes a whole cup state into PlayerPrefs and
/// then opens cup 0, so the cup screens render from those values.
/// </summary>
public class RuleTests : Play {
	[Theory]
	[InlineData ("click PlayBut|click OkBut|tap 100 100|wait 5", "You Lose!")]
	[InlineData ("click PlayBut|click OkBut|wait 2.8|tap 100 240|wait 5", "It's a draw!")]
	[InlineData ("click VSBut|click OkBut|tap 700 400|wait 5", "Player 2 Win!")]
	[InlineData ("click VSBut|click OkBut|tap 100 100|wait 5", "Player 1 Win!")]
	[InlineData ("click CupBut|click Cup0But|click ContinueBut|wait 12", "Fourth Place!")]
	public void ACrashGivesTheResultOfItsMode (string commands, string result) {
		// Each case is one string with commands separated by pipes, split into the separate
		// commands that Do expects.
		Do (commands.Split ('|'));
		Assert.Equal (result, TextOf ("WinText"));
	}

	// Facing right, then left, with more room above or below: the enemy turns toward it.
	[Theory]
	[InlineData (8f, -1.14f, 0, 0)]
	[InlineData (8f, 1.14f, 0, 2)]
	[InlineData (-8f, 1.14f, 2, 2)]
	[InlineData (-8f, -1.14f, 2, 0)]
	public void TheEnemyTurnsTowardTheMostRoom (float x, float y, int rightTurns, int direction) {
		Do ("click PlayBut", "click OkBut");
		EnemyControl enemy = Find ("Enemy(Clone)").GetComponent<EnemyControl> ();
		// The enemy is placed near a side wall at y = ±1.14, so one side has more room, and is
		// turned right the given number of times. Within 0.3 s its own logic must choose the
		// expected heading.
		enemy.transform.position = new Vector3 (x, y, 0f);
		for (int turn = 0; turn < rightTurns; turn++) {
			enemy.ChangeDirection (true);
		}
		Do ("wait 0.3");
		Assert.Equal (direction, enemy.direction);
	}

	// Two rivals meet, then one runs into the right wall: it is out, and lays and turns no more.
	[Fact]
	public void ARivalThatMetAnotherIsOutAtAWallAndThenStaysStill () {
		Do ("click CupBut", "click Cup0But", "click ContinueBut", "wait 0.1");
		EnemyControl[] rivals = Engine.Roots.Select (o => o.GetComponent<EnemyControl> ()).Where (e => e != null).ToArray ();
		// Moving rival 1 onto rival 0's position makes them meet. Rival 0 is then placed against
		// the right wall at x = 8.7.
		rivals[1].transform.position = rivals[0].transform.position;
		Do ("wait 0.05");
		rivals[0].transform.position = new Vector3 (8.7f, 0f, 0f);
		Do ("wait 0.05");
		Assert.False (rivals[0].enabled);
		// A cup event starts with four racers, so one rival out leaves PlayersLeft at 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("PlayersLeft"));
		// Trail pieces are counted by exact position match at the rival's spot, both before and
		// after the two-second wait.
		int pieces = Engine.Roots.Count (o => o.name == "Trail(Clone)" && o.transform.position.Equals (rivals[0].transform.position));
		Do ("wait 2");
		Assert.Equal (pieces, Engine.Roots.Count (o => o.name == "Trail(Clone)" && o.transform.position.Equals (rivals[0].transform.position)));
		Assert.Equal (1, rivals[0].direction);
	}

	[Theory]
	[InlineData (0, "First Place!", 3, new[] { 0, 1, 2 })]
	[InlineData (1, "Second Place!", 2, new[] { 0, 1, 3 })]
	[InlineData (2, "Third Place!", 1, new[] { 0, 2, 3 })]
	[InlineData (3, "Fourth Place!", 0, new[] { 1, 2, 3 })]
	public void RivalsScoreThePlacesThePlayerLeft (int winner, string text, int points, int[] rivals) {
		// GameOver is loaded directly with IsCup 1 and a Winner value. Winner 0 is first place and
		// earns 3 points; Winner 3 is fourth and earns 0.
		PlayerPrefs.SetInt ("IsCup", 1);
		PlayerPrefs.SetInt ("Winner", winner);
		Application.LoadLevel ("GameOver");
		Do ("wait 0.05");
		Assert.Equal (text, TextOf ("WinText"));
		Assert.Equal (points, PlayerPrefs.GetInt ("CupScore1"));
		// The rivals fill the places left over, so their three scores in ascending order are 0 to
		// 3 without the player's points. For example, Winner 1 gives the player 2 points and the
		// rivals 0, 1 and 3.
		Assert.Equal (rivals, Enumerable.Range (1, 3).Select (n => PlayerPrefs.GetInt ("CupEnScore" + n)).OrderBy (p => p));
	}

	/// <summary>
	/// Writes the round, the player's points and three rivals named A, B and C, then opens cup 0 so
	/// its screens show these values.
	/// </summary>
	static void Standings (int round, int you, int first, int second, int third) {
		PlayerPrefs.SetInt ("CupRound", round);
		PlayerPrefs.SetInt ("CupScore1", you);
		PlayerPrefs.SetInt ("CupEnScore1", first);
		PlayerPrefs.SetInt ("CupEnScore2", second);
		PlayerPrefs.SetInt ("CupEnScore3", third);
		PlayerPrefs.SetString ("CupEn1", "A");
		PlayerPrefs.SetString ("CupEn2", "B");
		PlayerPrefs.SetString ("CupEn3", "C");
		Do ("click CupBut", "click Cup0But");
	}

	[Fact]
	public void TiedRacersShareAPlaceAndLeaveTheNextEmpty () {
		Standings (1, 10, 10, 5, 0);
		// The player and A are tied at 10, so A's row has no number of its own and B drops to
		// place 3. The points column prints 10 once, leaves A's row blank, then shows 5 and 0.
		Assert.Equal ("1. You  \nA\n3. B\n4. C\n", TextOf ("Standings"));
		Assert.Equal ("10 Points\n\n5 Points\n0 Points", TextOf ("Points"));
	}

	[Fact]
	public void AFinishedCupRankOnlyRises () {
		PlayerPrefs.SetInt ("Cup0", 3);
		// After round 4, scoring 5 against 10 and 8 puts the player third, which is bronze, yet
		// the stored rank 3 is kept.
		Standings (4, 5, 10, 8, 0);
		Assert.Equal ("Bronze Cup", TextOf ("posText"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Cup0"));
	}

	// Cups 1 to 3 are won already: any medal in cup 0 reports it and then all cups.
	[Theory]
	[InlineData (10, 5, 5, 0, "Gold Cup", 3)]
	[InlineData (8, 10, 5, 0, "Silver Cup", 2)]
	[InlineData (5, 10, 8, 0, "Bronze Cup", 1)]
	public void EachMedalIsStoredAndReportsTheCupAchievements (int you, int first, int second, int third, string medal, int rank) {
		// Ranking cups 1 to 3 first means any medal in cup 0 also completes every cup.
		foreach (int cup in new[] { 1, 2, 3 }) {
			PlayerPrefs.SetInt ("Cup" + cup, 3);
		}
		Standings (4, you, first, second, third);
		Assert.Equal (medal, TextOf ("posText"));
		Assert.Equal (rank, PlayerPrefs.GetInt ("Cup0"));
		Assert.Contains ("achievement YOUR_CUP1_ACHIEVEMENT_ID at 100", Printed);
		Assert.Contains ("achievement YOUR_ALL_CUPS_ACHIEVEMENT_ID at 100", Printed);
	}

	[Fact]
	public void ACancelledPersMenuKeepsTheSavedPrefs () {
		Do ("click PersBut", "pick Player1Picker 1 0 0", "toggle SpeedToggle", "click SaveBut");
		// The first visit saves red and speed mode. The second picks green and turns on mini mode
		// but cancels, so the prefs still hold the first save.
		Do ("click PersBut", "pick Player1Picker 0 1 0", "toggle MiniToggle", "click CancelBut");
		Assert.Equal (1f, PlayerPrefs.GetFloat ("Player1ColorR"));
		Assert.Equal (0f, PlayerPrefs.GetFloat ("Player1ColorG"));
		Assert.Equal (0, PlayerPrefs.GetInt ("MiniMode"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SpeedMode"));
	}
}
