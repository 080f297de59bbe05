/*
 * Steers an enemy by deciding, on a random timer and on every trigger contact, whether to turn.
 * WhereToGo reads the direction from the parent's EnemyControl, measures open space on both sides
 * and straight ahead with CloserHit, and calls ChangeDirection when a side is open farther than
 * the way ahead and wins against the other side. CloserHit keeps the shortest of three parallel
 * rays, so an obstacle in front of any one of them shortens the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyIA : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The first delay (1 to 6.1 s) and the repeat interval (0.5 to 4.1 s) are drawn once per
		// enemy, so enemies spawned together decide at different rhythms.
		InvokeRepeating("WhereToGo", Random.Range(1f, 6.1f), Random.Range(0.5f, 4.1f));
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Entering any trigger makes the enemy decide at once instead of waiting for the timer.
	/// </summary>
	void OnTriggerEnter2D (Collider2D collision)
	{
		WhereToGo ();
	}


	/// <summary>
	/// Direction codes match CloserHit's (0 up, 1 right, 2 down, 3 left), since the ahead ray
	/// always casts in the current code. Side rays start 0.1 off the parent's position, and the
	/// ahead ray starts 0.1 past the first child's position. true is passed when the clockwise side
	/// is strictly farthest, and false when the other side is at least as far and beats the way
	/// ahead. Nothing happens when ahead wins, or for codes outside 0 to 3.
	/// </summary>
	void WhereToGo()
	{
		RaycastHit2D ray1, ray2, ray3;
		switch (GetComponentInParent<EnemyControl> ().direction) 
		{
		case 0:
			ray1 = CloserHit (3, (Vector2)transform.parent.transform.position + Vector2.left * 0.1f);
			ray2 = CloserHit (1, (Vector2)transform.parent.transform.position + Vector2.right * 0.1f);
			ray3 = CloserHit (0, (Vector2)transform.GetChild (0).position + Vector2.up * 0.1f);
			// Example heading up with left 2, right 5, ahead 3: right beats both, so true. With
			// ahead 6 nothing changes. With left 5, right 2, ahead 3 the result is false. Equal
			// sides fall to the else branch.
			if(Mathf.Abs(ray2.distance) > Mathf.Abs(ray1.distance))
			{
				if(Mathf.Abs(ray2.distance) > Mathf.Abs(ray3.distance))
				{
					GetComponentInParent<EnemyControl> ().ChangeDirection (true);
				}
			}
			else if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray3.distance))
			{
				GetComponentInParent<EnemyControl> ().ChangeDirection (false);
			}
			break;

		case 1:
			ray1 = CloserHit (0, (Vector2)transform.parent.transform.position + Vector2.up * 0.1f);
			ray2 = CloserHit (2, (Vector2)transform.parent.transform.position + Vector2.down * 0.1f);
			ray3 = CloserHit (1, (Vector2)transform.GetChild (0).position + Vector2.right * 0.1f);
			if(Mathf.Abs(ray2.distance) > Mathf.Abs(ray1.distance))
			{
				if(Mathf.Abs(ray2.distance) > Mathf.Abs(ray3.distance))
				{
					GetComponentInParent<EnemyControl> ().ChangeDirection (true);
				}
			}
			else if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray3.distance))
			{
				GetComponentInParent<EnemyControl> ().ChangeDirection (false);
			}
			break;

		case 2:
			ray1 = CloserHit (3, (Vector2)transform.parent.transform.position + Vector2.left * 0.1f);
			ray2 = CloserHit (1, (Vector2)transform.parent.transform.position + Vector2.right * 0.1f);
			ray3 = CloserHit (2, (Vector2)transform.GetChild (0).position + Vector2.down * 0.1f);
			if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray2.distance))
			{
				if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray3.distance))
				{
					GetComponentInParent<EnemyControl> ().ChangeDirection (true);
				}
			}
			else if(Mathf.Abs(ray2.distance) > Mathf.Abs(ray3.distance))
			{
				GetComponentInParent<EnemyControl> ().ChangeDirection (false);
			}
			break;

		case 3:
			ray1 = CloserHit (0, (Vector2)transform.parent.transform.position + Vector2.up * 0.1f);
			ray3 = CloserHit (2, (Vector2)transform.parent.transform.position + Vector2.down * 0.1f);
			// Unlike the other cases, ray2 is the ahead ray here and ray3 is the lower side.
			ray2 = CloserHit (3, (Vector2)transform.GetChild (0).position + Vector2.left * 0.1f);
			if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray3.distance))
			{
				if(Mathf.Abs(ray1.distance) > Mathf.Abs(ray2.distance))
				{
					GetComponentInParent<EnemyControl> ().ChangeDirection (true);
				}
			}
			else if(Mathf.Abs(ray3.distance) > Mathf.Abs(ray2.distance))
			{
				GetComponentInParent<EnemyControl> ().ChangeDirection (false);
			}
			break;

		}
	}


	/// <summary>
	/// Casts from posCentr and from 0.1 to each side across the whereTo direction, and returns the
	/// shortest hit. A whereTo outside 0 to 3 casts up, like 0.
	/// </summary>
	RaycastHit2D CloserHit(int whereTo, Vector2 posCentr)
	{
		RaycastHit2D hit1, hit2, hit3, closest;
		switch(whereTo)
		{
		case 0:
			hit1 = Physics2D.Raycast (posCentr + Vector2.left * 0.1f, Vector2.up);
			hit2 = Physics2D.Raycast (posCentr + Vector2.right * 0.1f, Vector2.up);
			hit3 = Physics2D.Raycast (posCentr, Vector2.up);
			break;

		case 1:
			hit1 = Physics2D.Raycast (posCentr + Vector2.up * 0.1f, Vector2.right);
			hit2 = Physics2D.Raycast (posCentr + Vector2.down * 0.1f, Vector2.right);
			hit3 = Physics2D.Raycast (posCentr, Vector2.right);
			break;

		case 2:
			hit1 = Physics2D.Raycast (posCentr + Vector2.left * 0.1f, Vector2.down);
			hit2 = Physics2D.Raycast (posCentr + Vector2.right * 0.1f, Vector2.down);
			hit3 = Physics2D.Raycast (posCentr, Vector2.down);
			break;

		case 3:
			hit1 = Physics2D.Raycast (posCentr + Vector2.up * 0.1f, Vector2.left);
			hit2 = Physics2D.Raycast (posCentr + Vector2.down * 0.1f, Vector2.left);
			hit3 = Physics2D.Raycast (posCentr, Vector2.left);
			break;

		default:
			hit1 = Physics2D.Raycast (posCentr + Vector2.left * 0.1f, Vector2.up);
			hit2 = Physics2D.Raycast (posCentr + Vector2.right * 0.1f, Vector2.up);
			hit3 = Physics2D.Raycast (posCentr, Vector2.up);
			break;
		}

		// On equal distances the later ray wins, e.g. 2, 2, 3 returns hit2.
		if (hit1.distance < hit2.distance) {
			if (hit1.distance < hit3.distance) {
				closest = hit1;
			}
			else if (hit2.distance < hit3.distance) {
				closest = hit2;
			}
			else {
				closest = hit3;
			}
		}
		else if (hit2.distance < hit3.distance) {
			closest = hit2;
		}
		else {
			closest = hit3;
		}

		return closest;
	}
}
