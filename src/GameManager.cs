/*
 * Runs one level's state and UI. It restores the current level and coin count from PlayerPrefs and
 * reads the pause, menu, restart and next-level buttons. Through Activator it shows the play,
 * pause, game-over, win or loading screen. Activator runs at start, after each button press, and
 * every frame while PlayerWin, PlayerDead, Pause or Loading is set. The class also runs the
 * TimeToSave countdown, which zeroes the player's health when it ends, updates HUD texts, and
 * switches Scenes on or off by their distance from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

    public GameObject[] Scenes;
    public GameObject Player;

    public GameObject PlayInterface;
    public GameObject PauseInterface;
    public GameObject GameOverInterface;
    public GameObject WinInterface;
    public GameObject LoadingIcon;

    public GameObject HealthText;

    public GameObject PauseButton;

    public GameObject NamLevel;

    public GameObject Timer;

    public GameObject LevelNamTextResume;
    public GameObject ButtonResume;
    public GameObject ButtonMenuPause;
    public GameObject ButtonRestartPause;

    public GameObject LevelNamTextGameOver;
    public GameObject ButtonMenuGameOver;
    public GameObject ButtonRestartGameOver;

    public GameObject NextLevelNamText;
    public GameObject ButtonNextMin;
    public GameObject ButtonMenuMin;

    public GameObject TextAward;

    public bool PlayerDead;
    public bool PlayerWin;
    public bool Pause;
    public bool Loading;
    /// <summary>
    /// Guards the win reward so that Award is added and an ad is requested once per win, even
    /// though Activator runs every frame while PlayerWin is set.
    /// </summary>
    public bool AreYouGetMoney;
    bool DeadPlayerStarted;

    /// <summary>
    /// Scene build index of the level being played, read from the "Scene" key; the menu buttons
    /// load index 0.
    /// </summary>
    public int IsLevel;
    public int LoadingLevel;
    public int MaxViewRadius;
    public int MaxLevelInGame;
    public int Money;
    public int Award;

    public float TimeToSave;
    void Start ()
    {
        IsLevel = PlayerPrefs.GetInt("Scene");
        Money = PlayerPrefs.GetInt("Coints");
        Activator();
    }

	void Update ()
    {
        if(PlayerWin || PlayerDead || Pause || Loading)
        {
            Activator();
        }

        // A deactivated player counts as dead. The game-over screen follows after a 1.4 second
        // delay, from one coroutine started the first frame the player is inactive.
        if(!Player.active && !DeadPlayerStarted)
        {
            DeadPlayerStarted = true;
            StartCoroutine(DeadPlayer());
        }

        // The countdown runs at half speed because of deltaTime / 2, so a value of 30 lasts 60
        // seconds. At 0 or below it stays idle.
        if(TimeToSave > 0)
        {
            TimeToSave -= Time.deltaTime / 2;
            if(TimeToSave <= 0)
            {
                TimeToSave = 0;
                Player.GetComponent<_Health>().Health = 0;
            }
        }

        Input();
        Texts();
        SceneActive();
    }
    void Texts()
    {
        HealthText.GetComponent<TextMesh>().text = string.Empty + Player.GetComponent<_Health>().Health;
        Timer.GetComponent<TextMesh>().text = string.Empty + Mathf.Round(TimeToSave);
        LevelNamTextResume.GetComponent<TextMesh>().text = string.Empty + IsLevel;
        LevelNamTextGameOver.GetComponent<TextMesh>().text = string.Empty + IsLevel;
        NamLevel.GetComponent<TextMesh>().text = string.Empty + IsLevel;
        NextLevelNamText.GetComponent<TextMesh>().text = string.Empty + (IsLevel + 1);
    }
    /// <summary>
    /// Each button's IsActive is cleared after it is handled, so a press acts once even while the
    /// mouse is still held.
    /// </summary>
    void Input()
    {
        if(PauseButton.GetComponent<_Button>().IsActive)
        {
            Pause = true;
            Activator();
            PauseButton.GetComponent<_Button>().IsActive = false;
        }
        if(ButtonResume.GetComponent<_Button>().IsActive)
        {
            Pause = false;
            // Activator sets timeScale to 0 while paused, so resuming restores it to 1 here.
            Time.timeScale = 1;
            Activator();
            ButtonResume.GetComponent<_Button>().IsActive = false;
        }
        if(ButtonMenuPause.GetComponent<_Button>().IsActive)
        {
            // Loading is set and Activator called before the load, so the loading icon shows and
            // the other screens are hidden.
            Loading = true;
            Activator();
            LoadingLevel = 0;
            LoadLevelVoid();
            ButtonMenuPause.GetComponent<_Button>().IsActive = false;
        }
        if(ButtonRestartPause.GetComponent<_Button>().IsActive)
        {
            Loading = true;
            Activator();
            LoadingLevel = IsLevel;
            LoadLevelVoid();
            ButtonRestartPause.GetComponent<_Button>().IsActive = false;
        }

        if(ButtonMenuGameOver.GetComponent<_Button>().IsActive)
        {
            Loading = true;
            Activator();
            LoadingLevel = 0;
            LoadLevelVoid();
            ButtonMenuGameOver.GetComponent<_Button>().IsActive = false;
        }
        if(ButtonRestartGameOver.GetComponent<_Button>().IsActive)
        {
            Loading = true;
            Activator();
            LoadingLevel = IsLevel;
            LoadLevelVoid();
            ButtonRestartGameOver.GetComponent<_Button>().IsActive = false;
        }

        if(ButtonNextMin.GetComponent<_Button>().IsActive)
        {
            Loading = true;
            Activator();
            LoadingLevel = IsLevel + 1;
            LoadLevelVoid();
            ButtonNextMin.GetComponent<_Button>().IsActive = false;
        }
        if(ButtonMenuMin.GetComponent<_Button>().IsActive)
        {
            Loading = true;
            Activator();
            LoadingLevel = 0;
            LoadLevelVoid();
            ButtonMenuMin.GetComponent<_Button>().IsActive = false;
        }
    }
    /// <summary>
    /// Later blocks override earlier ones. With both Pause and Loading set, the pause block shows
    /// PauseInterface, then the loading block hides it and shows LoadingIcon. Every non-play state
    /// sets timeScale to 0.
    /// </summary>
    void Activator()
    {
        if(!PlayerWin && !PlayerWin && !Pause && !Loading)
        {
            Time.timeScale = 1;
            PlayInterface.SetActive(true);
        }
        else
        {
            PlayInterface.SetActive(false);
        }

        if(!Pause)
        {
            PauseInterface.SetActive(false);
        }
        else
        {
            Time.timeScale = 0;
            PlayInterface.SetActive(false);
            PauseInterface.SetActive(true);
            GameOverInterface.SetActive(false);
            WinInterface.SetActive(false);
            LoadingIcon.SetActive(false);
        }

        if(!PlayerDead)
        {
            GameOverInterface.SetActive(false);
        }
        else
        {
            Time.timeScale = 0;
            PlayInterface.SetActive(false);
            PauseInterface.SetActive(false);
            GameOverInterface.SetActive(true);
            WinInterface.SetActive(false);
            LoadingIcon.SetActive(false);
        }

        if (!PlayerWin)
        {
            WinInterface.SetActive(false);
        }
        else
        {
            if(!AreYouGetMoney)
            {
                GetComponent<AdGame>().Show = true;

                Money += Award;

                PlayerPrefs.SetInt("Coints", Money);
                AreYouGetMoney = true;
            }
            // Winning the last level marks the game complete and saves level 1 to the "Scene" key.
            // With MaxLevelInGame 10, winning level 10 saves 1 and winning level 4 saves 5.
            if(IsLevel + 1 > MaxLevelInGame)
            {
                PlayerPrefs.SetInt("ComleteGame", 1);
                PlayerPrefs.SetInt("Scene", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Scene", IsLevel + 1);
            }
            Time.timeScale = 0;
            PlayInterface.SetActive(false);
            PauseInterface.SetActive(false);
            GameOverInterface.SetActive(false);
            WinInterface.SetActive(true);
            LoadingIcon.SetActive(false);
        }


        if (!Loading)
        {
            LoadingIcon.SetActive(false);
        }
        else
        {
            Time.timeScale = 0;
            PlayInterface.SetActive(false);
            PauseInterface.SetActive(false);
            GameOverInterface.SetActive(false);
            WinInterface.SetActive(false);
            LoadingIcon.SetActive(true);
        }
    }
    IEnumerator Load()
    {
        while(true)
        {
            Time.timeScale = 1;
            PlayerWin = false;
            yield return new WaitForSeconds(1);
            Application.LoadLevel(LoadingLevel);
        }
    }
    IEnumerator DeadPlayer()
    {
        while(true)
        {
            yield return new WaitForSeconds(1.4f);
            PlayerDead = true;
        }
    }
    /// <summary>
    /// Turns on each entry of Scenes within MaxViewRadius of the player and turns off the farther
    /// ones, touching only those whose state must change. A scene exactly at MaxViewRadius counts
    /// as in view.
    /// </summary>
    void SceneActive()
    {
        for(int i = 0; i < Scenes.Length; i++)
        {
            float distance = Vector3.Distance(Player.transform.position, Scenes[i].transform.position);
            if(distance <= MaxViewRadius && !Scenes[i].active)
            {
                Scenes[i].SetActive(true);
            }
            if(distance > MaxViewRadius && Scenes[i].active)
            {
                Scenes[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Loads the scene at build index LoadingLevel at once, so callers set LoadingLevel first.
    /// </summary>
    void LoadLevelVoid()
    {
        Application.LoadLevel(LoadingLevel);
    }
}
