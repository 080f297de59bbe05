/*
 * Drives the main menu. Submenus are children of this object, shown and hidden by name, and the
 * buttons store the chosen mode in PlayerPrefs before loading a scene; InitGame and OverMenu read
 * the same keys. The personalisation panel loads the saved player colours and the mini and speed
 * toggles into its controls, and writes them back only when closed with save. Start shows the menu
 * banner and signs in to Google Play Games, which ShowAchiev also relies on.
 */
using UnityEngine;

using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour {
	HSVPicker pickplay1;
	HSVPicker pickplay2;
	bool authent;
	// Use this for initialization
	void Start () {
		GameObject.Find ("Ads").GetComponent<AdsManager>().ShowMBanner();
		AuthenticateGPG();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void PlayBut (bool isVS)
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HideMBanner();
		// IsCup must be cleared because BeginCupBut leaves it at 1, and InitGame would otherwise
		// set up a cup battle.
		PlayerPrefs.SetInt ("IsCup", 0);
		if (isVS) {
			PlayerPrefs.SetInt ("IsVS", 1);
		}
		else {
			PlayerPrefs.SetInt ("IsVS", 0);
		}
		Application.LoadLevel ("MainBattle");
	}

	public void BeginCupBut(int numCup)
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HideMBanner();
		PlayerPrefs.SetInt ("IsCup", 1);
		// Choosing the same cup again keeps CupRound, so play resumes. A different cup restarts at
		// round 0.
		if (PlayerPrefs.GetInt ("CupLevel") != numCup) {
			PlayerPrefs.SetInt("CupLevel",numCup);
			PlayerPrefs.SetInt("CupRound",0);
		}
		Application.LoadLevel ("CupScreen");
	}

	/// <summary>
	/// Shows MainMenu and hides only the child named from. Other children keep their state.
	/// </summary>
	public void BackBut (string from)
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(true);
			}
			else			
			if(child.gameObject.name == from)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	public void CupBut()
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(false);
			}
			else			
			if(child.gameObject.name == "TournMenu")
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	public void ClickedMoreGames()
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(false);
			}
			else			
			if(child.gameObject.name == "MoreGamesMenu")
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// what is a store package id, opened through the market scheme.
	/// </summary>
	public void ClickedDownload(string what)
	{
		Application.OpenURL("market://details?id="+what);
	}

	public void ClickedBrimerex()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}

	public void AboutBut()
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(false);
			}
			else			
			if(child.gameObject.name == "AboutMenu")
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	public void PersBut()
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(false);
			}
			else			
			if(child.gameObject.name == "PersMenu")
			{
				child.gameObject.SetActive(true);
				// GetComponentsInChildren skips inactive objects by default, so the pickers are
				// looked up only after PersMenu is switched on. The first two found, in hierarchy
				// order, are taken as player 1 and player 2, so at least two must exist.
				HSVPicker pick1 = GetComponentsInChildren<HSVPicker> ()[0];
				HSVPicker pick2 = GetComponentsInChildren<HSVPicker> ()[1];
				float r1, g1, b1, r2, g2, b2;
				// When nothing is saved, player 1 defaults to grey (0.406 in every channel) and
				// player 2 to pure blue.
				r1 = PlayerPrefs.GetFloat ("Player1ColorR", 0.406f);
				g1 = PlayerPrefs.GetFloat ("Player1ColorG", 0.406f);
				b1 = PlayerPrefs.GetFloat ("Player1ColorB", 0.406f);
				r2 = PlayerPrefs.GetFloat ("Player2ColorR", 0.0f);
				g2 = PlayerPrefs.GetFloat ("Player2ColorG", 0.0f);
				b2 = PlayerPrefs.GetFloat ("Player2ColorB", 1.0f);

				pick1.AssignColor(new Color(r1,g1,b1));
				pick2.AssignColor(new Color(r2,g2,b2));

				// Toggles show the saved prefs, so a change cancelled earlier is not shown.
				if(PlayerPrefs.GetInt("MiniMode",0) == 1)
				{
					GameObject.Find("MiniToggle").GetComponent<Toggle>().isOn = true;
				}
				else
				{
					GameObject.Find("MiniToggle").GetComponent<Toggle>().isOn = false;
				}
				
				if(PlayerPrefs.GetInt("SpeedMode",0) == 1)
				{
					GameObject.Find("SpeedToggle").GetComponent<Toggle>().isOn = true;
				}
				else
				{
					GameObject.Find("SpeedToggle").GetComponent<Toggle>().isOn = false;
				}
				}

		}
	}

	/// <summary>
	/// The pickers are read before PersMenu is hidden below, since inactive pickers would not be
	/// found. With save false nothing is written, so edits are dropped and PersBut reloads the
	/// stored values next time.
	/// </summary>
	public void BackPersMenu(bool save)
	{
		HSVPicker pick1 = GetComponentsInChildren<HSVPicker> ()[0];
		HSVPicker pick2 = GetComponentsInChildren<HSVPicker> ()[1];
		if (save) {
			PlayerPrefs.SetFloat("Player1ColorR",pick1.currentColor.r);
			PlayerPrefs.SetFloat("Player1ColorG",pick1.currentColor.g);
			PlayerPrefs.SetFloat("Player1ColorB",pick1.currentColor.b);
			PlayerPrefs.SetFloat("Player2ColorR",pick2.currentColor.r);
			PlayerPrefs.SetFloat("Player2ColorG",pick2.currentColor.g);
			PlayerPrefs.SetFloat("Player2ColorB",pick2.currentColor.b);
			
			// Stored as 1 or 0, the form InitGame compares against.
			if(GameObject.Find("MiniToggle").GetComponent<Toggle>().isOn)
			{
				PlayerPrefs.SetInt("MiniMode",1);
			}
			else {
				PlayerPrefs.SetInt("MiniMode",0);
			}
			
			if(GameObject.Find("SpeedToggle").GetComponent<Toggle>().isOn)
			{
				PlayerPrefs.SetInt("SpeedMode",1);
			}
			else {
				PlayerPrefs.SetInt("SpeedMode",0);
			}
		}

		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "MainMenu")
			{
				child.gameObject.SetActive(true);
			}
			else			
			if(child.gameObject.name == "PersMenu")
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	public void ShowAchiev()
	{
		AuthenticateGPG ();
		Social.ShowAchievementsUI();
	}

	public void AuthenticateGPG()
	{
		// authent is set only in the success callback, so a failed sign-in is tried again on each
		// call.
		if (!authent) {
			PlayGamesPlatform.Activate ();
			Social.localUser.Authenticate ((bool success) => {
				if(success){
					Debug.Log("Authentication successful");
					string userInfo = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: " + Social.localUser.underage;
					Debug.Log(userInfo);
					authent = true;
				}
				else
					Debug.Log("Authentication failed");
			});
		}
	}
}
