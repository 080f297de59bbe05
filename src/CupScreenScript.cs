/*
 * Shows the standings of a four-racer cup and sets up the next event. Start reads the round
 * number, scores and rival names saved in PlayerPrefs, and hooks the continue button to the method
 * for the current round. It then ranks each racer through CalculatePositions, which fills the
 * shared position strings and scores that Start prints last. The round methods write the battle
 * settings for the chosen cup and load the battle scene. When the final round is ranked, the
 * player's placing is stored as a medal and reported as an achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CupScreenScript : MonoBehaviour
{
    /// <summary>
    /// Pool of rival names; GetEnemyNames draws three different ones from it.
    /// </summary>
    public string[] names;
    /// <summary>
    /// Receives the ranked names, one line per racer, each under its position prefix.
    /// </summary>
    public Text t;
    /// <summary>
    /// Receives the point totals that line up with the positions written to t.
    /// </summary>
    public Text pointT;
    /// <summary>
    /// Each position string collects every racer placed there, each name ending in a newline, so
    /// tied racers share one position. The matching score field holds the points of the last racer
    /// placed there.
    /// </summary>
    private string firstpos = string.Empty;
    private string secpos = string.Empty;
    private string thirdpos = string.Empty;
    private string fourpos = string.Empty;
    private int firstscore;
    private int secscore;
    private int thirdscore;
    private int fourscore;

	// Use this for initialization
	void Start () 
    {
        // This needs a scene object named "Ads" that carries AdsManager; every button handler
        // below hides the banner again.
        GameObject.Find("Ads").GetComponent<AdsManager>().ShowCBanner();

        // Reset to four on every visit, so the rival crash handling can count eliminations down
        // during the next battle.
        PlayerPrefs.SetInt("PlayersLeft", 4);

        //If first event in cup
        if(PlayerPrefs.GetInt("CupRound", 0) == 0)
        {
            GetEnemyNames();
            GameObject.Find("posText").GetComponent<Text>().text = string.Empty;
            PlayerPrefs.SetInt("CupScore1", 0);

            // Each visit to the scene adds at most one listener, chosen by the stored round; round
            // 4 and unknown values add none.
            GameObject.Find("ContinueBut").GetComponent<Button>().onClick.AddListener(() => { BeginChamp(); });
        }

        //If second event in cup
        else if(PlayerPrefs.GetInt("CupRound") == 1)
        {
            GameObject.Find("ContinueBut").GetComponent<Button>().onClick.AddListener(() => { SecondEventChamp(); });
        }

        //If third event in cup
        else if(PlayerPrefs.GetInt("CupRound") == 2)
        {
            GameObject.Find("ContinueBut").GetComponent<Button>().onClick.AddListener(() => { ThirdEventChamp(); });
        }

        //If fourth event in cup
        else if(PlayerPrefs.GetInt("CupRound") == 3)
        {
            GameObject.Find("ContinueBut").GetComponent<Button>().onClick.AddListener(() => { FourthEventChamp(); });
        }

        //Hide continue if end
        else if(PlayerPrefs.GetInt("CupRound") == 4)
        {
            // After the fourth event nothing is left to play, so only ClickedMenu or
            // ClickedRestartChamp move on, and both clear the round.
            GameObject.Find("ContinueBut").SetActive(false);                      
        }

        // Missing keys read as 0, so on a first visit all four racers rank as tied.
        int userPoints = PlayerPrefs.GetInt("CupScore1", 0);
        int enPoints1 = PlayerPrefs.GetInt("CupEnScore1", 0);
        int enPoints2 = PlayerPrefs.GetInt("CupEnScore2", 0);
        int enPoints3 = PlayerPrefs.GetInt("CupEnScore3", 0);


        //Check your pos
        //Your position
        CalculatePositions(userPoints, enPoints1, enPoints2, enPoints3, "You  ");
        CalculatePositions(enPoints1, userPoints, enPoints2, enPoints3, PlayerPrefs.GetString("CupEn1", string.Empty));
        CalculatePositions(enPoints2, userPoints, enPoints1, enPoints3, PlayerPrefs.GetString("CupEn2", string.Empty));
        CalculatePositions(enPoints3, userPoints, enPoints1, enPoints2, PlayerPrefs.GetString("CupEn3", string.Empty));

        // A first place always exists, because the highest score beats or ties every rival.
        t.text = "1. " + firstpos;
        pointT.text = firstscore + " Points" +"\n";

        //If any name is in 2nd pos
        if(secpos != string.Empty)
        {
            t.text += "2. " + secpos;
            pointT.text += secscore + " Points" +"\n";
        }
        else
        {
            // An empty position adds only a blank line to the points column; the name column gets
            // nothing.
            pointT.text += "\n";
        }
        //If any name is in 3rd pos
        if(thirdpos != string.Empty)
        {
            t.text += "3. " + thirdpos;
            pointT.text += thirdscore + " Points" +"\n";
        }
        else
        {
            pointT.text += "\n";
        }
        //If any name is in 4th pos
        if(fourpos != string.Empty)
        {
            t.text += "4. " + fourpos;
            // The fourth entry ends without a newline, unlike the entries above it.
            pointT.text += fourscore + " Points";
        }
        else
        {
            pointT.text += "\n";
        }
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}

    /// <summary>
    /// Handler for round 0. Each round method follows the same pattern: CupLevel 0 to 3 picks
    /// MiniMode, SpeedMode and ActualCupLevel, then loads MainBattle. Any other CupLevel leaves the
    /// scene as it is, with the banner already hidden. Here CupLevel 1 gives MiniMode 1, SpeedMode
    /// 0 and battle level 5.
    /// </summary>
    private void BeginChamp()
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        //Champ 1 ==========
        if(PlayerPrefs.GetInt("CupLevel", 0) == 0)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 1);
            Application.LoadLevel("MainBattle");
        }
        //Champ 2 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 1)
        {
            PlayerPrefs.SetInt("MiniMode", 1);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 5);
            Application.LoadLevel("MainBattle");
        }
        //Champ 3 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 2)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 15);
            Application.LoadLevel("MainBattle");
        }
        //Champ 4 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 3)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 1);
            PlayerPrefs.SetInt("ActualCupLevel", 8);
            Application.LoadLevel("MainBattle");
        }        
    }

    /// <summary>
    /// Handler for round 1, with the same layout as BeginChamp and its own level numbers; for
    /// example, CupLevel 3 sets SpeedMode 1 and level 10.
    /// </summary>
    private void SecondEventChamp()
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        //Champ 1 ==========
        if(PlayerPrefs.GetInt("CupLevel", 0) == 0)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 4);
            Application.LoadLevel("MainBattle");
        }
        //Champ 2 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 1)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 9);
            Application.LoadLevel("MainBattle");
        }
        //Champ 3 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 2)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 16);
            Application.LoadLevel("MainBattle");
        }
        //Champ 4 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 3)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 1);
            PlayerPrefs.SetInt("ActualCupLevel", 10);
            Application.LoadLevel("MainBattle");
        } 
    }

    /// <summary>
    /// Handler for round 2; here CupLevel 1 again turns MiniMode on, with level 11.
    /// </summary>
    private void ThirdEventChamp()
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        //Champ 1 ==========
        if(PlayerPrefs.GetInt("CupLevel", 0) == 0)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 7);
            Application.LoadLevel("MainBattle");
        }
        //Champ 2 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 1)
        {
            PlayerPrefs.SetInt("MiniMode", 1);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 11);
            Application.LoadLevel("MainBattle");
        }
        //Champ 3 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 2)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 12);
            Application.LoadLevel("MainBattle");
        }
        //Champ 4 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 3)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 1);
            PlayerPrefs.SetInt("ActualCupLevel", 13);
            Application.LoadLevel("MainBattle");
        }
    }

    /// <summary>
    /// Handler for round 3, the cup's last event; here CupLevel 2 is the one with MiniMode on, at
    /// level 14.
    /// </summary>
    private void FourthEventChamp()
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        //Champ 1 ==========
        if(PlayerPrefs.GetInt("CupLevel", 0) == 0)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 8);
            Application.LoadLevel("MainBattle");
        }
        //Champ 2 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 1)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 10);
            Application.LoadLevel("MainBattle");
        }
        //Champ 3 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 2)
        {
            PlayerPrefs.SetInt("MiniMode", 1);
            PlayerPrefs.SetInt("SpeedMode", 0);
            PlayerPrefs.SetInt("ActualCupLevel", 14);
            Application.LoadLevel("MainBattle");
        }
        //Champ 4 ==========
        else if(PlayerPrefs.GetInt("CupLevel", 0) == 3)
        {
            PlayerPrefs.SetInt("MiniMode", 0);
            PlayerPrefs.SetInt("SpeedMode", 1);
            PlayerPrefs.SetInt("ActualCupLevel", 12);
            Application.LoadLevel("MainBattle");
        }
    }

    /// <summary>
    /// Leaving before the cup ends keeps CupRound, so on returning, Start branches to the same
    /// event again. After the final round the value is cleared, so the next visit starts a new cup.
    /// </summary>
    public void ClickedMenu(string menu)
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        if(PlayerPrefs.GetInt("CupRound") == 4)
        {
            PlayerPrefs.SetInt("CupRound", 0);
        }

        Application.LoadLevel(menu);        
    }

    /// <summary>
    /// This always clears CupRound, so the next cup screen draws new rivals and zeroes all scores.
    /// </summary>
    public void ClickedRestartChamp(string menu)
    {
        GameObject.Find("Ads").GetComponent<AdsManager>().HideCBanner();

        PlayerPrefs.SetInt("CupRound", 0);
        Application.LoadLevel(menu);        
    }

    /// <summary>
    /// Draws three names with replacement and redraws all three together until no two match, so the
    /// pool needs at least three distinct names for the loop to finish. It then saves the names and
    /// zeroes the rivals' scores.
    /// </summary>
    private void GetEnemyNames()
    {
        string firstEnemy = names[UnityEngine.Random.Range(0, names.Length)];
        string secEnemy = names[UnityEngine.Random.Range(0, names.Length)];
        string thirdEnemy = names[UnityEngine.Random.Range(0, names.Length)];

        while(firstEnemy.Equals(secEnemy) || firstEnemy.Equals(thirdEnemy) || secEnemy.Equals(thirdEnemy))
        {
            firstEnemy = names[UnityEngine.Random.Range(0, names.Length)];
            secEnemy = names[UnityEngine.Random.Range(0, names.Length)];
            thirdEnemy = names[UnityEngine.Random.Range(0, names.Length)];
        }

        PlayerPrefs.SetString("CupEn1", firstEnemy);
        PlayerPrefs.SetString("CupEn2", secEnemy);
        PlayerPrefs.SetString("CupEn3", thirdEnemy);

        PlayerPrefs.SetInt("CupEnScore1", 0);
        PlayerPrefs.SetInt("CupEnScore2", 0);
        PlayerPrefs.SetInt("CupEnScore3", 0);
    }

    /// <summary>
    /// Places a racer by how many rivals strictly outscore it: none gives first, one gives second,
    /// two third, three fourth. A tie never pushes a racer down, so equal scores share a position.
    /// For example, 5 points against 7, 5 and 3 fails the first test and takes the outer else, then
    /// passes both remaining tests and lands in second.
    /// </summary>
    private void CalculatePositions(int points, int rivalPoints1, int rivalPoints2, int rivalPoints3, string name)
    {
        if(points >= rivalPoints1)
        {
            if(points >= rivalPoints2)
            {
                if(points >= rivalPoints3)
                {
                    // Medal handling runs only for the player, and only once CupRound is 4. The
                    // stored "Cup" value for this CupLevel is raised to 3, 2 or 1 for gold, silver
                    // or bronze but never lowered, and achievements are reported only when the
                    // value rises.
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Gold Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.yellow;
                        // The key is "Cup" plus the level number, for example "Cup2", which is the
                        // same key CheckCupAvaliable reads.
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 3)
                        {
                            PlayerPrefs.SetInt(cup, 3);
                            GetAch();
                        }
                    }

                    firstpos = firstpos + name + "\n";
                    firstscore = points;
                }
                else
                {
                    // One rival is ahead here, because only the test against rivalPoints3 failed.
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Silver Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.grey;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 2)
                        {
                            PlayerPrefs.SetInt(cup, 2);
                            GetAch();
                        }
                    }

                    secpos = secpos + name + "\n";
                    secscore = points;
                }
            }
            else
            {
                // One rival is ahead here, through rivalPoints2.
                if(points >= rivalPoints3)
                {
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Silver Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.grey;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 2)
                        {
                            PlayerPrefs.SetInt(cup, 2);
                            GetAch();
                        }
                    }

                    secpos = secpos + name + "\n";
                    secscore = points;
                }
                else
                {
                    // Two rivals are ahead here.
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Bronze Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.red;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 1)
                        {
                            PlayerPrefs.SetInt(cup, 1);
                            GetAch();
                        }
                    }                    

                    thirdpos = thirdpos + name + "\n";
                    thirdscore = points;
                }
            }
        }
        else
        {
            // rivalPoints1 is ahead; the remaining two tests decide between second, third and
            // fourth.
            if(points >= rivalPoints2)
            {
                if(points >= rivalPoints3)
                {
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Silver Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.grey;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 2)
                        {
                            PlayerPrefs.SetInt(cup, 2);
                            GetAch();
                        }
                    }

                    secpos = secpos + name + "\n";
                    secscore = points;
                }
                else
                {
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Bronze Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.red;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 1)
                        {
                            PlayerPrefs.SetInt(cup, 1);
                            GetAch();
                        }
                    }   

                    thirdpos = thirdpos + name + "\n";
                    thirdscore = points;
                }
            }
            else
            {
                if(points >= rivalPoints3)
                {
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Bronze Cup";
                        GameObject.Find("posText").GetComponent<Text>().color = Color.red;
                        string cup = "Cup" + PlayerPrefs.GetInt("CupLevel");

                        if(PlayerPrefs.GetInt(cup) < 1)
                        {
                            PlayerPrefs.SetInt(cup, 1);
                            GetAch();
                        }
                    }  

                    thirdpos = thirdpos + name + "\n";
                    thirdscore = points;
                }
                else
                {
                    // Fourth place only sets the text; it stores no medal and reports nothing.
                    if(PlayerPrefs.GetInt("CupRound") == 4 && name == "You  ")
                    {
                        GameObject.Find("posText").GetComponent<Text>().text = "Last Place";
                    }                    

                    fourpos = fourpos + name + "\n";
                    fourscore = points;
                }
            }
        }
    }

    /// <summary>
    /// Reports full progress on the achievement for the current CupLevel, then on the all-cups
    /// achievement once "Cup0" to "Cup3" each hold at least bronze. The callbacks discard their
    /// results. A CupLevel outside 0 to 3 skips the switch and goes straight to the all-cups check.
    /// </summary>
    public void GetAch()
    {
        switch(PlayerPrefs.GetInt("CupLevel"))
        {
            case 0:
                Social.ReportProgress("YOUR_CUP1_ACHIEVEMENT_ID", 100, (bool success) => {});
                break;

            case 1:
                Social.ReportProgress("YOUR_CUP2_ACHIEVEMENT_ID", 100, (bool success) => {});
                break;

            case 2:
                Social.ReportProgress("YOUR_CUP3_ACHIEVEMENT_ID", 100, (bool success) => {});
                break;

            case 3:
                Social.ReportProgress("YOUR_CUP4_ACHIEVEMENT_ID", 100, (bool success) => {});
                break;
        }
        // GetAch runs after the new medal is stored, so the cup just won already counts here.
        if(PlayerPrefs.GetInt("Cup0") >= 1 && PlayerPrefs.GetInt("Cup1") >= 1 && PlayerPrefs.GetInt("Cup2") >= 1 && PlayerPrefs.GetInt("Cup3") >= 1)
        {
            Social.ReportProgress("YOUR_ALL_CUPS_ACHIEVEMENT_ID", 100, (bool success) => {});
        }
    }
}
