// Runs the game from the start as a player does: the stand-ins' state is static, so the tests run
// one at a time and each clears it first.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play {
	readonly StringWriter printed = new StringWriter ();

	protected Play () {
		Engine.Reset ();
		AdsManager.manager = null;
		PauseMenu.paused = false;
		UnityEngine.Random.InitState (7);
		Console.SetOut (printed);
		Program.Start ();
	}

	protected string Printed { get { return printed.ToString (); } }

	protected static void Do (params string[] commands) {
		foreach (string command in commands) {
			Program.Command (command);
		}
	}

	protected static GameObject Find (string name) {
		return GameObject.Find (name);
	}

	protected static string TextOf (string name) {
		return Find (name).GetComponent<Text> ().text;
	}

	static Vector2 Heading (int direction) {
		return new[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left }[direction];
	}

	// Plays the match as a watchful player would: a tap toward the side with more room when the way
	// ahead closes in.
	protected static void Drive () {
		for (int frame = 0; frame < 60 * 300 && Engine.scene == "MainBattle"; frame++) {
			PlayerControl player = Find ("Player(Clone)").GetComponent<PlayerControl> ();
			Vector2 at = player.transform.position;
			Vector2 ahead = Heading (player.direction), right = Heading ((player.direction + 1) % 4), left = Heading ((player.direction + 3) % 4);
			if (Physics2D.Raycast (at + ahead * 0.3f, ahead).distance < 0.3f) {
				bool turnRight = Physics2D.Raycast (at + right * 0.1f, right).distance > Physics2D.Raycast (at + left * 0.1f, left).distance;
				Rect zone = turnRight ? player.RightZone : player.LeftZone;
				Engine.Tap (zone.x + 1f, zone.y + 1f);
			}
			Engine.Frame ();
		}
	}
}
