/*
 * Sets up the level chosen by LevelSelection.currentLevel. Awake copies that level's cash and
 * enemy count into static fields, activates its scene objects and enables as many gun buttons as
 * the saved progress allows. CheckLevelStatus compares the dead-soldier counts kept by Move
 * against these totals and TouchAndSpawn's, and starts the game-over screen. The static instance
 * is set at the end of Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    [System.Serializable]
    public class Levels
    {
        public string Name;
        public int unlockedGuns;
        public GameObject levelObjects;
        public int counterSoldiers;
        public int cashForLevel = 4000;
    }

    public List<Levels> totalLevels = new List<Levels>();
    public static int totalLevelCash = 0;
    /// <summary>
    /// Holds the first 14 children of guns, in hierarchy order. The unlock count enables a prefix
    /// of this array.
    /// </summary>
    GameObject[] allGuns;
    public GameObject guns;

    public static int totalAntiSoldiers;
    public static LevelManager instance;

    void Awake()
    {
        totalLevelCash = totalLevels[LevelSelection.currentLevel].cashForLevel;
        totalAntiSoldiers = totalLevels[LevelSelection.currentLevel].counterSoldiers;
        totalLevels[LevelSelection.currentLevel].levelObjects.SetActive(true);
        GetAllGuns();
        SetUnlockedGuns();
        instance = this;
    }

    void GetAllGuns()
    {
        // The fixed size of 14 matches the highest count SetUnlockedGuns can pass.
        allGuns = new GameObject[14];
        for(int i=0;i<allGuns.Length;i++)
        {
            allGuns[i] = guns.transform.GetChild(i).gameObject;
        }
    }

    void UnlockLevelGuns(int unlockedGuns)
    {
        for(int i=0;i<unlockedGuns;i++)
        {
            allGuns[i].GetComponent<Button>().interactable = true;
        }
    }

    public void CheckLevelStatus()
    {
        // Both checks run, so if both sides are wiped out by the same call, both game-over
        // coroutines start.
        if(TouchAndSpawn.totalSoldiers <= Move.deadSoldiers)
        {
            StartCoroutine(UIManager.instance.GameOverUI(false));
        }
        if(totalAntiSoldiers <= Move.deadAntiSoldiers)
        {
            StartCoroutine(UIManager.instance.GameOverUI(true));
        }
    }


    // Use this for initialization
    void Start()
    {


    }

    void EnableDelay()
    {

    }

    void SetUnlockedGuns()
    {
        // A missing key reads as 0, which unlocks one gun. For example, a saved value of 7 falls
        // in the 5 to 8 band and unlocks 3 guns, and 39 or more unlocks all 14.
        int unlocked = PlayerPrefs.GetInt("UnlockedLevels");
        if (unlocked < 2)
            UnlockLevelGuns(1);
        else if (unlocked < 5 && unlocked > 1)
            UnlockLevelGuns(2);
        else if (unlocked < 9 && unlocked > 4)
            UnlockLevelGuns(3);
        else if(unlocked < 12 && unlocked > 8)
            UnlockLevelGuns(4);
        else if (unlocked < 15 && unlocked > 11)
            UnlockLevelGuns(5);
        else if (unlocked < 19 && unlocked > 14)
            UnlockLevelGuns(6);
        else if (unlocked < 21 && unlocked > 18)
            UnlockLevelGuns(7);
        else if (unlocked < 24 && unlocked > 20)
            UnlockLevelGuns(8);
        else if (unlocked < 27 && unlocked > 23)
            UnlockLevelGuns(9);
        else if (unlocked < 30 && unlocked > 26)
            UnlockLevelGuns(10);
        else if (unlocked < 32 && unlocked > 29)
            UnlockLevelGuns(11);
        else if (unlocked < 35 && unlocked > 31)
            UnlockLevelGuns(12);
        else if (unlocked < 39 && unlocked > 34)
            UnlockLevelGuns(13);
        else if (unlocked > 38)
            UnlockLevelGuns(14);
    }
}
