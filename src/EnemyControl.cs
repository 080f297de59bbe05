/*
 * Moves a rival racer in one of four directions, drops coloured trail pieces behind it and handles
 * its crashes. Start picks one random colour, shared by the body and its trail. ChangeDirection
 * turns the racer a quarter turn. OnCollisionEnter2D either ends the race or removes only this
 * rival, depending on cup mode and PlayersLeft.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EnemyControl : MonoBehaviour {

	/// <summary>
	/// 0 moves up (+y), 1 right (+x), 2 down and 3 left; any other value leaves the racer standing
	/// still.
	/// </summary>
	public int direction = 1;
	public float speed = 1f;
	public GameObject trail;
	public GameObject explosion;
	private float r;
	private float g;
	private float b;
    private bool crashed;
    public AudioClip impact;
    
	void Start (){
		// The interval shrinks as speed grows, so pieces stay 0.12 units apart; at speed 2 a piece
		// drops every 0.06 s.
		InvokeRepeating ("LeaveTrail", 0f, 0.12f / speed);
		r = Random.Range (0, 1f);
		g = Random.Range (0, 1f);
		b = Random.Range (0, 1f);
		GetComponentInChildren<SpriteRenderer> ().color = new Color (r, g, b);

	}
	
	/// <summary>
	/// The distance per frame scales with Time.deltaTime, so the slowdown set after a crash also
	/// slows movement.
	/// </summary>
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
	}

	void LeaveTrail() {
		GameObject t = Instantiate (trail, transform.position, transform.rotation);
		t.GetComponent<SpriteRenderer> ().color = new Color(r, g, b);
	}

	public void ChangeDirection(bool isRight) {
		if (isRight) {
			// A right turn steps clockwise and 3 wraps to 0; the -90 rotation about z matches that
			// turn.
			direction = (direction + 1) % 4;
			GetComponentInChildren<Transform> ().Rotate(0, 0, -90);
		} else {
			// A left turn steps back, and 0 wraps to 3.
			if (direction == 0) {
				direction = 3;
			} else {
				direction--;
			}
			GetComponentInChildren<Transform> ().Rotate(0, 0, 90);
		}
	}

	void OnCollisionEnter2D(Collision2D other) {
        Instantiate (explosion, transform.position, transform.rotation);
        // The explosion spawns on every contact. Meeting another rival leaves both in the race, so
        // a later trail still counts; after any other contact the sound and elimination don't repeat.
        if(!crashed)
        {
            GetComponent<AudioSource>().PlayOneShot(impact);
            crashed = other.gameObject.tag != "Enemy";
            if (other.gameObject.tag == "Trail") {
                Debug.Log ("Enemy Die");

                PlayerPrefs.SetInt("Winner", 0);

                // Outside a cup, any trail hit ends the game. Invoke counts scaled time, so at
                // timeScale 0.3 the 0.5 s delay lasts about 1.7 real seconds.
                if(PlayerPrefs.GetInt("IsCup") == 0)
                {
                    PlayerPrefs.SetInt("Winner", 0);
                    Invoke("Gameover", 0.5f);
                    Time.timeScale = 0.3f;
                }
                else
                {
                    int playersLeft = PlayerPrefs.GetInt("PlayersLeft") - 1;
                    Debug.Log (r + " " + g + " " + b + " " + playersLeft);

                    // In a cup, PlayersLeft counts the racers still in. The race ends when this
                    // crash leaves one; otherwise this rival stops moving, laying trail and steering.
                    if(playersLeft == 1)
                    {
                        PlayerPrefs.SetInt("Winner", 0);
                        Invoke("Gameover", 0.5f);
                        Time.timeScale = 0.3f;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("PlayersLeft", playersLeft);
                        // Disabling the component stops Update, CancelInvoke stops the trail, and
                        // the EnemyIA call stops that component's own invokes.
                        enabled = false;
                        CancelInvoke();
                        GetComponentInChildren<EnemyIA>().CancelInvoke();
                    }
                }
            }
        }
	}

    /// <summary>
    /// This needs an object tagged "Player" that has a PlayerControl component.
    /// </summary>
    void Gameover() 
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>().Gameover();
    }
}
