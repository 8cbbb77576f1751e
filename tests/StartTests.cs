/*
 * Checks start-up and run-level UI: the boot sequence, starting with a click, HUD strings and
 * Main's time formatting, the pause menu, quitting, the website button and EventManager dispatch.
 * Like the other suites, it drives the game through Run commands and inspects the screen text, the
 * Output log, singletons and files under DataPath.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs: boot to title, start a run, HUD texts and playtime, pause, quit, website, events
public class StartTests : GameTest
{
    [Fact]
    public void BootShowsTheTitleThenLoadsTheLevelUnderTitleMusic()
    {
        // Straight after boot, before any wait, the state is still Loading but the title and start
        // prompt already show.
        string screen = Run("look");
        Assert.Contains("state Loading", screen);
        Assert.Contains("TitleText: [Game Title]", screen);
        Assert.Contains("StartLabel: Press any key to start", screen);
        // After 1.5 seconds, Level is loaded alongside Boot, title music plays and the fade is
        // clear.
        screen = Run("wait 1.5", "look");
        Assert.Contains("state Title", screen);
        Assert.Contains("scenes Boot + Level, music TitleMusic, fade 0.00", screen);
        Assert.Contains("[sound] SFX: TitleSfx at 1", Output.ToString());
    }

    [Fact]
    public void AClickOnTheTitleStartsARunButNotWhileLoading()
    {
        // A click at 0.5 seconds is ignored because the game is still Loading. The later click
        // starts play with control enabled and full HP.
        Run("wait 0.5", "click");
        Assert.Equal(Main.GameState.Loading, Main.Instance._state);
        Run("wait 1", "click", "wait 0.5");
        Assert.Equal(Main.GameState.Game, Main.Instance._state);
        Assert.True(PlayerController.Instance._allowControl);
        Assert.Contains("HP: 5/5", Run("look"));
        Assert.Contains("[sound] SFX: GameStartSfx at 0.5", Output.ToString());
    }

    [Fact]
    public void HudShowsThePlayerAndARunningPlaytimeInEachFormat()
    {
        StartRun();
        // Money and potions are set directly so the HUD can be checked against known values.
        PlayerController.Instance._money = 12;
        PlayerController.Instance._potionsCount = 2;
        string screen = Run("wait 2.5", "look");
        foreach (string shown in new[] { "Playtime: 0:02", "HP: 5/5", "MP: 100/100", "Attack: 2", "Potions: 2/3", "Money: 12" })
        {
            Assert.Contains(shown, screen);
        }

        Main main = Main.Instance;
        // GetTimeString gives minutes:seconds, truncating 125.5 to 2:05, and adds .500 when
        // milliseconds are enabled.
        Assert.Equal("2:05", main.GetTimeString(125.5f));
        main._showMilliseconds = true;
        Assert.Equal("2:05.500", main.GetTimeString(125.5f));
        main._showMilliseconds = false;
        // With the lap counter on and state Ending, GetPlaytime wraps the time in rich text.
        // _resetStage 2 appears as (3), and a _totalLapTime of 61 seconds appears as 1:01.
        main._showLapCounter = true;
        main._playtime = 125.5f;
        main._state = Main.GameState.Ending;
        Main._totalLapTime = 61;
        StageManager._resetStage = 2;
        Assert.Equal("<size=70%><color=#FFFF00>(3) 2:05</size><br><size=40%>Lap: 1 - Total: 1:01", main.GetPlaytime());
    }

    [Fact]
    public void PauseStopsTimeAndShowsKeysAndVolumesUntilUnpaused()
    {
        StartRun();
        // Pausing sets time scale 0 and lists key bindings, volumes and the version.
        string screen = Run("ui pause", "wait 1", "look");
        foreach (string shown in new[] { "time scale 0", "MoveLeftKey: A", "SwordRightKey: Right", "FullResetKey: R", "sfx: 1.00", "music: 1.00", "Version: Version 1.0" })
        {
            Assert.Contains(shown, screen);
        }
        float playtime = Main.Instance._playtime;
        // A second pause fails because that control is absent while paused, and playtime did not
        // advance during the wait.
        Assert.Contains("no control named pause", Run("wait 1", "ui pause"));
        Assert.Equal(playtime, Main.Instance._playtime);

        // Unpausing restores time scale, hides the bindings and lets playtime grow again.
        screen = Run("ui unpause", "wait 1", "look");
        Assert.Contains("time scale 1", screen);
        Assert.DoesNotContain("MoveLeftKey", screen);
        Assert.True(Main.Instance._playtime > playtime);
    }

    [Fact]
    public void QuitFromThePauseScreenEndsTheGameAndWritesPlayerPrefs()
    {
        StartRun();
        // The sfx volume is changed before quitting, so the saved prefs file must carry the new
        // value.
        Run("ui pause", "ui sfx 0.25", "ui quit");
        Assert.True(Host.Quit);
        Assert.Contains("SfxVol=0.25", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TheWebsiteButtonOpensTheStudioPage()
    {
        StartRun();
        Run("ui pause", "ui website");
        // The output must end with the click sound followed by the browser line, so opening the
        // page is the last thing logged.
        Assert.EndsWith("[sound] SFX: UIClickSfx at 0.2\n[browser] https://game-studio.example/\n", Output.ToString());
    }

    [Fact]
    public void GameEventsReachEachRegistrationOfTheirListeners()
    {
        int started = 0, sceneChanges = 0, hp = 0;
        Action onStarted = () => started++, onSceneChanged = () => sceneChanges++;
        Action<int> onHpChanged = value => hp = value;
        // The same delegate is registered twice, so each dispatch calls it twice and StartRun
        // brings started to 2.
        EventManager.onGameStarted.Register(onStarted);
        EventManager.onGameStarted.Register(onStarted);
        EventManager.onSceneChanged.Register(onSceneChanged);
        EventManager.onPlayerHpChanged.Register(onHpChanged);
        try
        {
            StartRun();
            Assert.Equal(2, started);
            Assert.Equal(1, sceneChanges);
            // One Unregister removes a single registration, so the manual dispatch adds only 1,
            // giving 3.
            EventManager.onGameStarted.Unregister(onStarted);
            EventManager.onGameStarted.Dispatch();
            Assert.Equal(3, started);
            Run("touch Player ExitToCave", "wait 1.5");
            Assert.Equal(2, sceneChanges);
            // 5 HP minus 2 damage passes 3 to the listener.
            Player.TakeDamage(2);
            Assert.Equal(3, hp);
        }
        finally
        {
            // These events are static, so the listeners are removed here even on failure,
            // including the remaining onStarted registration.
            EventManager.onGameStarted.Unregister(onStarted);
            EventManager.onSceneChanged.Unregister(onSceneChanged);
            EventManager.onPlayerHpChanged.Unregister(onHpChanged);
        }
    }
}
