using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays through the game as a player would, pressing its buttons, and prints what happened.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The player has already won the first level, so the second is open.
        PlayerPrefs.SetInt("UnlockedLevels", 1);
        Scenes.Load("MainMenu");
        var menu = Scenes.Find<MainMenu>();
        Console.WriteLine("== MainMenu reached");
        menu.RateUsButton();
        menu.RemoveAdsButton();
        Console.WriteLine("== RemoveAds is " + PlayerPrefs.GetInt("RemoveAds"));
        // The Play button shows the loading dialog as it presses PlayButton.
        menu.LoadingDailog.gameObject.SetActive(true);
        menu.PlayButton();
        Image filler = menu.LoadingFiller;
        var progress = new List<float>();
        while (menu)
        {
            Engine.Run(1);
            progress.Add(filler.fillAmount);
        }
        Console.WriteLine("== Loading bar seen at " + string.Join(", ", progress));

        var selection = Scenes.Find<LevelSelection>();
        Console.WriteLine("== LevelSelection reached; open level buttons: " + string.Join(", ", selection.levelBtns.Where(b => b.GetComponent<Button>().interactable).Select(b => b.name)));
        Pages(selection, "at the start");
        selection.LeftClick();
        Pages(selection, "after Left");
        selection.LeftClick();
        Pages(selection, "after Left");
        selection.RightClick();
        Pages(selection, "after Right");
        selection.SelectLevel(1);
        Console.WriteLine("== Level index 1 chosen: currentLevel is " + LevelSelection.currentLevel);
        Engine.Run(6);

        var touch = Scenes.Find<TouchAndSpawn>();
        var ui = Scenes.Find<UIManager>();
        Console.WriteLine("== GamePlay reached at level " + ui.levelNumber.text + ": cash " + touch.levelCashText.text + ", " + LevelManager.totalAntiSoldiers + " enemies");
        touch.SelectSoldier(0);
        for (int i = 0; i < 5; i++)
        {
            Engine.Click(Scenes.Tile(i).x, Scenes.Tile(i).z);
            Engine.Run(1);
            Console.WriteLine("== Tile " + (i + 1) + " clicked: cash " + touch.levelCashText.text + ", troops placed " + TouchAndSpawn.totalSoldiers);
        }
        touch.StartMoving();
        Battle(ui);
        Console.WriteLine("== UnlockedLevels is " + PlayerPrefs.GetInt("UnlockedLevels"));
    }

    // Runs frames until a dialog shows, printing each death.
    public static void Battle(UIManager ui)
    {
        int dead = 0, deadEnemies = 0;
        for (int frame = 0; frame < 60 * 300 && !ui.WinDialouge.activeSelf && !ui.LoseDialouge.activeSelf; frame++)
        {
            Engine.Run(1);
            for (; dead < Move.deadSoldiers; dead++)
            {
                Console.WriteLine("== A player troop died (" + (dead + 1) + " of " + TouchAndSpawn.totalSoldiers + ")");
            }
            for (; deadEnemies < Move.deadAntiSoldiers; deadEnemies++)
            {
                Console.WriteLine("== An enemy died (" + (deadEnemies + 1) + " of " + LevelManager.totalAntiSoldiers + ")");
            }
        }
        Console.WriteLine("== " + (ui.WinDialouge.activeSelf ? "Win" : ui.LoseDialouge.activeSelf ? "Lose" : "No") + " dialog shows");
    }

    static void Pages(LevelSelection selection, string when)
    {
        Console.WriteLine("== Pages " + when + ": showing " + selection.levelContainers.First(c => c.activeSelf).name
            + "; arrows: " + (selection.leftBtn.activeSelf ? "Left " : "") + (selection.rightBtn.activeSelf ? "Right" : ""));
    }
}
