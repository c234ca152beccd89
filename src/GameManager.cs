/*
 * Runs one level inside the gameplay scene. On Start it reads the level index chosen on the level
 * selection screen, enables that child of Levels and one of its objectives, plays the level's
 * intro scenes in order, then types out the mission text letter by letter. The timer and the start
 * analytics event begin only when DeactiveMissionDialog is called, which closes the mission box
 * and calls StartLevel. Other scripts reach the running manager through the static instance field,
 * which Awake sets before any Start runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever GameManager woke most recently, so readers should use it from
    /// Start onward.
    /// </summary>
    public static GameManager instance;

    //Reference
    public GameObject Levels;
    public GameObject activeLevel;
    public GameObject[] levelObj;
    public GameObject activeObjective;
    public GameObject activePlayer;
    public GameObject blast;
    public GameObject pauseButton;
    public GameObject missionInstructionBox;
    public Text missionText;
    public LevelStats levelStats;
    public Slider HealthSlider;

    //Private Variables
    private bool deadOnce = true;

    //Public Variables
    public bool gameOver;
    public int levelNo;
    public int objectiveCount;    
    public float playerHealth;
    public float targetTime;
    public Transform spawnPoints;    
    public Timer timerRef;
    public AudioSource myAudio;

    void Awake()
    {
        instance = this;
    }

    void Start () 
    {
        myAudio = GetComponent<AudioSource>();
        timerRef = GetComponent<Timer>();
        // The slider range comes from playerHealth as it stands at Start, so changing playerHealth
        // later does not rescale the bar.
        HealthSlider.maxValue = playerHealth;          
        SetLevelData();
    }

    public void SetLevelData()
    {
        levelNo = LevelSelection.currentLevel;
        // Level N is the Nth child of Levels, so currentLevel must be below the child count.
        activeLevel = Levels.transform.GetChild(levelNo).gameObject;
        activeLevel.SetActive(true);
        levelStats = activeLevel.GetComponent<LevelStats>();
        levelObj = levelStats.objectives;        
        // objectiveCount is never changed in this file, so its inspector value picks the objective
        // shown and must be below the length of the level's objectives array.
        activeObjective = levelObj[objectiveCount].gameObject;
        activeObjective.SetActive(true);
        StartCoroutine(LevelAnims());
    }

    public IEnumerator LevelAnims()
    {
        // Levels with no intro scenes go straight to the mission text. Each animScene entry stays
        // active for the matching scenesTime entry, so scenesTime needs at least as many elements.
        // For example, two scenes with times 3 and 2 bring up the text after 5 seconds. The
        // level's first child stays active for the whole sequence.
        if (levelStats.animScene.Length > 0)
        {
            activeLevel.transform.GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i < levelStats.animScene.Length; i++)
            {
                levelStats.animScene[i].SetActive(true);
                yield return new WaitForSeconds(levelStats.scenesTime[i]);
                levelStats.animScene[i].SetActive(false);
            }
            activeLevel.transform.GetChild(0).gameObject.SetActive(false);
        }
        StartCoroutine(Typer(levelStats.missionText));
        pauseButton.SetActive(true);
        yield return 1;
    }

    public IEnumerator Typer(string instruction)
    {
        missionInstructionBox.SetActive(true);
        yield return new WaitForSeconds(0.04f);
        // Each character is added to whatever missionText already holds and replays the click
        // sound, so a 50-character instruction takes about 2 seconds at 0.04 s per character.
        foreach (char characters in instruction)
        {
            missionText.GetComponent<AudioSource>().Play();
            missionText.text += characters;
            yield return new WaitForSeconds(0.04f);
        }
    }

    public void DeactiveMissionDialog()
    {
        missionInstructionBox.SetActive(false);
        StartLevel();
    }

    public void StartTimer()
    {
        timerRef.StartTimer(targetTime);
    }

    /// <summary>
    /// targetTime is overwritten here with the level's time, so an inspector value only matters if
    /// StartTimer is called before StartLevel.
    /// </summary>
    public void StartLevel()
    {
        targetTime = levelStats.time;
        StartTimer();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + levelNo + " Start");
    }
}
