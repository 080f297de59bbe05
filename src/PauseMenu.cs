/*
 * Pauses by setting Time.timeScale to 0 and keeps the previous scale in actTime, so Resume and
 * BeginFromTut restore double speed when SpeedMode set it. The static paused flag mirrors the
 * state for other code.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	public static bool paused =false;
	float actTime = 1f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Restart () 
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HidePBanner();
		// timeScale and the static paused flag outlive scene loads, so both are reset before
		// leaving.
		Time.timeScale = 1.0f;
		paused = false;
		Application.LoadLevel ("MainBattle");
	}

	public void BackToMenu () 
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HidePBanner();
		paused = false;
		Time.timeScale = 1.0f;
		Application.LoadLevel ("Menu");
	}

	public void Pause ()
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().ShowPBanner();
		paused = true;
		actTime = Time.timeScale;
		Time.timeScale = 0.0f;
	}

	public void PauseTut()
	{
		paused = true;
		actTime = Time.timeScale;
		Time.timeScale = 0.0f;
	}

	public void Resume () 
	{
		GameObject.Find ("Ads").GetComponent<AdsManager>().HidePBanner();
		paused = false;
		Time.timeScale = actTime;
	}

	public void BeginFromTut(string from)
	{
		// Hides every child of the named tutorial panel, then resumes at the saved speed.
		foreach(Transform sprite in GameObject.Find(from).transform)
		{
			sprite.gameObject.SetActive(false);
		}

		paused = false;
		Time.timeScale = actTime;
	}
}
