/*
 * Checks the battle scene's parts around the fight: the in-game menu's scene changes, pause and
 * resume, the intro briefing and mission timer, camera panning, manual fire, the walker and the
 * animation-event methods of Move. Each test opens a battle through BattleTests.Open, calls public
 * methods and runs engine frames. By the timer checks, 60 frames come to about one second of game
 * time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GameTests
{
    [Fact]
    public void InGameMenuClosesRestartsGoesToTheMenuAndToTheNextLevel()
    {
        BattleTests.Open(1, 1);
        var ui = Scenes.Find<UIManager>();
        ui.Close(ui.objectiveScreen);
        Assert.False(ui.objectiveScreen.activeSelf);
        ui.Restart();
        Assert.True(ui.LoadingDialouge.activeSelf);
        // Four frames are enough for Restart to replace the scene. The new UIManager shows index 1
        // as level 2, and NextLevel then shows 3.
        Engine.Run(4);
        Assert.False(ui);
        Assert.Equal("2", Scenes.Find<UIManager>().levelNumber.text);

        Scenes.Find<UIManager>().NextLevel();
        Engine.Run(4);
        Assert.Equal("3", Scenes.Find<UIManager>().levelNumber.text);

        Scenes.Find<UIManager>().Menu();
        Engine.Run(4);
        Assert.NotEmpty(Object.FindObjectsOfType<MainMenu>());
    }

    [Fact]
    public void PauseStopsTheTimerAndMutesTheAudioAndResumeUndoesBoth()
    {
        BattleTests.Open(0, 0);
        var ui = Scenes.Find<UIManager>();
        var game = Scenes.Find<GameManager>();
        // Closing the mission dialog starts the timer, which Pause must then hold still for all 60
        // frames.
        game.DeactiveMissionDialog();
        ui.Pause();
        float left = game.timerRef.timeLeft;
        Engine.Run(60);
        Assert.Equal(left, game.timerRef.timeLeft);
        Assert.True(ui.PauseDialouge.activeSelf);
        Assert.All(ui.stopAudios, a => Assert.True(a.mute));

        ui.Resume();
        Engine.Run(60);
        // After Resume, 60 frames take at least 0.9 seconds off the timer.
        Assert.True(game.timerRef.timeLeft < left - 0.9f);
        Assert.False(ui.PauseDialouge.activeSelf);
        Assert.All(ui.stopAudios, a => Assert.False(a.mute));
    }

    [Fact]
    public void NextBattleLoadsGamePlayAtTheNextLevel()
    {
        // From level 0, NextBattle loads index 1 within one frame, which shows as level 2 with
        // 4000 cash.
        BattleTests.Open(0, 0).NextBattle();
        Engine.Run(1);
        Assert.Equal(1, LevelSelection.currentLevel);
        Assert.Equal("2", Scenes.Find<UIManager>().levelNumber.text);
        Assert.Equal("4000", Scenes.Find<TouchAndSpawn>().levelCashText.text);
    }

    [Fact]
    public void IntroBriefingAndTimerComeFromTheChosenLevel()
    {
        BattleTests.Open(1, 1);
        var game = Scenes.Find<GameManager>();
        LevelStats stats = game.Levels.transform.GetChild(1).GetComponent<LevelStats>();
        Assert.Same(stats, game.levelStats);
        Assert.True(stats.animScene[0].activeSelf);
        // GameManager takes the LevelStats of the Levels child that matches the chosen level, here
        // child 1, and starts its first intro scene.
        Assert.True(game.Levels.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.False(game.missionInstructionBox.activeSelf);
        // After 92 frames the intro has ended and the briefing box and pause button show. Six
        // frames later, only 1 to 3 letters of the mission text are typed.
        Engine.Run(92);
        Assert.False(stats.animScene[1].activeSelf);
        Assert.True(game.missionInstructionBox.activeSelf);
        Assert.True(game.pauseButton.activeSelf);
        Engine.Run(6);
        Assert.Equal(stats.missionText.Substring(0, game.missionText.text.Length), game.missionText.text);
        Assert.InRange(game.missionText.text.Length, 1, 3);
        // Within 80 more frames the whole text is typed, with one sound played per letter.
        Engine.Run(80);
        Assert.Equal(stats.missionText, game.missionText.text);
        Assert.Equal(stats.missionText.Length, game.missionText.GetComponent<AudioSource>().played);

        // Closing the briefing starts the timer at the level's time, sets the slider's maximum to
        // it and logs the level start.
        string output = Capture.Output(game.DeactiveMissionDialog);
        Assert.False(game.missionInstructionBox.activeSelf);
        Assert.Equal(stats.time, game.timerRef.timeLeft);
        Assert.Equal(stats.time, game.timerRef.timeSlider.maxValue);
        Assert.Contains("\"Level 1 Start\"", output);
        Engine.Run(60);
        Assert.InRange(game.timerRef.timeSlider.value, stats.time - 1.1f, stats.time - 0.9f);
    }

    [Fact]
    public void TheTimerRunningOutLosesTheGameOnce()
    {
        BattleTests.Open(0, 0);
        var game = Scenes.Find<GameManager>();
        // A limit of 1 runs out well within 200 frames. Exactly one printed line contains Fail, so
        // running out loses the game once, not every frame.
        game.targetTime = 1;
        game.StartTimer();
        string output = Capture.Output(() => Engine.Run(200));
        Assert.True(Scenes.Find<UIManager>().LoseDialouge.activeSelf);
        Assert.Single(output.Split('\n'), line => line.Contains("Fail"));
    }

    [Fact]
    public void CameraPansWithinItsBounds()
    {
        var touch = BattleTests.Open(0, 0);
        touch.StartMoving();
        CameraMove camera = touch.camScript;
        Transform view = camera.transform;
        camera.MoveRight(true);
        // Panning right lowers z by about 8 in 60 frames from z 10, then stops at -10. Left stops
        // at 10, forward stops at about -0.9 in x and backward at about -35, each for as long as
        // its flag stays true.
        Engine.Run(60);
        Assert.InRange(view.position.z, 10 - 8.1f, 10 - 7.9f);
        Engine.Run(300);
        Assert.InRange(view.position.z, -10.2f, -9.8f);
        camera.MoveRight(false);
        camera.MoveLeft(true);
        Engine.Run(600);
        Assert.InRange(view.position.z, 9.8f, 10.2f);
        camera.MoveLeft(false);
        camera.MoveForward(true);
        Engine.Run(600);
        Assert.InRange(view.position.x, -1, -0.8f);
        camera.MoveForward(false);
        camera.MoveBackward(true);
        Engine.Run(600);
        Assert.InRange(view.position.x, -35.2f, -35);
    }

    [Fact]
    public void ManualFireSendsOneBulletAlongTheSpawnersFacing()
    {
        BattleTests.Open(0, 0);
        var fire = Scenes.Find<FireHandler>();
        fire.DoFire();
        Bullet shot = Object.FindObjectsOfType<Bullet>().Single();
        Engine.Run(30);
        // The only bullet moves 10 units along x in 30 frames with z unchanged, so the spawner
        // faces along +x.
        Assert.Equal(fire.spawner.position.x + 10, shot.transform.position.x, 0.1f);
        Assert.Equal(fire.spawner.position.z, shot.transform.position.z, 0.01f);
    }

    [Fact]
    public void TheWalkerWalksToTheTargetOnlyOnceStarted()
    {
        BattleTests.Open(0, 0);
        var walker = Scenes.Find<WalkToTarget>();
        Vector3 start = walker.transform.position;
        // The walker stays put until StartMovement and then reaches its target within 150 frames.
        Engine.Run(60);
        Assert.Equal(start, walker.transform.position);
        walker.StartMovement();
        Engine.Run(150);
        Assert.Equal(0, Vector3.Distance(walker.transform.position, walker.target.position), 0.01f);
    }

    [Fact]
    public void AnimationEventsSetTheAgentAndTheAnimation()
    {
        var touch = BattleTests.Open(0, 0);
        Move troop = Object.FindObjectsOfType<Move>()[0];
        var agent = troop.GetComponent<NavMeshAgent>();
        var anim = troop.GetComponent<Animator>();
        troop.Stop();
        Assert.True(agent.isStopped);
        // Walk and Run restart the agent at walkSpeed or runSpeed, while SlowWalk sets it 0.8
        // below walkSpeed.
        troop.Walk();
        Assert.False(agent.isStopped);
        Assert.Equal(troop.walkSpeed, agent.speed);
        Assert.InRange((int)anim.parameters["randomWalk"], 0, 5);
        troop.SlowWalk();
        Assert.Equal(troop.walkSpeed - 0.8f, agent.speed);
        troop.Stop();
        troop.Run();
        Assert.False(agent.isStopped);
        Assert.Equal(troop.runSpeed, agent.speed);
        Assert.InRange((int)anim.parameters["randomRun"], 0, 1);
        troop.IdleState();
        Assert.InRange((int)anim.parameters["random"], 0, 1);
        float height = troop.transform.position.y;
        // Jump lifts the troop by exactly 1 in y and Land drops it back.
        troop.Jump();
        Assert.Equal(height + 1, troop.transform.position.y);
        troop.Land();
        Assert.Equal(height, troop.transform.position.y);
    }
}
