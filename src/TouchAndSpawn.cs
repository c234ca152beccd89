/*
 * Runs the placement phase of a battle. Start shows the level cash and spawns the opposing squad
 * at the position for the current level. Each click on a collider named "Title" buys the selected
 * soldier there, hides that tile and points the new soldier at the last opponent spawned.
 * StartMoving then enables the camera script and calls StartMovement on every Move in the scene,
 * and NextBattle advances the level and reloads the gameplay scene.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchAndSpawn : MonoBehaviour
{
   /// <summary>
   /// Count of soldiers bought this battle, reset in Start and incremented per placement.
   /// </summary>
   public static int totalSoldiers = 0;

    public GameObject[] soldiers;
    public GameObject[] counterSoldiers;
    public Transform[] counterLevelPos;
    public int[] soldierCost;
    public GameObject[] highlighterButton;
    public CameraMove camScript;
    public GameObject camUI;
    public GameObject pauseBtn, startBtn;
    

    int selectedSoldier;
    GameObject soldier;
    /// <summary>
    /// Holds the last opponent created by SpawnCounterSoldiers; every placed soldier gets it as its
    /// primary target.
    /// </summary>
    GameObject counterSoldier;
    public Text levelCashText;
    bool canSelect = true;
    
    Transform antiSoldierPos;
    PlacementSounds soundScript;
    
    // Start is called before the first frame update
    void Start()
    {
        soundScript = GetComponent<PlacementSounds>();
        levelCashText.text = LevelManager.totalLevelCash.ToString();
        // counterLevelPos needs an entry for every level index reached through NextBattle.
        antiSoldierPos = counterLevelPos[LevelSelection.currentLevel];
        SpawnCounterSoldiers();
        totalSoldiers = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if(hit.collider.name == "Title")
                {
                    // Buys only when cash covers the cost: 100 cash and cost 40 leaves 60, while
                    // cost 120 would give -20 and is refused. selectedSoldier is 0 until
                    // SelectSoldier is called.
                    if (LevelManager.totalLevelCash - soldierCost[selectedSoldier] >= 0)
                    {
                        if (!startBtn.activeSelf)
                        {
                            startBtn.SetActive(true);
                        }

                        // Hiding the tile's object removes its collider from later raycasts, so
                        // each tile holds one soldier.
                        hit.collider.gameObject.SetActive(false);
                        soundScript.PlayVoiceClip();
                        soldier = Instantiate(soldiers[selectedSoldier], hit.transform.position, hit.transform.rotation);
                        LevelManager.totalLevelCash -= soldierCost[selectedSoldier];
                        levelCashText.text = LevelManager.totalLevelCash.ToString();
                        soldier.GetComponent<Move>().SetPrimaryTarget(counterSoldier.transform);
                        totalSoldiers++;
                    }
                    
                }
            }
        }
    }

    public void StartMoving()
    {
        camScript.enabled = true;

        Move[] movs = FindObjectsOfType<Move>();
        foreach (Move mov in movs)
        {
            mov.StartMovement();
        }

        camUI.SetActive(true);
        pauseBtn.SetActive(true);
    }

    void SpawnCounterSoldiers()
    {
        for (int i = 0; i < LevelManager.totalAntiSoldiers; i++)
        {
            // Opponents are lined up 3 units apart along x, so three of them sit at offsets 0, 3
            // and 6; counterSoldiers needs at least totalAntiSoldiers entries.
            counterSoldier = Instantiate(counterSoldiers[i], new Vector3(antiSoldierPos.position.x + 3 * i, antiSoldierPos.position.y, antiSoldierPos.position.z), antiSoldierPos.transform.rotation);
        }
    }

    public void SelectSoldier(int i)
    {
        selectedSoldier = i;
        // An unaffordable choice still changes selectedSoldier but leaves the previous highlight
        // shown.
        if (LevelManager.totalLevelCash - soldierCost[selectedSoldier] >= 0)
        {
            canSelect = true;
            DisableAllHighlighters();
            highlighterButton[selectedSoldier].SetActive(true);
        }
        else
        {
            canSelect = false;
        }
    }

    void DisableAllHighlighters()
    {
        foreach(GameObject g in highlighterButton)
        {
            g.SetActive(false);
        }
    }

    public void NextBattle()
    {
        // Reloading GamePlay reruns Start, which uses the incremented level to choose the opponent
        // position.
        LevelSelection.currentLevel++;
        SceneManager.LoadScene("GamePlay");
    }

}
