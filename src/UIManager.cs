/*
 * Drives one scene's UI through a static instance. Buttons pause and resume by toggling
 * Time.timeScale and muting the stopAudios sources, or they reload scenes behind a loading dialog.
 * GameOverUI, which Timer starts on a loss, shows the win or lose dialog once. On a win it unlocks
 * progress, then shows an ad unless ads were removed, logs an analytics event and freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public GameObject PauseDialouge;
    public GameObject LoadingDialouge;
    public GameObject WinDialouge;
    public GameObject LoseDialouge;
    public GameObject Next;
    public GameObject objectiveScreen;

    public AudioClip winAud;
    public AudioClip loseAud;
    public AudioClip clickSound;

    public Text levelNumber;

    public AudioSource[] stopAudios;
    private AudioSource source;

    public bool gameOverOnce = true;

    private AsyncOperation asyncOperation;
    private void Awake()
    {
        // Time.timeScale persists across scene loads, so a scene loaded after Pause or GameOverUI
        // would otherwise stay frozen at 0.
        Time.timeScale = 1;
        objectiveScreen.SetActive(true);
        Destroy(objectiveScreen, 3);
        source = GetComponent<AudioSource>();
        instance = this;
        // currentLevel is zero-based, so level 0 is displayed as 1.
        levelNumber.text = (LevelSelection.currentLevel + 1).ToString();
    }
    public void Pause()
    {
        PauseDialouge.SetActive(true);
        StopAllAudios();
        Time.timeScale = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // GetInt returns 0 for a missing key, so ads show until RemoveAds is set to a nonzero
            // value.
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(2);
            }
        }      
    }
    public void Resume()//resume the game
    {
        PauseDialouge.SetActive(false);
        Time.timeScale = 1;
        PlayClickSound();
        ResumeAllAudios();
    }
    public void Restart()//Restart the level
    {
        PlayClickSound();
        StartCoroutine(Loading("GamePlay"));
    }
    public void Menu()//Return to main menu
    {
        PlayClickSound();
        StartCoroutine(Loading("MainMenu"));
    }
    public void NextLevel()
    {
        PlayClickSound();
        // The static level index is advanced before the GamePlay scene reloads, so the new scene's
        // Awake reads the next level.
        LevelSelection.currentLevel++;
        StartCoroutine(Loading("GamePlay"));
    }
    void StopAllAudios()
    {
        foreach(AudioSource audio in stopAudios)
        {
            audio.mute = true;
        }
    }
    void ResumeAllAudios()
    {
        foreach (AudioSource audio in stopAudios)
        {
            audio.mute = false;
        }
    }
    void PlayClickSound()
    {
        source.PlayOneShot(clickSound);
    }
    #region GAME OVER
    public IEnumerator GameOverUI(bool result)
    {
        // WaitForSeconds uses scaled time, so while the game is paused the dialog waits until
        // Resume.
        yield return new WaitForSeconds(1.5f);
        // Only the first result is shown, and later calls do nothing. The flag is not reset here;
        // a freshly loaded scene gets a new instance.
        if (gameOverOnce)
        {
            gameOverOnce = false;
            if (result)//win
            {
                WinDialouge.SetActive(true);
                // At level index 49 the Next button is hidden and no level is unlocked.
                if (LevelSelection.currentLevel == 49)
                {
                    Next.SetActive(false);
                }
                else
                {
                    UnlockLevel();
                }
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(3);
                }
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + (LevelSelection.currentLevel + 1) + " Win");
                source.PlayOneShot(winAud);
            }
            else//lose
            {
                LoseDialouge.SetActive(true);
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(4);
                }
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + (LevelSelection.currentLevel + 1) + " Fail");
                source.PlayOneShot(loseAud);
            }
            StopAllAudios();
            Time.timeScale = 0;
        }
    }
    void UnlockLevel()
    {
        // Progress grows only when the highest unlocked level is beaten. If UnlockedLevels is 3,
        // winning level 3 makes it 4, while replaying level 1 leaves it at 3.
        if (LevelSelection.currentLevel == PlayerPrefs.GetInt("UnlockedLevels"))
        {
            PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels") + 1);
        }
    }
    #endregion
    IEnumerator Loading(string sceneName)
    {
        LoadingDialouge.SetActive(true);
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        yield return asyncOperation;
    }
    public void Close(GameObject obj)
    {
        obj.SetActive(false);
    }
}
