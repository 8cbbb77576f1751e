/*
 * Covers the world around the player: exits between Level and Cave with fades, the camera's
 * follow, look-ahead, bounds and shake, music crossfades and state sounds, animated props, and UI
 * tweens. Each test samples transforms, audio sources or screen text after advancing time with
 * wait commands.
 */
using UnityEngine;
using Xunit;

// Jobs: area transitions, camera, music and sfx calls, props, UI widgets
public class WorldTests : GameTest
{
    [Fact]
    public void ExitsFadeToTheOtherAreaAndPlaceThePlayerAtItsEntryPoint()
    {
        StartRun();
        // 0.2 seconds after touching the exit, the fade is partway up.
        Assert.Matches(@"fade 0\.[1-9]", Run("touch Player ExitToCave", "wait 0.2", "look"));
        // By 1.7 seconds, Cave is loaded, the fade has cleared and the player stands at the Cave
        // entry, x 100.
        string screen = Run("wait 1.5", "look");
        Assert.Contains("scenes Boot + Cave", screen);
        Assert.Contains("fade 0.00", screen);
        Assert.Equal(new Vector3(100, 0), Player.transform.position);

        // The return exit places the player at x 20 in Level.
        Assert.Contains("scenes Boot + Level", Run("touch Player ExitToLevel", "wait 1.5", "look"));
        Assert.Equal(new Vector3(20, 0), Player.transform.position);

        // A cross fade holds black for its wait time before fading in
        Fader.Instance.CrossFade(0.5f, 1, 0.5f);
        // One second in, the screen is fully black. At 2.2 seconds, past the three durations that
        // sum to 2, it is clear.
        Assert.Contains("fade 1.00", Run("wait 1", "look"));
        Assert.Contains("fade 0.00", Run("wait 1.2", "look"));
    }

    [Fact]
    public void TheCameraEasesAfterThePlayerAheadOfItsMotionInsideTheBoundsAndShakes()
    {
        StartRun();
        CameraController cam = CameraController.Instance;
        Player.transform.position = new Vector3(6, 0);
        // Three seconds after the player moves, the camera has eased onto x 6 and kept z at -10.
        Run("wait 3");
        Assert.Equal(new Vector3(6, 0, -10), cam.transform.position);

        Player._rigidBody.velocity = new Vector2(4, 0);
        // At 4 units per second, the target leads by velocity times _lookAheadTime, and turning
        // off dynamic mode drops the lead.
        Assert.Equal(6 + 4 * cam._lookAheadTime, cam.GetTargetPosition().x, 3);
        cam.SetIsDynamic(false);
        Assert.Equal(6, cam.GetTargetPosition().x, 3);

        Player.transform.position = new Vector3(-100, 50);
        // The player is far outside the bounds, so snapping clamps the camera to (-20, 20).
        cam.SnapToTarget();
        Assert.Equal(new Vector3(-20, 20, -10), cam.transform.position);
        // A shake offsets the camera briefly and it returns exactly to the clamped spot. With
        // shaking disabled, no offset appears.
        cam.Shake(1, 0.5f);
        Run("wait 0.1");
        Assert.NotEqual(new Vector3(-20, 20, -10), cam.transform.position);
        Run("wait 1");
        Assert.Equal(new Vector3(-20, 20, -10), cam.transform.position);
        cam.SetCanShake(false);
        cam.Shake(1, 0.5f);
        Run("wait 0.1");
        Assert.Equal(new Vector3(-20, 20, -10), cam.transform.position);
    }

    [Fact]
    public void MusicCrossfadesToEachStateSongAndStateSoundsPlay()
    {
        StartRun();
        AudioManager audio = AudioManager.Instance;
        // After 1.1 seconds, the crossfade has ended with GameMusic on the main source at the
        // global scaler volume and the crossfade source stopped.
        audio.PlayGameStart();
        Run("wait 1.1");
        Assert.Equal("GameMusic", audio._bgmSource.clip.name);
        Assert.Equal(AudioManager.GLOBAL_MUSIC_VOL_SCALER, audio._bgmSource.volume, 4);
        Assert.False(audio._crossfadeBGM.isPlaying);
        Assert.Contains("[sound] AmbientBGM: AmbientSound at 0.1", Output.ToString());

        audio.PlayLose();
        Run("wait 1.1");
        Assert.Equal("LoseMusic", audio._bgmSource.clip.name);
        // The music is paused first, so after the two calls it must be playing again, with both
        // sounds logged in order.
        audio._bgmSource.Pause();
        audio.PlayRestart();
        audio.PlayUITransition();
        Assert.True(audio._bgmSource.isPlaying);
        Assert.EndsWith("[sound] SFX: RestartSfx at 0.5\n[sound] SFX: UITransition at 0.5\n", Output.ToString());
    }

    [Fact]
    public void PropsBobSpinShakeAndLookAtThePlayer()
    {
        StartRun();
        Transform star = GameObject.Find("Star").transform;
        // The expected direction is the star's right axis turned 45 degrees about z, matched
        // within 0.02 after half a second.
        Vector3 turned = Quaternion.Euler(0, 0, 45) * star.right;
        Run("wait 0.5");
        Assert.InRange((turned - star.right).magnitude, 0, 0.02f);
        // The gem bobs within 0.1 of its rest height, the rock shakes within 0.1 of (14, 0), and
        // the statue faces negative x.
        Assert.InRange(GameObject.Find("Gem").transform.localPosition.y, 0, 0.1f);
        Assert.InRange((GameObject.Find("Rock").transform.localPosition - new Vector3(14, 0)).magnitude, 0, 0.1f);
        Assert.True(GameObject.Find("Statue").transform.forward.x < -0.9f);
    }

    [Fact]
    public void UiPiecesSlideScaleFadeAndFlicker()
    {
        // Space at the title starts the run. 0.1 seconds in, the HUD is mid-slide, the logo is
        // scaling and the start label is partly faded.
        Run("wait 1.5", "press Space", "wait 0.1");
        Transform hud = GameObject.Find("GameHUD").transform;
        Assert.InRange(hud.localPosition.y, 1, 699);
        Assert.NotEqual(1, GameObject.Find("TitleLogo").transform.localScale.x);
        Assert.InRange(Find<TextUI>("StartLabel")._text.alpha, 0.01f, 0.99f);
        // After 0.6 seconds more, the HUD is in place and the title pieces are destroyed.
        Run("wait 0.6");
        Assert.Equal(Vector3.zero, hud.localPosition);
        Assert.Null(GameObject.Find("TitleLogo"));
        Assert.Null(GameObject.Find("StartLabel"));

        TextUI hp = Find<TextUI>("HP");
        bool flickered = false;
        // After the 0.3 second flicker, the callback has run and alpha is back at 1.
        hp.Flicker(0.3f, () => flickered = true);
        Run("wait 0.4");
        Assert.True(flickered);
        Assert.Equal(1, hp._text.alpha);
    }
}
