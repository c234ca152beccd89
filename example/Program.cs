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
        Engine.Run(1);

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
        Engine.Run(5);
    }

    static void Pages(LevelSelection selection, string when)
    {
        Console.WriteLine("== Pages " + when + ": showing " + selection.levelContainers.First(c => c.activeSelf).name
            + "; arrows: " + (selection.leftBtn.activeSelf ? "Left " : "") + (selection.rightBtn.activeSelf ? "Right" : ""));
    }
}
