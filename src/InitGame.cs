/*
 * Sets up a battle from options saved in PlayerPrefs: game speed, small or normal prefabs, and a
 * mode read from IsCup and IsVS. Single play spawns the player and one enemy, versus spawns two
 * players that split the screen, and cup play spawns the player and three enemies. Each mode then
 * activates one level through ChooseLevel. Tutorials pause through PauseMenu.PauseTut after the
 * speed is set, so the chosen speed is the one restored on resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitGame : MonoBehaviour {
	public GameObject player;
	public GameObject enemy;
	public GameObject miniplayer;
	public GameObject minienemy;

	void Start () {
		if (PlayerPrefs.GetInt ("SpeedMode", 0) == 1) {
			Time.timeScale = 2f;
		}
		else {
			Time.timeScale = 1f;
		}
		// The mini prefabs replace the assigned ones before any Instantiate below.
		if (PlayerPrefs.GetInt ("MiniMode", 0) == 1) {
			player = miniplayer;
			enemy = minienemy;
		}

		GameObject playerObj = Instantiate (player);
		// A missing IsCup reads as 0, so a fresh install starts outside a cup.
		if (PlayerPrefs.GetInt ("IsCup") == 0) {
			if (PlayerPrefs.GetInt ("IsVS", 0) == 0) {
				// FirstPlay is saved before the tutorial shows, so the single-play tutorial
				// appears only once, while the versus tutorial below shows every time.
				if(PlayerPrefs.GetInt("FirstPlay",0) == 0)
				{
					PlayerPrefs.SetInt("FirstPlay",1);
					foreach(Transform sprite in GameObject.Find("Tutorial1Panel").transform)
					{
						sprite.gameObject.SetActive(true);
					}
					
					GameObject.Find("PauseCanvas").GetComponent<PauseMenu>().PauseTut();
				}
				Instantiate (enemy);
				// Integer division halves the screen. For example, width 1081 gives 540, so the
				// right zone starts at 540 and is 540 wide.
				playerObj.GetComponent<PlayerControl> ().LeftZone = new Rect (0, 0, Screen.width / 2, Screen.height);
				playerObj.GetComponent<PlayerControl> ().RightZone  = new Rect (Screen.width / 2, 0, Screen.width / 2, Screen.height);
			}
			else {
				GameObject.Find("PauseCanvas").GetComponent<PauseMenu>().PauseTut();
				foreach(Transform sprite in GameObject.Find("Tutorial2Panel").transform)
				{
					sprite.gameObject.SetActive(true);
				}
				
				GameObject playerObj2 = Instantiate (player, new Vector3 (-6.79f, -1.14f, 0.0f), new Quaternion (0, 0, 0, 0));
				playerObj.GetComponent<PlayerControl> ().playerNum = 1;
				playerObj2.GetComponent<PlayerControl> ().playerNum = 2;
				playerObj2.GetComponent<PlayerControl> ().direction = 1;
				playerObj2.GetComponent<PlayerControl> ().ChangeRotation (true);
				// Player 1's zones are the right half cut at half height, and player 2's zones are
				// the left half, with the two halves given in the opposite order.
				playerObj.GetComponent<PlayerControl> ().LeftZone = new Rect (Screen.width / 2, 0, Screen.width / 2, Screen.height / 2);
				playerObj.GetComponent<PlayerControl> ().RightZone = new Rect (Screen.width / 2, Screen.height / 2, Screen.width / 2, Screen.height / 2);
				playerObj2.GetComponent<PlayerControl> ().LeftZone= new Rect (0, Screen.height / 2, Screen.width / 2, Screen.height / 2);
				playerObj2.GetComponent<PlayerControl> ().RightZone  = new Rect (0, 0, Screen.width / 2, Screen.height / 2);
				playerObj2.GetComponent<PlayerControl> ().SetColor ();
			}
			playerObj.GetComponent<PlayerControl> ().SetColor ();
			ChooseLevel ();
		} 
		else {
			// Reset to 4 each cup round, matching the player plus the three enemies spawned below.
			PlayerPrefs.SetInt ("PlayersLeft", 4);
			playerObj.GetComponent<PlayerControl> ().SetColor ();
			playerObj.GetComponent<PlayerControl> ().LeftZone = new Rect (0, 0, Screen.width / 2, Screen.height);
			playerObj.GetComponent<PlayerControl> ().RightZone = new Rect (Screen.width / 2, 0, Screen.width / 2, Screen.height);
			Instantiate (enemy);
			Instantiate (enemy, new Vector3 (-7.26f,-3.89f,0.0f), Quaternion.Euler (0.0f, 0.0f, 270.0f));
			Instantiate (enemy, new Vector3 (-7.26f,3.03f,0.0f), Quaternion.Euler (0.0f, 0.0f, 270.0f));
			ChooseLevel ();
		}
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Outside a cup, a level from 1 to 16 is picked at random, because the integer upper bound 17
	/// is exclusive. In a cup, ActualCupLevel (default 1) is used. Only the child of Levels named
	/// Level plus that number is activated, and if none matches no level is shown.
	/// </summary>
	void ChooseLevel ()
	{
		GameObject levels = GameObject.Find ("Levels");
		int selectedLevel = 1;
		if (PlayerPrefs.GetInt ("IsCup") == 0) {
			selectedLevel = Random.Range (1, 17);
		}
		else {
			selectedLevel = PlayerPrefs.GetInt("ActualCupLevel",1);
		}

		foreach(Transform level in levels.transform)
		{
			if(level.gameObject.name == "Level"+selectedLevel)
			{
				level.gameObject.SetActive(true);
			}
		}

	}
}
