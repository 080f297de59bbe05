/*
 * Shows the result screen after a battle, using values left in PlayerPrefs. Outside a cup it hides
 * the next button, reports an achievement and prints win, lose or draw (single) or which player
 * won (versus). In a cup it advances CupRound and gives the player 3, 2, 1 or 0 points for Winner
 * places 0 to 3. CalculateEnemyPos then hands the three enemies the point values the player did
 * not take. The buttons hide the banner before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject.Find ("Ads").GetComponent<AdsManager> ().ShowMBanner ();
		if (PlayerPrefs.GetInt ("IsCup") == 0) {
			GameObject.Find ("NextBut").SetActive (false);
			if (PlayerPrefs.GetInt ("IsVS",0) == 0) {
				Social.ReportProgress ("ACHIEVEMENT_ID_SINGLE", 100.0, (bool success) => {});
				// Winner 0 is a win, 1 a loss, and any other value a draw.
				if(PlayerPrefs.GetInt("Winner",0) == 0)
				{
					GameObject.Find("WinText").GetComponent<Text>().text = "You Win!";
				}
				else if(PlayerPrefs.GetInt("Winner",0) == 1)
				{
					GameObject.Find("WinText").GetComponent<Text>().text = "You Lose!";
				}
				else {
					GameObject.Find("WinText").GetComponent<Text>().text = "It's a draw!";
				}
			}
			else {
				Social.ReportProgress ("ACHIEVEMENT_ID_VERSUS", 100.0, (bool success) => {});
				// LoserPlayer defaults to 1, so with no saved value player 2 is shown as the
				// winner.
				if(PlayerPrefs.GetInt("LoserPlayer",1) == 1)
				{
					GameObject.Find("WinText").GetComponent<Text>().text = "Player 2 Win!";
				}
				else {
					GameObject.Find("WinText").GetComponent<Text>().text = "Player 1 Win!";
				}
			}
		}
		else {
			PlayerPrefs.SetInt("CupRound",PlayerPrefs.GetInt("CupRound",0)+1);
			switch(PlayerPrefs.GetInt("Winner",0))
			{
			case 0:
				GameObject.Find("WinText").GetComponent<Text>().text = "First Place!";
				PlayerPrefs.SetInt("CupScore1",PlayerPrefs.GetInt("CupScore1")+3);
				break;

			case 1:
				GameObject.Find("WinText").GetComponent<Text>().text = "Second Place!";
				PlayerPrefs.SetInt("CupScore1",PlayerPrefs.GetInt("CupScore1")+2);
				break;

			case 2:
				GameObject.Find("WinText").GetComponent<Text>().text = "Third Place!";
				PlayerPrefs.SetInt("CupScore1",PlayerPrefs.GetInt("CupScore1")+1);
				break;

			case 3:
				GameObject.Find("WinText").GetComponent<Text>().text = "Fourth Place!";
				break;
			}
			CalculateEnemyPos ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each branch redraws all three values until they differ; 6 of 27 draws succeed, so it takes
	/// about 4.5 tries on average. It then remaps the value the player took to the free 3. Example:
	/// Winner 1 (player scored 2), a draw of 2, 0, 1 becomes 3, 0, 1.
	/// </summary>
	void CalculateEnemyPos()
	{
		int pos1=0, pos2=0, pos3=0;
		switch (PlayerPrefs.GetInt ("Winner", 0)) 
		{
			case 0:
				pos1 = Random.Range(0,3);
				pos2 = Random.Range(0,3);
				pos3 = Random.Range(0,3);
				while(pos1 == pos2 || pos1 == pos3 || pos2 == pos3)
				{
					pos1 = Random.Range(0,3);
					pos2 = Random.Range(0,3);
					pos3 = Random.Range(0,3);
				}
				break;

			case 1:
				pos1 = Random.Range(0,3);
				pos2 = Random.Range(0,3);
				pos3 = Random.Range(0,3);
				while(pos1 == pos2 || pos1 == pos3 || pos2 == pos3)
				{
					pos1 = Random.Range(0,3);
					pos2 = Random.Range(0,3);
					pos3 = Random.Range(0,3);
				}
				// The player took 2 points, so any 2 becomes the unused 3.
				if(pos1 == 2)
					pos1 = 3;
				if(pos2 == 2)
					pos2 = 3;
				if(pos3 == 2)
					pos3 = 3;
				break;

			case 2:
				pos1 = Random.Range(0,3);
				pos2 = Random.Range(0,3);
				pos3 = Random.Range(0,3);
				while(pos1 == pos2 || pos1 == pos3 || pos2 == pos3)
				{
					pos1 = Random.Range(0,3);
					pos2 = Random.Range(0,3);
					pos3 = Random.Range(0,3);
				}
				// The player took 1 point, so any 1 becomes 3, leaving 0, 2 and 3.
				if(pos1 == 1)
					pos1 = 3;
				if(pos2 == 1)
					pos2 = 3;
				if(pos3 == 1)
					pos3 = 3;
				break;

			case 3:
				// The player scored 0, so the enemies share 1 to 3; the upper bound 4 is
				// exclusive.
				pos1 = Random.Range(1,4);
				pos2 = Random.Range(1,4);
				pos3 = Random.Range(1,4);
				while(pos1 == pos2 || pos1 == pos3 || pos2 == pos3)
				{
					pos1 = Random.Range(1,4);
					pos2 = Random.Range(1,4);
					pos3 = Random.Range(1,4);
				}
				break;

			default:
				pos1 = Random.Range(0,3);
				pos2 = Random.Range(0,3);
				pos3 = Random.Range(0,3);
				while(pos1 == pos2 || pos1 == pos3 || pos2 == pos3)
				{
					pos1 = Random.Range(0,3);
					pos2 = Random.Range(0,3);
					pos3 = Random.Range(0,3);
				}
				break;
		}

		PlayerPrefs.SetInt ("CupEnScore1", PlayerPrefs.GetInt ("CupEnScore1") + pos1);
		PlayerPrefs.SetInt ("CupEnScore2", PlayerPrefs.GetInt ("CupEnScore2") + pos2);
		PlayerPrefs.SetInt ("CupEnScore3", PlayerPrefs.GetInt ("CupEnScore3") + pos3);
	}

	public void NextBut ()
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HideMBanner();
		Application.LoadLevel ("CupScreen");
	}
	public void RestartBut ()
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HideMBanner();
		Application.LoadLevel ("MainBattle");
	}

	public void BackBut ()
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HideMBanner();
		Application.LoadLevel ("Menu");
	}

	static System.Action<bool> InternalLoadPlayerCallback;
	static System.Action<bool> InternalLoadCupAchievCallback;
}
