/*
 * Runs one play session. Start restores the sound setting and skill icon from PlayerPrefs, then
 * starts ChapterOpen, which pauses play, clears spawned figures and fades in the chapter card.
 * ChapterClose, reached from ChapterControl on pointer up, calls StartGM to restart the
 * GeneratorOperation spawner and the chapter's music; the spawner adds figures around tr_Man each
 * second from a prefab window set by currentLevel and currentClass. GameOver and GameOverWithoutUI
 * turn Score into money through PD, and flag_Revive with Value_Revive makes a game over after
 * Revive pay only the difference. Pause, Resume and the menu buttons switch gState, Time.timeScale
 * and the canvas sorting order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;
public class GameManager : MonoBehaviour 
{
    public ManControl manContol;
    public Transform tr_Man;
    public GameObject[] man_OthersType;
    public List<GameObject> man_Others;
    /// <summary>
    /// Index window into man_OthersType that GeneratorOperation recomputes before each batch; max
    /// is exclusive in Random.Range.
    /// </summary>
    public int min;
    public int max;
    /// <summary>
    /// Figures spawned since the last StopGM, compared against max_Count.
    /// </summary>
    public int current_Count;
    public int currentLevel;
    public int currentClass;
    public PlayerData PD;
    /// <summary>
    /// Set by the first game over, so the next game over pays only what exceeds Value_Revive.
    /// </summary>
    public bool flag_Revive;
    /// <summary>
    /// Money credited so far this session; a later game over subtracts it so the same score is not
    /// paid twice.
    /// </summary>
    private float Value_Revive;
    public Canvas MainCanvas;
    public GameState gState;
    public Text Text_Score;
    public Text Text_Location;
    public GameObject Final_GUI;
    public Text Final_Score;
    public Text Final_Message;
    public Button Final_AD;
    public Button Pause_Sound;
    public GameObject Pause_GUI;
    public Image Chapter_Background;
    public Image Chapter_Image;
    public GameObject Chapter_GUI;
    public int Score;
    public float X;
    public float Y;
    public Image Image_Skill;
    public Image Image_SkillPoint;
    public Image Chapter_Image_Man;
    public Image Chapter_Image_Text;
    /// <summary>
    /// Music clips indexed by currentClass in StartGM, so each class that is reached needs an
    /// entry.
    /// </summary>
    public AudioClip[] AC;
    public int max_Count = 120;
    /// <summary>
    /// Number of prefab indices per class in man_OthersType.
    /// </summary>
    public int classUnit = 9;
    /// <summary>
    /// Money per score point before the ENDING multiplier.
    /// </summary>
    private float Value_MoneyTransfer = 0.3f;

    /// <summary>
    /// Cached so the spawner does not allocate a new wait object on every pass.
    /// </summary>
    private static WaitForSeconds waitOneSec = new WaitForSeconds(1f);

	void Awake () 
	{
        Application.targetFrameRate = 60;
	}
    void Start()
    {
        man_Others = new List<GameObject>();
        Value_Revive = 0;
        flag_Revive = false;
        Final_AD.interactable = true;
        // Audio 1 means muted and 2 means on; any other value, including an unset key, leaves the
        // listener and the icon unchanged.
        if (PlayerPrefs.GetInt("Audio")==1)
        {
            AudioListener.pause = true;
            Pause_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Play_B_Sound0");
        }
        else if (PlayerPrefs.GetInt("Audio") == 2)
        {
            AudioListener.pause = false;
            Pause_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Play_B_Sound1");
        }

        // INDEX_LASTSELECTED picks the skill icon pair: 0 magnet, 1 repulsion, 2 burst; other
        // values keep the sprites set in the scene.
        if (PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 0)
        {
            Image_Skill.sprite = Resources.Load<Sprite>("Sprite/Skill_Magnet");
            Image_SkillPoint.sprite = Resources.Load<Sprite>("Sprite/Skill_MagnetPoint");
        }
        else if (PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 1)
        {
            Image_Skill.sprite = Resources.Load<Sprite>("Sprite/Skill_Repulsion");
            Image_SkillPoint.sprite = Resources.Load<Sprite>("Sprite/Skill_RepulsionPoint");
        }
        else if (PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 2)
        {
            Image_Skill.sprite = Resources.Load<Sprite>("Sprite/Skill_Burst");
            Image_SkillPoint.sprite = Resources.Load<Sprite>("Sprite/Skill_BurstPoint");
        }

        // Started by name to match the other coroutines; spawning begins only after the chapter
        // card is closed, not here.
        StartCoroutine("ChapterOpen");
    }
    void Update()
    {
        // Labels refresh only in Play, so they hold their last values during the pause menu, the
        // chapter card and the end screen.
        if (gState == GameState.Play)
        {
            Text_Location.text = string.Format("X : {0:N2}  Y : {1:N2}", tr_Man.transform.position.x, tr_Man.transform.position.y);
            Text_Score.text = string.Format("SCORE : {0}", Score);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Only going into the background is handled; coming back leaves the pause menu open.
        if (pause)
        {
            Pause();
        }
    }

    /// <summary>
    /// Generator Man.
    /// ///////////////////////////////////////////////////////////
    /// </summary>
    IEnumerator GeneratorOperation()
    {
        // Runs until StopGM stops it. The cap is checked once per pass and each pass spawns 8, so
        // current_Count can end up to 7 above max_Count; the one-second wait uses scaled time and
        // stalls while Time.timeScale is 0.
        while (true)
        {
            if (tr_Man != null && current_Count < max_Count)
            {
                // Example with classUnit 9 and currentClass 1: currentLevel 3 gives min 10 and max
                // 14; currentLevel 7 gives max 18, clamped below to 9*2-2 = 16, so indices 14 and
                // 15 at most.
                min = currentLevel + classUnit*currentClass - 2;
                // Only class 0 with currentLevel below 2 can go negative.
                if (min < 0)
                    min = 0;

                max = currentLevel + classUnit*currentClass + 2;
                if (max >= classUnit*(currentClass+1) - 2)
                    max = classUnit*(currentClass + 1) - 2;

                // Each candidate lies in a 30 by 30 square centred on tr_Man, at z -1.
                for (int i = 0; i < 8; i++)
                {
                    float X = Random.Range(tr_Man.position.x - 15, tr_Man.position.x + 15);
                    float Y = Random.Range(tr_Man.position.y - 15, tr_Man.position.y + 15);
                    Vector3 randomPosition = new Vector3(X, Y, -1f);
                    float Range = Vector2.Distance(tr_Man.position, randomPosition);
                    // Points more than 10 units from the figure are used as they are.
                    if (Range > 10f)
                    {
                        int Index = Random.Range(min, max);
                        man_Others.Add(Instantiate(man_OthersType[Index], randomPosition, Quaternion.identity) as GameObject);
                        current_Count++;
                    }
                    else
                    {
                        // Closer points move 15 units further on each axis; the direction follows
                        // the sign of the world coordinate, not the offset from tr_Man.
                        if (randomPosition.x < 0)
                        {
                            randomPosition.x = randomPosition.x - 15;
                        }
                        else
                        {
                            randomPosition.x = randomPosition.x + 15;
                        }
                        if (randomPosition.y < 0)
                        {
                            randomPosition.y = randomPosition.y - 15;
                        }
                        else
                        {
                            randomPosition.y = randomPosition.y + 15;
                        }
                        int Index = Random.Range(min, max);
                        man_Others.Add(Instantiate(man_OthersType[Index], randomPosition, Quaternion.identity) as GameObject);
                        current_Count++;
                    }
                }
            }
            yield return waitOneSec;
        }
    }

    
    /// <summary>
    /// Game State.
    /// ///////////////////////////////////////////////////////////
    /// </summary>

    //Game State —> end;
    public void GameOver()
    {
        MainCanvas.sortingOrder = 2;
        gState = GameState.End;

        Final_Score.text = string.Format("{0}", Score);
        // The total-record leaderboard gets the plain Score here.
        SocialControl.LeaderboardRegister(Score, "YOUR_LEADERBOARD_ID_TOTAL_RECORD");
        // First game over pays the full amount; the other branch handles a game over after Revive.
        if (!flag_Revive)
        {
            flag_Revive = true;
            Final_AD.interactable = true;

            // ENDING 0, 1 and 2 multiply by 1, 3 and 6; any other value, including 3, multiplies
            // by 18. Example: Score 100 with ENDING 1 gives 100*0.3*3 = 90, which is paid and kept
            // in Value_Revive.
            if (PlayerPrefs.GetInt("ENDING") == 0)
            {
                PD.earnMoney(Score * Value_MoneyTransfer);
                Value_Revive = Score * Value_MoneyTransfer;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 1)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 3);
                Value_Revive = Score * Value_MoneyTransfer * 3;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 2)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 6);
                Value_Revive = Score * Value_MoneyTransfer * 6;
            }
            else
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 18);
                Value_Revive = Score * Value_MoneyTransfer * 18;
            }

            Final_Message.text = string.Format("MONEY : {0}", (int)Value_Revive);
            SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_GAME_OVER_FIRST");
        }
        else if(flag_Revive)
        {
            // Disabling Final_AD keeps the end screen from offering the ad button a second time.
            Final_AD.interactable = false;

            if (PlayerPrefs.GetInt("ENDING") == 0)
            {
                // Pays only the gain over the earlier payout. Example with ENDING 0: the first
                // game over at Score 100 paid 30; a second at Score 150 pays 45 - 30 = 15 and
                // shows MONEY : (30) + 15.
                PD.earnMoney(Score * Value_MoneyTransfer - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer - Value_Revive));
                // Stores the new running total for any later game over.
                Value_Revive = Score * Value_MoneyTransfer;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 1)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 3 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 3 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 3;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 2)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 6 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 6 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 6;
            }
            else
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 18 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 18 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 18;
            }
        }
        Final_GUI.SetActive(true);
    }

    /// <summary>
    /// Settles money the same way as GameOver but leaves Final_GUI and the canvas order alone; it
    /// still writes Final_Message. The leaderboard gets Score*2 on the first call and Score*3 after
    /// a revive, unlike GameOver's plain Score.
    /// </summary>
    public void GameOverWithoutUI()
    {
        gState = GameState.End;
        if (!flag_Revive)
        {
            SocialControl.LeaderboardRegister(Score * 2, "YOUR_LEADERBOARD_ID_TOTAL_RECORD");
            if (PlayerPrefs.GetInt("ENDING") == 0)
            {
                PD.earnMoney(Score * Value_MoneyTransfer);
                Value_Revive = Score * Value_MoneyTransfer;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 1)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 3);
                Value_Revive = Score * Value_MoneyTransfer * 3;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 2)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 6);
                Value_Revive = Score * Value_MoneyTransfer * 6;
            }
            else
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 18);
                Value_Revive = Score * Value_MoneyTransfer * 18;
            }

            Final_Message.text = string.Format("MONEY : {0}", (int)Value_Revive);
            SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_GAME_OVER_FIRST");
        }
        else if(flag_Revive)
        {
            SocialControl.LeaderboardRegister(Score * 3, "YOUR_LEADERBOARD_ID_TOTAL_RECORD");
            if (PlayerPrefs.GetInt("ENDING") == 0)
            {
                PD.earnMoney(Score * Value_MoneyTransfer - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 1)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 3 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 3 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 3;
            }
            else if (PlayerPrefs.GetInt("ENDING") == 2)
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 6 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 6 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 6;
            }
            else
            {
                PD.earnMoney(Score * Value_MoneyTransfer * 18 - Value_Revive);
                Final_Message.text = string.Format("MONEY : ({0}) + {1}", (int)Value_Revive, (int)(Score * Value_MoneyTransfer * 18 - Value_Revive));
                Value_Revive = Score * Value_MoneyTransfer * 18;
            }
        }
    }


    //Game State —> play;
    public void Revive()
    {
        // Hides the end screen and hands over to manContol.Revive; flag_Revive stays true, so the
        // next game over pays only the difference.
        SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_GAME_OVER_AD");
        MainCanvas.sortingOrder = 0;
        Time.timeScale = 1;
        gState = GameState.Play;
        Final_GUI.SetActive(false);
        manContol.Revive();
    }

    public void GetScore(int getScore)
    {
        Score += getScore;
        // Update rewrites this label with the SCORE prefix on the next frame while in Play.
        Text_Score.text = string.Format("{0}", Score);
    }

    public void Replay()
    {
        // Time.timeScale is global and survives a scene load, so it goes back to 1 before loading,
        // since a pause may have left it at 0.
        MainCanvas.GetComponent<AudioSource>().Play();
        MainCanvas.sortingOrder = 0;
        Time.timeScale = 1;
        Application.LoadLevel("scMoneyKit");
    }

    public void MainMenu()
    {
        MainCanvas.GetComponent<AudioSource>().Play();
        MainCanvas.sortingOrder = 0;
        Time.timeScale = 1;
        Application.LoadLevel("scIntro");
    }

    //Game State —-> pause;
    public void Pause()
    {
        // Ignored while the end screen is up, so backgrounding the app there does not stack the
        // pause menu on top.
        if (!Final_GUI.activeSelf)
        {
            MainCanvas.GetComponent<AudioSource>().Play();
            MainCanvas.sortingOrder = 10;
            gState = GameState.Pause;
            // Time.timeScale 0 stalls the spawner's scaled one-second wait along with other
            // scaled-time updates.
            Time.timeScale = 0;
            Pause_GUI.SetActive(true);
        }
    }
    public void Resume()
    {
        MainCanvas.GetComponent<AudioSource>().Play();
        MainCanvas.sortingOrder = 0;
        gState = GameState.Play;
        Time.timeScale = 1;
        Pause_GUI.SetActive(false);
    }
    public void ShowRank()
    {
        MainCanvas.GetComponent<AudioSource>().Play();
        Social.ShowLeaderboardUI();
    }
    public void Toggle_Sound()
    {
        // Flips between 1 (muted) and 2 (on) and saves at once; with no saved value GetInt returns
        // 0 and the button does nothing.
        if (PlayerPrefs.GetInt("Audio") == 1)
        {
            PlayerPrefs.SetInt("Audio", 2);
            PlayerPrefs.Save();
            AudioListener.pause = false;
            Pause_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Play_B_Sound1");
        }
        else if (PlayerPrefs.GetInt("Audio") == 2)
        {
            PlayerPrefs.SetInt("Audio", 1);
            PlayerPrefs.Save();
            AudioListener.pause = true;
            Pause_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Play_B_Sound0");
        }
    }

    /// <summary>
    /// Chapter
    /// /////////////////////////////////////////////
    /// </summary>
    public IEnumerator ChapterOpen()
    {
        yield return new WaitForSeconds(0.2f);
        MainCanvas.sortingOrder = 2;
        // Classes 0 to 6 have chapter images; any other class keeps the previous sprite.
        switch (currentClass)
        {
            case 0:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter00");
                break;
            case 1:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter01");
                break;
            case 2:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter02");
                break;
            case 3:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter03");
                break;
            case 4:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter04");
                break;
            case 5:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter05");
                break;
            case 6:
                Chapter_Image.sprite = Resources.Load<Sprite>("Sprite/chapter06");
                break;
        }
        Chapter_Image.color = new Color(1,1,1,0);
        // StopGM stops spawning and removes every figure until ChapterClose; timeScale stays 1, so
        // the fade and the animators keep running.
        gState = GameState.Pause;
        StopGM();
        Chapter_GUI.SetActive(true);
        Chapter_Image_Text.gameObject.GetComponent<Animator>().SetInteger("INDEX_CHAPTER", currentClass);
        Chapter_Image_Man.gameObject.GetComponent<Animator>().SetInteger("INDEX_CHAPTERMAN", currentClass);

        // Each frame lerps toward an alpha 1 above the current one with t = deltaTime, so alpha
        // rises by about deltaTime per frame and reaches full in roughly one second at any frame
        // rate; at 60 fps each step adds about 0.0167.
        bool flag_Alpha = true;
        float f_Speed = 1f;
        while (flag_Alpha)
        {
            if (Chapter_Image.color.a >= 1)
            {
                flag_Alpha = false;
                Chapter_Image.color = new Color(1, 1, 1, 1);
            }
            else
            {
                Chapter_Image.color = Color.Lerp(Chapter_Image.color, new Color(1, 1, 1, Chapter_Image.color.a + f_Speed), Time.deltaTime * f_Speed);
            }
            yield return null;
        }
        StopCoroutine("ChapterOpen");
    }
    public void ChapterClose()
    {
        // StartGM starts a new spawner each call, so a second call without StopGM in between runs
        // two spawners at once.
        MainCanvas.sortingOrder = 0;
        gState = GameState.Play;
        StartGM();
        Chapter_GUI.SetActive(false);
    }

    /// <summary>
    /// BGM
    /// //////////////////////////////////////////
    /// </summary>
    public void StopBGM()
    {
        // Stops the same AudioSource that StartGM fills with the chapter clip.
        gameObject.GetComponent<AudioSource>().Stop();
    }
    public void StopGM()
    {
        // StopCoroutine with a string stops only coroutines started by that name, which is how
        // StartGM starts it; the figures are then destroyed and the count reset so the cap starts
        // fresh.
        StopCoroutine("GeneratorOperation");

        for (int a = 0; a < man_Others.Count; a++)
            Destroy(man_Others[a].gameObject);
        man_Others.Clear();
        current_Count = 0;
    }
    public void StartGM()
    {
        StartCoroutine("GeneratorOperation");
        // AC must have an entry at currentClass, or this indexing throws before the music starts.
        gameObject.GetComponent<AudioSource>().clip = AC[currentClass];
        gameObject.GetComponent<AudioSource>().Play();
    }
}
