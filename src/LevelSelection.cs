/*
 * Drives the level selection screen. On Start it enables the buttons of unlocked levels from the
 * saved UnlockedLevels value, and the paging buttons switch which container of level buttons is
 * visible. Picking a level stores its index in the static currentLevel, which the gameplay scene
 * reads to choose the level. It then loads that scene asynchronously and shows an interstitial
 * unless ads were removed. While a load runs, FixedUpdate copies its progress into the loading
 * fill image.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class LevelSelection : MonoBehaviour
{
    //Private Variables
    [HideInInspector]
    public AsyncOperation asyncLevelLoad; //Store Async for loading scene progress using Async
    private AudioSource myAudio;

    //Public
    public Image LoadingFiller;
    public Transform LoadingDailog;
    public GameObject[] levelBtns;
    public GameObject[] levelContainers;
    public GameObject rightBtn, leftBtn;
    /// <summary>
    /// Static so it keeps its value across the scene load; it holds the child index of the level to
    /// open.
    /// </summary>
    public static int currentLevel;
    private int unlocklevels;
    private int currentContainer = 0;
    bool callOnce = true;

    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        //Check for corresponding preferences
        unlocklevels = PlayerPrefs.GetInt("UnlockedLevels");
        // The loop is inclusive. A stored 0, which GetInt returns when the key is missing, enables
        // the first button, and a stored 2 enables three. The value must stay below the length of
        // levelBtns.
        for (int i = 0; i <= unlocklevels; i++)
        {
            levelBtns[i].GetComponent<Button>().interactable = true;
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level Selection");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void FixedUpdate()
    {
        try
        {
            if (asyncLevelLoad != null)
            {
                // Unity reports async load progress in the range 0 to 1, and the clamp keeps the
                // fill inside that range.
                LoadingFiller.fillAmount = Mathf.Clamp(asyncLevelLoad.progress, 0f, 1f);
                if (asyncLevelLoad.progress >= 0.9f && callOnce == true)
                {
                    callOnce = false;
                }
            }
        }
        catch (System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }

    void PlayClickSound()
    {
        myAudio.Play();
    }

    public void SelectLevel(int levelNo)
    {
        PlayClickSound();
        currentLevel = levelNo;
        StartCoroutine(Loading("GamePlay"));
        // A RemoveAds value of 0, also the default when nothing was saved, means ads still show.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
    }

    public void BackToMenu()
    {
        PlayClickSound();
        StartCoroutine(Loading("MainMenu"));
    }

    IEnumerator Loading(string LevelName)
    {
        LoadingDailog.gameObject.SetActive(true);
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
        yield return asyncLevelLoad;
    }

    public void LeftClick()
    {
        // Moves to the next higher container index; at the last index the current page is hidden
        // and nothing replaces it.
        levelContainers[currentContainer].SetActive(false);
        if (currentContainer < levelContainers.Length - 1)
        {
            levelContainers[currentContainer + 1].SetActive(true);
            currentContainer += 1;
        }
        else { }
        CheckLeftRightStatus();
    }

    public void RightClick()
    {
        // Moves to the next lower container index; at index 0 the current page is hidden and
        // nothing replaces it.
        levelContainers[currentContainer].SetActive(false);
        if (currentContainer > 0)
        {
            levelContainers[currentContainer - 1].SetActive(true);
            currentContainer -= 1;
        }
        else { }
        CheckLeftRightStatus();
    }

    /// <summary>
    /// Shows rightBtn only when a lower page exists and leftBtn only when a higher one does, so
    /// with a single container both are hidden.
    /// </summary>
    void CheckLeftRightStatus()
    {
        if (currentContainer > 0)
        {
            rightBtn.SetActive(true);
        }
        else
        {
            rightBtn.SetActive(false);
        }

        if (currentContainer < levelContainers.Length - 1)
        {
            leftBtn.SetActive(true);
        }
        else
        {
            leftBtn.SetActive(false);
        }
    }
}
