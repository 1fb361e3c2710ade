using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class TimerScript : MonoBehaviour
{
    //timer variables
    float totalTimer;
    float levelTimer;

    //input screen at the end
    public Text nameInput; //the text queue thng
    public string playerName; //the dogwater name of the player
    /// <summary>
    /// Set only when the run made it onto the board, so the same run cannot be entered twice.
    /// </summary>
    bool timeAdded; //prevents multiple high scores from being added
    bool typing; //controls unlocking cursor for inputs 
    public GameObject hud;
    public GameObject inputScreen;
    public MouseLook cameraMouseLook;
    public GunSway gunSway;
    bool counting = true; //stops timer when at end

    //text thingos
    public Text totalTimerText;
    public Text levelTimerText;
    public Text scoreScreenTotalTime;
    public Text[] scoreScreenLevels;

    public Text[] highScoreTexts; //to format times on the time board
    public Text[] highScoreNameTexts; //to write names on the time board

    //sound
    public AudioSource finishRoomAS;
    public AudioClip finish;
    public AudioClip amazing;


    //time variables
    float[] times = new float[12]; //12 is number of levels, but i should parmeterize that but i cannot be bothered
    /// <summary>
    /// Slot 0 is the best time. A value of 0 means the slot is empty, not a time of zero.
    /// </summary>
    float[] highScores = new float[5];
    string[] highScoreNames = new string[5];

    public bool lockControls;



    void Start()
    {
        GetHighScores(); //loads high score data
        UpdateScoreBoard(); //puts it on screen
    }

    void Update()
    {
        // Taken before this frame's input, so the Cancel that closes name entry does not also quit
        // the game.
        bool wasTyping = typing;
        //if the level is playing
        if (counting)
        {
            //counts time, conversion
            totalTimer += Time.deltaTime;
            levelTimer += Time.deltaTime;
            totalTimerText.text = GetValueAsTimeString(totalTimer);
            levelTimerText.text = GetValueAsTimeString(levelTimer);
        }
        else //if you have beat the game
        {
            // Copies the text field every frame while typing, so Submit always saves the current
            // text.
            if (typing)
            {
                playerName = nameInput.text;
            }
            //open name input
            if (Input.GetKeyDown("f"))
            {
                if (!timeAdded)
                {
                    inputScreen.SetActive(true);
                    // The player's own look, movement and shooting are turned off so typing does
                    // not move or fire.
                    GetComponent<MouseLook>().enabled = false;
                    GetComponent<Movement>().enabled = false;
                    GetComponent<ShootingScript>().enabled = false;
                    cameraMouseLook.enabled = false;
                    gunSway.enabled = false;
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    typing = true;
                }
            }
            // Clears the whole board. It works only after the run has finished, and not while typing.
            if (Input.GetKeyDown("`") && !typing)
            {
                ResetScoreBoard();
            }
            //close name input if the declined to add to leaderboard
            if (Input.GetButtonDown("Cancel") && typing)
            {
                CloseInputScreen();
            }
            //name the new highscore
            if (Input.GetButtonDown("Submit") && typing)
            {
                // Saving comes before closing because CloseInputScreen clears typing.
                SaveNewscore();
                CloseInputScreen();
            }
        }



        // Scene 0 reloads from the start; typing blocks this so a name may contain p.
        if (Input.GetKeyDown("p") && !typing)
        {
            SceneManager.LoadScene(0);
        }
        if (Input.GetButtonDown("Cancel") && !typing && !wasTyping)
        {
            Application.Quit();
        }
    }

    //formattinng stuffs stuffs
    string GetValueAsTimeString(float value)
    {
        float totalMinutes = 0;
        float totalSeconds = 0;
        // Whole minutes are counted by repeated subtraction, so the string keeps going past 99
        // minutes. Rounding to hundredths first lets 59.996 roll over to the next minute.
        value = Mathf.Round(value * 100) / 100;
        while (value >= 60)
        {
            totalMinutes++;
            value -= 60;
        }
        totalSeconds = value;

        string totalTimeString;
        if (totalMinutes < 10)
        {
            totalTimeString = "0" + Mathf.RoundToInt(totalMinutes);
        }
        else
        {
            totalTimeString = Mathf.RoundToInt(totalMinutes).ToString();
        }
        if (totalSeconds < 10)
        {
            totalTimeString = totalTimeString + ":0" + (Mathf.Round(totalSeconds * 100) / 100);
        }
        else
        {
            totalTimeString = totalTimeString + ":" + (Mathf.Round(totalSeconds * 100) / 100);
        }

        return totalTimeString;
    }

    /// <summary>
    /// level is 1-based and must be from 1 to times.Length, or the indexes below fail.
    /// </summary>
    void AddTime(int level)
    {
        Debug.Log("Added Time " + levelTimer);
        times[level - 1] = levelTimer;
        scoreScreenLevels[level - 1].text = "Level " + level + "    " + GetValueAsTimeString(levelTimer);
        // The level timer restarts here, so the next level counts from the moment this trigger is
        // entered.
        levelTimer = 0;
    }

    //turn on mouselook and controls for when input screen closed
    public void CloseInputScreen()
    {
       
        inputScreen.SetActive(false);
        GetComponent<MouseLook>().enabled = true;
        GetComponent<Movement>().enabled = true;
        GetComponent<ShootingScript>().enabled = true;
        cameraMouseLook.enabled = true;
        gunSway.enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        typing = false;

    }

    private void OnTriggerEnter(Collider other)
    {
        //checks for exit trigger box
        if (other.gameObject.name == "ExitTrigger")
        {
            ExitTrigger trigger = other.gameObject.GetComponent<ExitTrigger>();
            // Each level's time is recorded only once, even if the player walks back through the
            // trigger.
            if (!trigger.alreadyEntered) //prevents debug from time travel nonsense (when level time is 0 but total time counts)
            {
                AddTime(trigger.level); //adds time to level timer
                trigger.alreadyEntered = true;
                //if entering the last level
                if (trigger.level == times.Length)
                {
                    //log and stop counting
                    scoreScreenTotalTime.text = GetValueAsTimeString(totalTimer);
                    hud.SetActive(false);
                    finishRoomAS.PlayOneShot(finish);
                    counting = false;
                }

            }
        }
    }

    //gets and updates highscore variables
    void GetHighScores()
    {
        highScores[0] = PlayerPrefs.GetFloat("highscore0");
        highScores[1] = PlayerPrefs.GetFloat("highscore1");
        highScores[2] = PlayerPrefs.GetFloat("highscore2");
        highScores[3] = PlayerPrefs.GetFloat("highscore3");
        highScores[4] = PlayerPrefs.GetFloat("highscore4");

        highScoreNames[0] = PlayerPrefs.GetString("highscoreName0");
        highScoreNames[1] = PlayerPrefs.GetString("highscoreName1");
        highScoreNames[2] = PlayerPrefs.GetString("highscoreName2");
        highScoreNames[3] = PlayerPrefs.GetString("highscoreName3");
        highScoreNames[4] = PlayerPrefs.GetString("highscoreName4");

    }
    //puts new highscores into board
    void UpdateScoreBoard()
    {
        highScoreTexts[0].text = GetValueAsTimeString(highScores[0]);
        highScoreTexts[1].text = GetValueAsTimeString(highScores[1]);
        highScoreTexts[2].text = GetValueAsTimeString(highScores[2]);
        highScoreTexts[3].text = GetValueAsTimeString(highScores[3]);
        highScoreTexts[4].text = GetValueAsTimeString(highScores[4]);

        highScoreNameTexts[0].text = highScoreNames[0];
        highScoreNameTexts[1].text = highScoreNames[1];
        highScoreNameTexts[2].text = highScoreNames[2];
        highScoreNameTexts[3].text = highScoreNames[3];
        highScoreNameTexts[4].text = highScoreNames[4];

        PlayerPrefs.SetFloat("highscore0", highScores[0]);
        PlayerPrefs.SetFloat("highscore1", highScores[1]);
        PlayerPrefs.SetFloat("highscore2", highScores[2]);
        PlayerPrefs.SetFloat("highscore3", highScores[3]);
        PlayerPrefs.SetFloat("highscore4", highScores[4]);

        PlayerPrefs.SetString("highscoreName0", highScoreNames[0]);
        PlayerPrefs.SetString("highscoreName1", highScoreNames[1]);
        PlayerPrefs.SetString("highscoreName2", highScoreNames[2]);
        PlayerPrefs.SetString("highscoreName3", highScoreNames[3]);
        PlayerPrefs.SetString("highscoreName4", highScoreNames[4]);
    }
    //Resets
    void ResetScoreBoard()
    {
        // Zero marks an empty slot, so the next finished run will always get onto the board.
        PlayerPrefs.SetFloat("highscore0", 0);
        PlayerPrefs.SetFloat("highscore1", 0);
        PlayerPrefs.SetFloat("highscore2", 0);
        PlayerPrefs.SetFloat("highscore3", 0);
        PlayerPrefs.SetFloat("highscore4", 0);

        PlayerPrefs.SetString("highscoreName0", "Nobody");
        PlayerPrefs.SetString("highscoreName1", "Nobody");
        PlayerPrefs.SetString("highscoreName2", "Nobody");
        PlayerPrefs.SetString("highscoreName3", "Nobody");
        PlayerPrefs.SetString("highscoreName4", "Nobody");
        // Reloads from PlayerPrefs so the arrays and the screen match the cleared data.
        GetHighScores();
        UpdateScoreBoard();
    }
    //sets name
    public void SetPlayerName()
    {
        playerName = nameInput.text;
    }
    public void SaveNewscore()
    {
        //check for change in [4] highscore board position
        if(totalTimer < highScores[4] || highScores[4] == 0)
        {
            //updates highscore list score and name, also sets flag to prevent multiple additions to score boards
            highScores[4] = totalTimer;
            // An empty name gets a default so the board never shows a blank name.
            if(playerName == string.Empty)
            {
                highScoreNames[4] = "Stupid Head";
            }
            else
            {
                highScoreNames[4] = playerName;
            }            
            timeAdded = true;
        }
        //checks to see if the new score is higher on the board
        for (int i = 3; i > -1; i--)
        {
            // Empty slots (0) count as slower than anything, so a new time rises above them.
            if (highScores[i+1] < highScores[i] || highScores[i]== 0)
            {
                //temp score storage for swapping the positions on the board 
                //ってスワップです！！
                float tempscore = highScores[i];
                string tempname = highScoreNames[i];

                highScores[i] = highScores[i+1];
                highScoreNames[i] = highScoreNames[i + 1];

                highScores[i + 1] = tempscore;
                highScoreNames[i + 1] = tempname;
                // Reaching index 0 means the new time is now the best on the board.
                if (i == 0)
                {
                    finishRoomAS.PlayOneShot(amazing);
                }


            }
            else //no point carrying on if its worse than 1 below the board
            {
                break;
            }
        }
        // Called even when the time did not qualify, so the board is rewritten and saved either
        // way.
        UpdateScoreBoard();
    }
}
