// The four scenes that Unity would load from the game's scene files, built in code with the objects
// that the scripts look up. Art is blank: sprites, levels and the explosion are placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void Register () {
		Engine.Register ("Menu", Menu);
		Engine.Register ("MainBattle", MainBattle);
		Engine.Register ("CupScreen", CupScreen);
		Engine.Register ("GameOver", GameOver);
	}

	/// <summary>
	/// The new object already sits in the scene's roots; setting the parent moves it under that
	/// parent. An inactive object hides its whole subtree from Find and from frames.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, bool active = true) {
		GameObject o = new GameObject (name);
		o.transform.parent = parent;
		o.SetActive (active);
		return o;
	}

	static Button Button (string name, Transform parent, Action click) {
		Button button = Make (name, parent).AddComponent<Button> ();
		button.onClick.AddListener (click);
		return button;
	}

	static Text Text (string name, Transform parent = null, string text = "") {
		Text component = Make (name, parent).AddComponent<Text> ();
		component.text = text;
		return component;
	}

	/// <summary>
	/// Offset and size are in the object's local units; the physics stub turns them with the object
	/// in quarter turns.
	/// </summary>
	static BoxCollider2D Box (GameObject o, float x, float y, float width, float height) {
		BoxCollider2D box = o.AddComponent<BoxCollider2D> ();
		box.offset = new Vector2 (x, y);
		box.size = new Vector2 (width, height);
		return box;
	}

	static void Menu () {
		Make ("Ads").AddComponent<AdsManager> ();
		GameObject canvas = Make ("Canvas");
		MainMenu menu = canvas.AddComponent<MainMenu> ();
		canvas.AddComponent<TiltWindow> ();

		Transform main = Make ("MainMenu", canvas.transform).transform;
		// PlayBut and VSBut share one handler, and the flag tells them apart.
		Button ("PlayBut", main, () => menu.PlayBut (false));
		Button ("VSBut", main, () => menu.PlayBut (true));
		Button ("CupBut", main, menu.CupBut);
		Button ("PersBut", main, menu.PersBut);
		Button ("AboutBut", main, menu.AboutBut);
		Button ("MoreGamesBut", main, menu.ClickedMoreGames);
		Button ("AchievBut", main, menu.ShowAchiev);

		Transform tourn = Make ("TournMenu", canvas.transform, false).transform;
		// Of the four cup buttons, only Cup0But starts out pressable. Each one gets prevChamp n -
		// 1, so Cup0 gets -1 and Cup3 gets 2.
		for (int n = 0; n < 4; n++) {
			// The loop value is copied, so each lambda keeps its own cup; capturing n itself would
			// hand the lambda whatever value n holds when the click happens.
			int cup = n;
			Button button = Button ("Cup" + n + "But", tourn, () => menu.BeginCupBut (cup));
			button.interactable = n == 0;
			button.gameObject.AddComponent<CheckCupAvaliable> ().prevChamp = n - 1;
			foreach (string medal in new[] { "Gold", "Silver", "Bronze" }) {
				// Each cup button holds Gold, Silver and Bronze images, all hidden at start.
				Make (medal, button.transform).AddComponent<RawImage> ().enabled = false;
			}
		}
		// Several menus have a BackBut. "click BackBut" reaches the first active one in scene
		// order, so it works as intended only while one menu holding a BackBut is active.
		Button ("BackBut", tourn, () => menu.BackBut ("TournMenu"));

		Transform pers = Make ("PersMenu", canvas.transform, false).transform;
		Make ("Player1Picker", pers).AddComponent<HSVPicker> ();
		Make ("Player2Picker", pers).AddComponent<HSVPicker> ();
		Make ("MiniToggle", pers).AddComponent<Toggle> ();
		Make ("SpeedToggle", pers).AddComponent<Toggle> ();
		Button ("SaveBut", pers, () => menu.BackPersMenu (true));
		Button ("CancelBut", pers, () => menu.BackPersMenu (false));

		Transform more = Make ("MoreGamesMenu", canvas.transform, false).transform;
		Button ("DownloadBut", more, () => menu.ClickedDownload ("com.example.lightcycles"));
		Button ("StudioBut", more, menu.ClickedBrimerex);
		Button ("BackBut", more, () => menu.BackBut ("MoreGamesMenu"));

		Transform about = Make ("AboutMenu", canvas.transform, false).transform;
		Button ("BackBut", about, () => menu.BackBut ("AboutMenu"));
	}

	/// <summary>
	/// Taking the prefab out of the roots keeps it out of frames, physics and Find. Instantiate can
	/// still copy it, and the copies do join the scene.
	/// </summary>
	static GameObject Prefab (string name, string tag) {
		GameObject prefab = Make (name);
		prefab.tag = tag;
		Engine.MakePrefab (prefab);
		return prefab;
	}

	// A vehicle's sprite faces up unturned; its box sits at the front, clear of its newest trail piece.
	static GameObject Vehicle (string name, string tag, float size, float x, float y, float turn) {
		GameObject vehicle = Prefab (name, tag);
		vehicle.AddComponent<SpriteRenderer> ();
		vehicle.AddComponent<AudioSource> ();
		vehicle.AddComponent<Rigidbody2D> ();
		// The box is half the vehicle's size and centred one size ahead. For size 0.2 it is 0.1
		// square and spans 0.15 to 0.25 ahead, well away from a 0.12 trail piece laid at the
		// vehicle's own position.
		Box (vehicle, 0f, size, size / 2f, size / 2f);
		vehicle.transform.localPosition = new Vector3 (x, y, 0f);
		// Turning an up-facing sprite by 90 degrees about z makes it face left, and by 270 degrees
		// face right.
		vehicle.transform.localRotation = Quaternion.Euler (0f, 0f, turn);
		return vehicle;
	}

	static GameObject Player (string name, float size, GameObject trail, GameObject explosion, AudioClip impact) {
		// Direction 3 means left, which matches the 90-degree turn. The player starts on the right
		// side heading left, the enemy on the left side heading right.
		GameObject player = Vehicle (name, "Player", size, 6.79f, 1.14f, 90f);
		PlayerControl control = player.AddComponent<PlayerControl> ();
		control.direction = 3;
		control.speed = 2f;
		control.trail = trail;
		control.explosion = explosion;
		control.impact = impact;
		return player;
	}

	// The enemy's child holds EnemyIA with a trigger box ahead; its own child 0 marks the front.
	static GameObject Enemy (string name, float size, GameObject trail, GameObject explosion, AudioClip impact) {
		GameObject enemy = Vehicle (name, "Enemy", size, -6.79f, -1.14f, 270f);
		EnemyControl control = enemy.AddComponent<EnemyControl> ();
		control.speed = 2f;
		control.trail = trail;
		control.explosion = explosion;
		control.impact = impact;
		GameObject eyes = Make ("IA", enemy.transform);
		eyes.AddComponent<EnemyIA> ();
		eyes.AddComponent<Rigidbody2D> ();
		// The trigger box is size wide and spans 2 to 4 sizes ahead; for size 0.2 that is 0.4 to
		// 0.8. Its own Rigidbody2D makes it checked for contacts. It shares the enemy's root, so
		// it never touches its own vehicle, and being a trigger it sends OnTriggerEnter2D, not a
		// collision.
		Box (eyes, 0f, size * 3f, size, size * 2f).isTrigger = true;
		// Front sits 1.5 sizes ahead of IA: 0.3 for size 0.2, 0.15 for size 0.1.
		Make ("Front", eyes.transform).transform.localPosition = new Vector3 (0f, size * 1.5f, 0f);
		return enemy;
	}

	static void MainBattle () {
		// The trail box is 0.12 across. Pieces are laid every 0.12 / speed seconds, so at any
		// speed they fall 0.12 units apart and touch edge to edge.
		GameObject trail = Prefab ("Trail", "Trail");
		trail.AddComponent<SpriteRenderer> ();
		Box (trail, 0f, 0f, 0.12f, 0.12f);
		GameObject explosion = Prefab ("Explosion", "Untagged");
		AudioClip impact = new AudioClip ();
		// All four vehicles are prefabs, so none of them is in the scene until InitGame copies it.
		InitGame game = Make ("Game").AddComponent<InitGame> ();
		game.player = Player ("Player", 0.2f, trail, explosion, impact);
		game.miniplayer = Player ("MiniPlayer", 0.1f, trail, explosion, impact);
		game.enemy = Enemy ("Enemy", 0.2f, trail, explosion, impact);
		game.minienemy = Enemy ("MiniEnemy", 0.1f, trail, explosion, impact);

		Transform levels = Make ("Levels").transform;
		// Level1 to Level16 are all inactive, empty placeholders.
		for (int n = 1; n <= 16; n++) {
			Make ("Level" + n, levels, false);
		}
		foreach (float side in new[] { -1f, 1f }) {
			// The walls are tagged Trail, so crashing into one counts like hitting a trail. Having
			// no Rigidbody2D, they are only found by moving bodies. Side walls stand at x ±8.9,
			// 10.2 tall; top and bottom lie at y ±5, 18 wide.
			Box (Make ("Wall"), 8.9f * side, 0f, 0.2f, 10.2f).gameObject.tag = "Trail";
			Box (Make ("Wall"), 0f, 5f * side, 18f, 0.2f).gameObject.tag = "Trail";
		}

		GameObject canvas = Make ("PauseCanvas");
		PauseMenu pause = canvas.AddComponent<PauseMenu> ();
		Button ("PauseBut", canvas.transform, pause.Pause);
		Button ("ResumeBut", canvas.transform, pause.Resume);
		Button ("RestartBut", canvas.transform, pause.Restart);
		Button ("MenuBut", canvas.transform, pause.BackToMenu);
		Tutorial ("Tutorial1Panel", "Tap the left or right half of the screen to turn left or right.", pause);
		Tutorial ("Tutorial2Panel", "Each player owns a half: tap its top or bottom to turn.", pause);
	}

	static void Tutorial (string name, string hint, PauseMenu pause) {
		Transform panel = Make (name).transform;
		// The hint and its OK button start out hidden.
		Text ("Hint", panel, hint).gameObject.SetActive (false);
		// The panel's own name is passed, so one handler serves both tutorials.
		Button ("OkBut", panel, () => pause.BeginFromTut (name)).gameObject.SetActive (false);
	}

	static void CupScreen () {
		CupScreenScript cup = Make ("Cup").AddComponent<CupScreenScript> ();
		cup.names = new[] { "Ada", "Bolt", "Comet", "Dash", "Ember", "Flux" };
		cup.t = Text ("Standings");
		cup.pointT = Text ("Points");
		Text ("posText");
		Make ("ContinueBut").AddComponent<Button> ();
		Button ("MenuBut", null, () => cup.ClickedMenu ("Menu"));
		// The restart handler is given "CupScreen", so the cup screen reloads itself.
		Button ("RestartBut", null, () => cup.ClickedRestartChamp ("CupScreen"));
	}

	static void GameOver () {
		OverMenu over = Make ("Over").AddComponent<OverMenu> ();
		Text ("WinText");
		Button ("NextBut", null, over.NextBut);
		Button ("RestartBut", null, over.RestartBut);
		Button ("BackBut", null, over.BackBut);
	}
}
