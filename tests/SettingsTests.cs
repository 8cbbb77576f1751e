/*
 * Checks the pause screen's settings through "ui" commands: key rebinding, volume sliders, camera
 * and display toggles, and mute. Persistence is tested by calling Host.Start again on the same
 * DataPath and reading the settings back. Sound lines printed into Output show which clip played
 * and at what volume.
 */
using TMPro;
using UnityEngine;
using Xunit;

// Jobs: key rebinding, volumes, camera and display toggles, mute
public class SettingsTests : GameTest
{
    [Fact]
    public void KeysRebindOnThePauseScreenAClickCancelsAndTheMappingIsKeptAcrossRuns()
    {
        StartRun();
        // Choosing move-left and then pressing J binds J, updates the key label and plays the
        // KeyBindSfx.
        Run("ui pause", "ui assign-move-left", "press J");
        Assert.Equal(KeyCode.J, PlayerController.Instance._moveLeftKey);
        Assert.Equal("J", Shown("MoveLeftKey"));
        Assert.Contains("[sound] SFX: KeyBindSfx at 1", Output.ToString());
        // A click while a key is awaited cancels the rebind: K is not taken, the sword-left key
        // stays LeftArrow and its label turns black.
        Run("ui assign-sword-left", "click", "press K");
        Assert.Equal(KeyCode.LeftArrow, PlayerController.Instance._swordLeftKey);
        Assert.Equal(Color.black, Find<TMP_Text>("SwordLeftKey").color);

        // Restarting the game on the same data folder still gives J, so the binding was saved.
        Host.Start(DataPath);
        Assert.Equal(KeyCode.J, PlayerController.Instance._moveLeftKey);
        StartRun();
        // Restoring the defaults brings back A, and that choice survives a restart too.
        Run("ui pause", "ui restore-keys");
        Assert.Equal(KeyCode.A, PlayerController.Instance._moveLeftKey);
        Assert.Equal("A", Shown("MoveLeftKey"));
        Host.Start(DataPath);
        Assert.Equal(KeyCode.A, PlayerController.Instance._moveLeftKey);
    }

    [Fact]
    public void VolumeSlidersScaleSoundsOnlyWhilePausedAndPlayATestSound()
    {
        StartRun();
        ((PauseScreenUI)PauseButtonUI.Instance._pauseScreen).SetSFXVolume(0.3f);
        // Set while the game is not paused, the SFX volume stays at 1.
        Assert.Equal(1, AudioManager.Instance._globalSfxVolume);
        Run("ui pause", "ui sfx 0.5", "ui music 0.5", "ui sfx-drag-end", "ui unpause");
        // The end of a slider drag plays the test clip at the new volume of 0.5. The click at 0.1
        // is 0.2 scaled by 0.5, since the mute test hears the same click at 0.2 with the volume at
        // its default.
        Assert.EndsWith("[sound] SFX: SfxTestClip at 0.5\n[sound] SFX: UIClickSfx at 0.1\n", Output.ToString());
        // The music source's volume is the slider value times GLOBAL_MUSIC_VOL_SCALER.
        Assert.Equal(0.5f * AudioManager.GLOBAL_MUSIC_VOL_SCALER, AudioManager.Instance._bgmSource.volume, 4);
    }

    [Fact]
    public void CameraAndDisplayTogglesApplyAndAreKeptAcrossRuns()
    {
        StartRun();
        // Turns the four toggles away from their defaults; the restart below then shows that all
        // four were kept.
        Run("ui pause", "ui predictive off", "ui shake off", "ui milliseconds on", "ui laps on");
        Host.Start(DataPath);
        StartRun();
        string screen = Run("ui pause", "look");
        foreach (string shown in new[] { "predictive: off", "shake: off", "milliseconds: on", "laps: on" })
        {
            Assert.Contains(shown, screen);
        }
        Assert.False(CameraController.Instance._isDynamic);
        Assert.False(CameraController.Instance._canCameraShake);
        // With milliseconds on, playtime shows three decimals, and with laps on, the lap number
        // appears beside it.
        Assert.Matches(@"Playtime: 0:0\d\.\d{3} / Lap: 1", Run("ui unpause", "wait 1", "look"));
    }

    [Fact]
    public void MuteSilencesEverySourceUntilUnmuted()
    {
        StartRun();
        Run("ui mute");
        int printed = Output.ToString().Length;
        Run("ui pause", "ui unpause");
        // While muted, pausing and unpausing print no sound at all.
        Assert.Equal(printed, Output.ToString().Length);
        Assert.False(AudioManager.Instance._bgmSource.isPlaying);
        // Once the game is muted, there is no mute control left to use, and the host says so.
        Assert.Contains("no control named mute", Run("ui mute"));
        Run("ui unmute", "ui pause");
        // After unmuting, pausing prints a single click at its unscaled volume of 0.2.
        Assert.Equal("[sound] SFX: UIClickSfx at 0.2\n", Output.ToString().Substring(printed));
    }
}
