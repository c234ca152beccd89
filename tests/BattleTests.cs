/*
 * Runs the battle scene end to end: each test writes progress to PlayerPrefs and picks the level,
 * loads GamePlay through Open, places troops or runs frames and Program.Battle, then checks the
 * UI, the troops and the saved progress. Open and Place are shared with GameTests. The static
 * counters on TouchAndSpawn and Move are expected to start at zero in each opened battle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Both values must be set before Scenes.Load, since the loaded scene builds its level, cash
    /// and guns from them.
    /// </summary>
    internal static TouchAndSpawn Open(int level, int unlockedLevels)
    {
        PlayerPrefs.SetInt("UnlockedLevels", unlockedLevels);
        LevelSelection.currentLevel = level;
        Scenes.Load("GamePlay");
        return Scenes.Find<TouchAndSpawn>();
    }

    /// <summary>
    /// Selects a soldier type, then clicks tiles 0 to clicks - 1 once each, so Place(touch, 0, 4)
    /// fills tiles 0 to 3 if the cash allows.
    /// </summary>
    internal static void Place(TouchAndSpawn touch, int soldier, int clicks)
    {
        touch.SelectSoldier(soldier);
        for (int i = 0; i < clicks; i++)
        {
            Scenes.ClickTile(i);
        }
    }

    static int OpenGuns()
    {
        Transform guns = Scenes.Find<LevelManager>().guns.transform;
        // Counts, among the first 14 children of the guns panel, those with an interactable
        // Button.
        return Enumerable.Range(0, 14).Count(i => guns.GetChild(i).GetComponent<Button>().interactable);
    }

    static Move[] Troops(string tag)
    {
        return Object.FindObjectsOfType<Move>().Where(m => m.CompareTag(tag)).ToArray();
    }

    [Fact]
    public void BattleSetupComesFromTheChosenLevel()
    {
        var touch = Open(2, 5);
        var levels = Scenes.Find<LevelManager>().totalLevels;
        // Five unlocked levels open three guns, which matches the table in
        // GunsUnlockByProgressAtTheEdgesOfEachRange, where 5 is the lowest value that gives three.
        Assert.Equal("5000", touch.levelCashText.text);
        Assert.True(levels[2].levelObjects.activeSelf);
        Assert.False(levels[1].levelObjects.activeSelf);
        Assert.Equal(3, OpenGuns());
        Assert.Equal(new[] { 0f, 3f, 6f }, Troops("Enemy").Select(m => m.transform.position.x));
        Assert.All(Troops("Enemy"), m => Assert.Equal(20, m.transform.position.z));
    }

    [Fact]
    public void ClickOnAFreeTileSpendsCashAndPlacesTheSelectedTroop()
    {
        var touch = Open(0, 0);
        Place(touch, 1, 1);
        Assert.True(touch.highlighterButton[1].activeSelf);
        Assert.False(touch.highlighterButton[0].activeSelf);
        Assert.Equal("500", touch.levelCashText.text);
        Assert.Equal(Scenes.Tile(0), Troops("Player").Single(m => m.name == "Gunner(Clone)").transform.position);
        Assert.True(touch.startBtn.activeSelf);
        Assert.Equal(1, touch.GetComponent<PlacementSounds>().source.played);

        // The tile is hidden, so a second click there places nothing.
        Place(touch, 0, 1);
        Assert.Equal(1, TouchAndSpawn.totalSoldiers);
        Assert.Equal("500", touch.levelCashText.text);
    }

    [Fact]
    public void TroopsWalkFightAndTheGameEndsWhenASideIsGone()
    {
        var touch = Open(1, 1);
        Place(touch, 0, 4);
        touch.StartMoving();
        Assert.True(touch.camScript.enabled);
        Assert.True(touch.camUI.activeSelf);
        Assert.True(touch.pauseBtn.activeSelf);
        // Sixty frames, about one second by the timer checks in GameTests, are enough for the
        // players to pass z 2 and the enemies to leave z 20.
        Engine.Run(60);
        Assert.All(Troops("Player"), m => Assert.True(m.transform.position.z > 2));
        Assert.All(Troops("Enemy"), m => Assert.True(m.transform.position.z < 20));

        // Program.Battle runs the fight to its end: both enemies die and at least one soldier
        // survives.
        Program.Battle(Scenes.Find<UIManager>());
        Assert.Equal(2, Move.deadAntiSoldiers);
        Assert.True(Move.deadSoldiers < 4);
        Assert.True(Scenes.Find<UIManager>().WinDialouge.activeSelf);
    }

    [Fact]
    public void AWinShowsTheWinDialogUnlocksTheNextLevelAndFreezesTime()
    {
        Open(1, 1);
        var ui = Scenes.Find<UIManager>();
        string output = Capture.Output(() =>
        {
            ui.StartCoroutine(ui.GameOverUI(true));
            Engine.Run(100);
        });
        Assert.True(ui.WinDialouge.activeSelf);
        Assert.True(ui.Next.activeSelf);
        Assert.False(ui.LoseDialouge.activeSelf);
        // A win at the highest unlocked level raises UnlockedLevels by one, here from 1 to 2, and
        // the win event reports index 1 as Level 2.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Contains("interstitial asked for, placement 3", output);
        Assert.Contains("\"Level 2 Win\"", output);
        Assert.Equal(0, Time.timeScale);
        Assert.All(ui.stopAudios, a => Assert.True(a.mute));
        Assert.Equal(1, ui.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void GunsUnlockByProgressAtTheEdgesOfEachRange()
    {
        // The lowest UnlockedLevels that opens 1, 2, ... 14 guns.
        int[] from = { 0, 2, 5, 9, 12, 15, 19, 21, 24, 27, 30, 32, 35, 39 };
        // Each count is checked at its lowest value and at one below the next threshold, so three
        // guns must open at both 5 and 8. For fourteen guns, 100 checks that progress past 39
        // still opens fourteen.
        for (int guns = 1; guns <= 14; guns++)
        {
            Open(0, from[guns - 1]);
            Assert.Equal(guns, OpenGuns());
            Open(0, guns < 14 ? from[guns] - 1 : 100);
            Assert.Equal(guns, OpenGuns());
        }
    }

    [Fact]
    public void ATroopThatCostsMoreThanTheCashLeftIsNeitherHighlightedNorPlaced()
    {
        var touch = Open(0, 0);
        // From the same start, soldier 0 leaves 2000 cash and soldier 1 leaves 500, so soldier 1
        // costs 1500 more than soldier 0 and exceeds the 2000 left.
        Place(touch, 0, 1);
        Place(touch, 1, 2);
        Assert.True(touch.highlighterButton[0].activeSelf);
        Assert.False(touch.highlighterButton[1].activeSelf);
        Assert.Equal("2000", touch.levelCashText.text);
        Assert.Equal(1, TouchAndSpawn.totalSoldiers);
    }

    [Fact]
    public void ATroopDiesOnceAtZeroHealthAndIsRemoved()
    {
        Open(0, 0);
        Move enemy = Troops("Enemy")[0];
        var health = enemy.GetComponent<Health>();
        // One 60-point hit leaves the enemy alive and three hits kill it, so its health is over 60
        // and at most 180.
        health.GetDamage(60);
        Assert.False(health.isDead);
        health.GetDamage(60);
        health.GetDamage(60);
        Assert.Equal(1, Move.deadAntiSoldiers);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        Assert.Contains(enemy.GetComponent<Animator>().parameters.Keys, k => k == "Death1" || k == "Death2");
        // The body stays through 80 frames and is gone by 100, and a destroyed Unity object tests
        // as false.
        Engine.Run(80);
        Assert.True(enemy);
        Engine.Run(20);
        Assert.False(enemy);
    }

    [Fact]
    public void TheGameIsLostWhenThePlayersSideIsAllDead()
    {
        var touch = Open(2, 2);
        Place(touch, 0, 1);
        string output = Capture.Output(() =>
        {
            touch.StartMoving();
            Program.Battle(Scenes.Find<UIManager>());
        });
        Assert.True(Scenes.Find<UIManager>().LoseDialouge.activeSelf);
        Assert.False(Scenes.Find<UIManager>().WinDialouge.activeSelf);
        Assert.Contains("interstitial asked for, placement 4", output);
        Assert.Contains("\"Level 3 Fail\"", output);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void WinningBelowTheHighestLevelOrAtTheLastOneUnlocksNothing()
    {
        Open(0, 5);
        var ui = Scenes.Find<UIManager>();
        ui.StartCoroutine(ui.GameOverUI(true));
        Engine.Run(100);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(ui.Next.activeSelf);

        Open(0, 49);
        ui = Scenes.Find<UIManager>();
        // The scene is built from level 0 and only then is currentLevel set to 49. GameOverUI
        // treats 49 as the last level, so nothing is unlocked and Next stays hidden.
        LevelSelection.currentLevel = 49;
        ui.StartCoroutine(ui.GameOverUI(true));
        Engine.Run(100);
        Assert.Equal(49, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.False(ui.Next.activeSelf);
    }
}
