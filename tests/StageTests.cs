/*
 * Exercises stage-level play through the GameTest harness. Run takes scripted commands such as
 * touches, waits, key presses and pause-menu actions, and returns screen text that the tests check
 * alongside captured Output and component fields. Most tests call StartRun first to reach play.
 * The first test checks the idle animation before the run starts. Tests read and write static and
 * singleton state such as StageManager._resetStage and StageManager.Instance._activeStage
 * directly.
 */
using UnityEngine;
using Xunit;

// Jobs: talk to an NPC, dragon greeting, stage clear, game end, stage select, tutorial hint; dialog schemes
public class StageTests : GameTest
{
    [Fact]
    public void TheBlackSmithTalksInRangeAnswersTheSwordKeyAndPlaysFlavorAnims()
    {
        Run("wait 0.1");
        SpriteRenderer sprite = Find<SpriteRenderer>("BlackSmith");
        // Before anyone talks, the idle sprite must be one of the numbered hammer or wipe frames.
        Assert.Matches(@"BlackSmith(Hammer|Wipe)\d", sprite.sprite.name);
        StartRun();
        Run("touch Player BlackSmith", "wait 0.5");
        // The dialog text exists only while the player is inside the trigger, and RightArrow
        // advances it and switches to a wave frame.
        Assert.Equal("Welcome, traveller.", Shown("BlackSmithDialogText"));
        Run("press RightArrow");
        Assert.Equal("The dragon sleeps to the east.", Shown("BlackSmithDialogText"));
        Assert.Equal("BlackSmithWave1", sprite.sprite.name);
        // Facing stays 0 even though RightArrow was pressed, so while dialog is open the key goes
        // to the dialog rather than turning the player.
        Assert.Equal(0, Player._facingDir);

        Run("untouch Player BlackSmith", "wait 0.5", "press RightArrow");
        // Out of range, the dialog text is gone and the same key turns the player to facing 1.
        Assert.DoesNotContain("BlackSmithDialogText", Run("look"));
        Assert.Equal(1, Player._facingDir);
    }

    [Fact]
    public void DialogSchemesPickTheirLines()
    {
        StartRun();
        DialogData data = ScriptableObject.CreateInstance<DialogData>();
        data._dialog = new[] { "a", "b", "c" };
        data._dialogSfx = new[] { new AudioClip("first"), new AudioClip("last") };
        // Each call sets the scheme and calls Init before four GetDialog calls, so every scheme
        // starts fresh. SequenceRepeat wraps a,b,c,a, while SequenceOnce sticks on c.
        string Lines(DialogScheme scheme)
        {
            data._dialogScheme = scheme;
            data.Init();
            return data.GetDialog() + data.GetDialog() + data.GetDialog() + data.GetDialog();
        }
        Assert.Equal("abca", Lines(DialogScheme.SequenceRepeat));
        Assert.Equal("abcc", Lines(DialogScheme.SequenceOnce));
        // Each request past the end of SequenceOnce played the last clip, giving two consecutive
        // log lines for it.
        Assert.Contains("[sound] SFX: last at 0.15\n[sound] SFX: last at 0.15", Output.ToString());
        Assert.Matches("^[abc]{4}$", Lines(DialogScheme.Random));
        // StageIndex picks the line by active stage, so stage 0 gives "a" every time. With stage 5
        // and only three lines, the result is the last line.
        Assert.Equal("aaaa", Lines(DialogScheme.StageIndex));
        StageManager.Instance._activeStage = 5;
        Assert.Equal("c", data.GetDialog());
    }

    [Fact]
    public void TheDragonWakesAndGreetsOncePerStage()
    {
        StartRun();
        // While the greeting plays, the player is held to 0.1 of max speed. About 2.6 seconds in,
        // the head has risen to y 0, shows the awake sprite and speaks, and speed is back to 1.
        Run("touch Player GreetingTrigger", "wait 1");
        Assert.Equal(0.1f, Player._maxSpeedMultiplier);
        Run("wait 1.6");
        Assert.Equal(0, Dragon.Instance._head.localPosition.y, 3);
        Assert.Equal("DragonAwake", Dragon.Instance._headSpriteRenderer.sprite.name);
        Assert.Equal("Who wakes me?", Shown("DragonDialogText"));
        Assert.Equal(1, Player._maxSpeedMultiplier);
        Assert.Contains("[sound] SFX: DragonGreeting0 at 0.15", Output.ToString());

        // Leaving and re-entering the trigger does not slow the player again, so the greeting runs
        // once per stage.
        Run("untouch Player GreetingTrigger", "touch Player GreetingTrigger", "wait 0.1");
        Assert.Equal(1, Player._maxSpeedMultiplier);
    }

    [Fact]
    public void TouchingTheSwordBurnsThePlayerAndOpensTheNextStageWithALongerSword()
    {
        StartRun();
        // The player is moved to x 24 first so that the touch starts from the sword's spot.
        Player.transform.position = new Vector3(24, 0);
        // Three seconds after touching the first sword, the player is dead, control is off and a
        // DragonFire object exists.
        Run("touch Player SwordTrigger0", "wait 3");
        Assert.False(Player._isAlive);
        Assert.False(PlayerController.Instance._allowControl);
        Assert.NotNull(GameObject.Find("DragonFire"));

        // Five seconds later stage 1 is active: the room has moved to x 60, the sword scale is
        // 1.5, the player is reset to origin and unit scale, and the blacksmith announces it.
        Run("wait 5");
        Assert.Equal(1, StageManager.Instance._activeStage);
        Assert.Equal(new Vector3(60, 0), GameObject.Find("DragonRoom").transform.position);
        Assert.Equal(1.5f, PlayerController.Instance._sword.transform.localScale.x);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Equal(Vector3.one, Player.transform.localScale);
        Assert.Equal("Your sword grew longer!", Shown("BlackSmithDialogText"));
        // Holding D gives positive x velocity, showing control was restored after the burn.
        Run("hold D", "wait 0.3");
        Assert.True(Player._rigidBody.velocity.x > 0);
    }

    [Fact]
    public void ClearingTheLastStageWinsAndAClickRestartsTheNextLap()
    {
        // Setting the static _resetStage to 2 makes the run start at stage index 2, shown as (3),
        // whose sword is SwordTrigger2.
        StageManager._resetStage = 2;
        StartRun();
        // The lap counter is switched on from the pause menu before clearing the final stage.
        Run("ui pause", "ui laps on", "ui unpause", "touch Player SwordTrigger2", "wait 6");
        string screen = Run("look");
        Assert.Contains("state Ending", screen);
        Assert.Contains("CongratsText: Congratulations!", screen);
        // The win line shows the stage in parentheses, a playtime under ten seconds and lap 1.
        Assert.Matches(@"WinPlaytime: \(3\) 0:0\d / Lap: 1 - Total", screen);
        Assert.Contains("[sound] SFX: WinSfx at 0.5", Output.ToString());

        // Twelve seconds on, the state is Complete and the congrats image has faded to alpha 0.
        Run("wait 12");
        Assert.Equal(Main.GameState.Complete, Main.Instance._state);
        Assert.Equal(0, Main.Instance._winScreen.GetComponent<WinUI>()._congratsImage._image.color.a);
        // A click then loads lap 2, which the HUD keeps showing once the next run starts.
        Run("click", "wait 2");
        Assert.Contains("state Loading, lap 2", Run("look"));
        StartRun();
        Assert.Contains("/ Lap: 2 - Total", Run("wait 0.1", "look"));
    }

    [Fact]
    public void StageSelectRestartsAtThatStageAndMarksIt()
    {
        StartRun();
        // Selecting stage 3 from the pause menu restarts at index 2 and unpauses, putting time
        // scale back to 1.
        Run("ui pause", "ui stage 3", "wait 0.1");
        Assert.Equal(2, StageManager.Instance._activeStage);
        Assert.Equal(1, Time.timeScale);
        Run("wait 1.5", "press Space", "ui pause");
        // Reopening the menu after restarting play shows that stage's button marked green and the
        // playtime back at zero.
        Assert.Equal(Color.green, Find<UnityEngine.UI.Button>("stage 3").image.color);
        Assert.Contains("Playtime: (3) 0:00", Run("look"));
    }

    [Fact]
    public void TheTutorialHintShowsInItsAreaUntilTheSwordIsTouched()
    {
        StartRun();
        // The hint shows only while the player is inside TutorialTrigger.
        Assert.Contains("TutorialHint: Touch the dragon's sword", Run("touch Player TutorialTrigger", "wait 0.5", "look"));
        Assert.DoesNotContain("TutorialHint", Run("untouch Player TutorialTrigger", "wait 0.5", "look"));
        // Touching the sword while in the area dismisses the hint for good, so re-entering no
        // longer shows it.
        Run("touch Player TutorialTrigger", "touch Player SwordTrigger0", "wait 0.5", "untouch Player TutorialTrigger");
        Assert.DoesNotContain("TutorialHint", Run("touch Player TutorialTrigger", "wait 0.5", "look"));
    }
}
