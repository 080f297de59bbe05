/*
 * Unlocks a cup button once the previous cup holds any stored medal, and lights this cup's own
 * medal image. Medal values 1, 2 and 3 pick child images 2, 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckCupAvaliable : MonoBehaviour
{
    public int prevChamp;

	// Use this for initialization
	void Start ()
    {
        // With prevChamp 0, the button unlocks once "Cup0" is above zero; a value of -1 skips the
        // check.
        if(prevChamp != -1 && PlayerPrefs.GetInt("Cup" + prevChamp, 0) > 0)
        {            
            gameObject.GetComponent<Button>().interactable = true;
        }

        Debug.Log(PlayerPrefs.GetInt("Cup" + (prevChamp+1), 0) + " -- " + (prevChamp+1));

        // This reads the entry one past prevChamp. With prevChamp 0 and "Cup1" at 3, child image 0
        // shows.
        switch(PlayerPrefs.GetInt("Cup" + (prevChamp+1), 0))
        {
            case 0:
                break;
            case 1:
                gameObject.GetComponentsInChildren<RawImage>()[2].enabled = true;
                break;
            case 2:
                gameObject.GetComponentsInChildren<RawImage>()[1].enabled = true;
                break;
            case 3:
                gameObject.GetComponentsInChildren<RawImage>()[0].enabled = true;
                break;
            default:
                break;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
