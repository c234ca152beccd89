/*
 * Plays a scripted session from the main menu through level selection into gameplay, stepping
 * frames with Engine.Run between actions and printing what each screen shows. Scripts of a scene
 * are fetched with Scenes.Find only after that scene has loaded, because a scene switch removes
 * every object and Find throws when no live instance exists. The steps talk through shared state
 * rather than return values: PlayerPrefs keys, static counters such as Move.deadSoldiers and
 * TouchAndSpawn.totalSoldiers, and UI fields read back after frames have run. Briefing and Battle
 * advance one frame at a time until a visible condition changes.
 */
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
        // Load has already run the frame that switches scenes and starts the new scripts, so the
        // menu can be fetched at once.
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
        // The menu tests false once the scene switch marks it destroyed, so this loop records one
        // filler value per frame until the next scene replaces the menu, and it keeps spinning if
        // that never happens.
        while (menu)
        {
            Engine.Run(1);
            progress.Add(filler.fillAmount);
        }
        Console.WriteLine("== Loading bar seen at " + string.Join(", ", progress));

        var selection = Scenes.Find<LevelSelection>();
        // Scenes builds all twelve buttons non-interactable, so any name listed here was switched
        // on after the scene was built.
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
        var game = Scenes.Find<GameManager>();
        Console.WriteLine("== GamePlay reached at level " + ui.levelNumber.text + ": cash " + touch.levelCashText.text + ", " + LevelManager.totalAntiSoldiers + " enemies");
        Briefing(game);
        game.DeactiveMissionDialog();
        Console.WriteLine("== Briefing closed: the timer runs from " + game.timerRef.timeLeft + " s");
        touch.SelectSoldier(0);
        // Tiles 0 to 4 lie at x 0, 2, 4 and 6 on row z 0, then at x 0 on row z 2, as Scenes.Tile
        // computes; each click runs one frame before cash and troop count are read.
        for (int i = 0; i < 5; i++)
        {
            Scenes.ClickTile(i);
            Console.WriteLine("== Tile " + (i + 1) + " clicked: cash " + touch.levelCashText.text + ", troops placed " + TouchAndSpawn.totalSoldiers);
        }
        touch.StartMoving();

        ui.Pause();
        Engine.Run(30);
        Console.WriteLine("== Paused: dialog shows " + ui.PauseDialouge.activeSelf + ", music muted " + ui.stopAudios[0].mute + ", timer at " + game.timerRef.timeLeft);
        ui.Resume();
        Engine.Run(30);
        Console.WriteLine("== Resumed: dialog shows " + ui.PauseDialouge.activeSelf + ", music muted " + ui.stopAudios[0].mute + ", timer at " + game.timerRef.timeLeft);

        touch.camScript.MoveRight(true);
        // At the default frame length of 1/60 s, 240 frames give four seconds of panning.
        Engine.Run(240);
        touch.camScript.MoveRight(false);
        Console.WriteLine("== Camera panned right until it stopped at z " + touch.camScript.transform.position.z);

        var fire = Scenes.Find<FireHandler>();
        fire.DoFire();
        // New objects are appended to the engine's object list and the prefab holder is inactive,
        // so the last live Bullet found is the newest one made.
        Bullet shot = UnityEngine.Object.FindObjectsOfType<Bullet>().Last();
        Engine.Run(30);
        Console.WriteLine("== One manual shot from " + fire.spawner.position + " is at " + shot.transform.position);

        var walker = Scenes.Find<WalkToTarget>();
        walker.StartMovement();
        Engine.Run(120);
        Console.WriteLine("== The walker walked to " + walker.transform.position + ", its target is at " + walker.target.position);

        Battle(ui);
        Console.WriteLine("== UnlockedLevels is " + PlayerPrefs.GetInt("UnlockedLevels"));
        ui.NextLevel();
        Engine.Run(4);
        Console.WriteLine("== Next: level " + Scenes.Find<UIManager>().levelNumber.text);
        Briefing(Scenes.Find<GameManager>());
    }

    // Runs frames through the intro scenes and the typed briefing.
    static void Briefing(GameManager game)
    {
        foreach (GameObject scene in game.levelStats.animScene)
        {
            int frames = 0;
            // An intro scene that is already inactive counts 0 frames; one that never hides keeps
            // this loop running.
            for (; scene.activeSelf; frames++)
            {
                Engine.Run(1);
            }
            Console.WriteLine("== Intro scene " + scene.name + " showed for " + frames + " frames");
        }
        // There is no frame cap: this waits until the shown text equals the full briefing.
        while (game.missionText.text != game.levelStats.missionText)
        {
            Engine.Run(1);
        }
        Console.WriteLine("== Briefing typed with " + game.missionText.GetComponent<AudioSource>().played + " key sounds: " + game.missionText.text);
    }

    // Runs frames until a dialog shows, printing each death.
    public static void Battle(UIManager ui)
    {
        int dead = 0, deadEnemies = 0;
        // The cap of 60 * 300 frames is 300 s at the default frame length, so a battle that never
        // ends still stops and prints that no dialog shows.
        for (int frame = 0; frame < 60 * 300 && !ui.WinDialouge.activeSelf && !ui.LoseDialouge.activeSelf; frame++)
        {
            Engine.Run(1);
            // These catch-up loops give each death its own line, even when several happen in one
            // frame, and number them from the running totals.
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
        // First throws if no level container is active.
        Console.WriteLine("== Pages " + when + ": showing " + selection.levelContainers.First(c => c.activeSelf).name
            + "; arrows: " + (selection.leftBtn.activeSelf ? "Left " : "") + (selection.rightBtn.activeSelf ? "Right" : ""));
    }
}
