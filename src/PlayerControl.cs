using UnityEngine;

/// <summary>
/// Player vehicle. Direction 0 is up, 1 right, 2 down, 3 left, and a right turn steps clockwise.
/// A touch that begins in LeftZone or RightZone (screen pixels) turns it.
/// </summary>
public class PlayerControl : MonoBehaviour {

	public int direction = 3;
	public float speed = 1f;
	public GameObject trail;
	public GameObject explosion;
	public int playerNum = 1;
	public Rect LeftZone;
	public Rect RightZone;
	private bool crashed;
	public AudioClip impact;

	void Start (){
		// Same spacing as EnemyControl: a piece every 0.12 / speed seconds.
		InvokeRepeating ("LeaveTrail", 0f, 0.12f / speed);
	}

	void Update () {
		switch (direction) {
		case 0:
			transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);
			break;
		case 1:
			transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
			break;
		case 2:
			transform.position = new Vector3(transform.position.x, transform.position.y - speed * Time.deltaTime, transform.position.z);
			break;
		case 3:
			transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z);
			break;
		}

		if (!PauseMenu.paused) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began && LeftZone.Contains (touch.position)) {
					ChangeDirection (false);
				}
				else if (touch.phase == TouchPhase.Began && RightZone.Contains (touch.position)) {
					ChangeDirection (true);
				}
			}
		}
	}

	void LeaveTrail() {
		// Pieces take the vehicle's colour, so SetColor paints the trail laid after it.
		GameObject t = Instantiate (trail, transform.position, transform.rotation);
		t.GetComponent<SpriteRenderer> ().color = GetComponentInChildren<SpriteRenderer> ().color;
	}

	void ChangeDirection(bool isRight) {
		if (isRight) {
			direction = (direction + 1) % 4;
		} else if (direction == 0) {
			direction = 3;
		} else {
			direction--;
		}
		ChangeRotation (isRight);
	}

	/// <summary>
	/// Turns the vehicle a quarter turn, clockwise when isRight, and leaves direction alone.
	/// </summary>
	public void ChangeRotation(bool isRight) {
		if (isRight) {
			GetComponentInChildren<Transform> ().Rotate(0, 0, -90);
		} else {
			GetComponentInChildren<Transform> ().Rotate(0, 0, 90);
		}
	}

	/// <summary>
	/// Paints the vehicle with the colour saved for its player, with MainMenu.PersBut's defaults.
	/// </summary>
	public void SetColor() {
		string key = "Player" + playerNum + "Color";
		float r = PlayerPrefs.GetFloat (key + "R", playerNum == 1 ? 0.406f : 0.0f);
		float g = PlayerPrefs.GetFloat (key + "G", playerNum == 1 ? 0.406f : 0.0f);
		float b = PlayerPrefs.GetFloat (key + "B", playerNum == 1 ? 0.406f : 1.0f);
		GetComponentInChildren<SpriteRenderer> ().color = new Color (r, g, b);
	}

	void OnCollisionEnter2D(Collision2D other) {
		Instantiate (explosion, transform.position, transform.rotation);
		// The explosion spawns on every contact, but the sound and the result happen only once.
		if(!crashed)
		{
			GetComponent<AudioSource>().PlayOneShot(impact);
			crashed = true;
			if(PlayerPrefs.GetInt("IsCup") == 1)
			{
				// The place taken counts from 0 for first: with 4 racers left it is fourth.
				PlayerPrefs.SetInt("Winner", PlayerPrefs.GetInt("PlayersLeft") - 1);
			}
			else if(PlayerPrefs.GetInt("IsVS", 0) == 1)
			{
				PlayerPrefs.SetInt("LoserPlayer", playerNum);
			}
			else if(other.gameObject.tag == "Enemy")
			{
				// Meeting the rival is a draw.
				PlayerPrefs.SetInt("Winner", 2);
			}
			else
			{
				PlayerPrefs.SetInt("Winner", 1);
			}
			Invoke("Gameover", 0.5f);
			Time.timeScale = 0.3f;
		}
	}

	public void Gameover() {
		Application.LoadLevel ("GameOver");
	}
}
