/*
 * Handles the main menu buttons. Each button plays the click sound from the attached AudioSource,
 * then loads the level selection scene, starts an in-app purchase, or opens a store page. Start
 * logs the menu to analytics, shows a banner unless ads were removed, and keeps the screen awake.
 * Once a load has begun, FixedUpdate copies its progress into the loading fill image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class MainMenu : MonoBehaviour
{
    public Transform LoadingDailog;
    public Image LoadingFiller;

    //Private Variables
    [HideInInspector]
    public AsyncOperation asyncLevelLoad; //Store Async for loading scene progress using Async
    private AudioSource myAudio;

    // Use this for initialization
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Main Menu");
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowBanner(0);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void FixedUpdate()
    {
        try
        {
            if (asyncLevelLoad != null)
            {
                LoadingFiller.fillAmount = asyncLevelLoad.progress;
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

    public void PlayButton()
    {
        PlayClickSound();
        // Ads are only requested on Android and iOS players; on other platforms the scene loads
        // directly.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(0);
                ConsoliAds.Instance.HideBanner();
            }
        }
        StartCoroutine(Loading("LevelSelection"));
    }

    public void RemoveAdsButton()
    {
        PlayClickSound();
        // Purchase product index 0 is passed to the in-app controller, and the RemoveAds
        // preference is not written here.
        GSF_InAppController.Instance.BuyInAppProduct(0);
    }

    public void MoreGamesButton()
    {
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Garderix+Studio+Inc");
    }

    public void RateUsButton()
    {
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.garderix.battle.simulator.counter.attack");
    }

    /// <summary>
    /// Unlike the level selection screen, no loading dialog is activated here, so the fill image is
    /// only seen if it is already visible.
    /// </summary>
    IEnumerator Loading(string LevelName)
    {
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
        yield return asyncLevelLoad;
    }
}
