/*
 * Pause menu that freezes game time while it is open. From it the player can rebind six control
 * keys, change the two volumes, switch camera and timer options, and restart from a chosen stage.
 * Show reads every widget's value from PlayerController, AudioManager, CameraController and Main
 * before sliding in, and Hide sets the time scale back to 1. Rebinding runs a coroutine that waits
 * for a key, writes it through a callback and saves the mapping. The setters for volumes and
 * toggles do nothing unless PauseButtonUI reports the game paused.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenUI : BaseScreenUI
{
    /// <summary>
    /// Every KeyCode value is kept here so a key press can be matched by scanning them all.
    /// </summary>
    public readonly Array ENUM_VALUES = System.Enum.GetValues(typeof(KeyCode));

    public TextUI _versionText;

    public GameObject _quitButton;

    // labels for rebinding input
    public TextMeshProUGUI _moveLeft;
    public TextMeshProUGUI _moveRight;
    public TextMeshProUGUI _swordLeft;
    public TextMeshProUGUI _swordRight;
    public TextMeshProUGUI _checkpoint;
    public TextMeshProUGUI _fullReset;
    public Color _assignIndicatorColor = Color.red;
    public Color _defaultKeyColor = Color.black;

    // volume adjustment
    public Slider _sfxSlider;
    public Slider _musicSlider;
    public AudioClip _keyBindSfx;
    public float _keyBindSfxVolume = 1f;
    public AudioClip _restoreDefaultSfx;
    public float _restoreDefaultSfxVolume = 1f;
    public AudioClip[] _sfxTestClips;
    public float _sfxTestClipVolume = 1f;

    // misc toggles
    public Toggle _predictiveCameraToggle;
    public Toggle _cameraShakeToggle;
    public Toggle _showMillisecondsToggle;
    public Toggle _showLapCounterToggle;

    // stage selecting
    public Button[] _stageSelectButtons;
    public Color _activeResetStageColor = Color.green;

    // that we're remapping
    protected Coroutine _assignmentCoroutine;
    protected TextMeshProUGUI _lastLabel;

    protected override void Awake()
    {
        base.Awake();
        // The quit button is hidden on WebGL builds and shown on every other platform.
        _quitButton.SetActive(Application.platform != RuntimePlatform.WebGLPlayer);

        // index 0 is intro/boot, 1 is first stage
        if(StageManager._resetStage != 0)
        {
            // Stage N lights up button N, so the array needs an entry at every stage index that
            // can be chosen.
            _stageSelectButtons[StageManager._resetStage].image.color = _activeResetStageColor;
        }
    }

    /// <summary>
    /// The base slide uses setIgnoreTimeScale, so it still plays even though time is set to zero
    /// here.
    /// </summary>
    public override void Show(bool instant = false)
    {
        // stop time
        Time.timeScale = 0f;

        // ui
        UpdateKeyBindText();
        UpdateVolumeSliders();
        UpdateMiscSettings();

        // other
        _versionText.SetText(Application.version);

        // show visually
        base.Show(instant);
    }

    /// <summary>
    /// Time resumes at once, before the slide-out ends; the slide itself ignores time scale, so it
    /// runs either way.
    /// </summary>
    public override void Hide(bool instant = false)
    {
        // start time back up
        Time.timeScale = 1f;
        
        // hide visually
        base.Hide(instant);

        
    }

   
    /// <summary>
    /// Each Assign method starts the same capture coroutine, with a label to highlight and a
    /// callback that writes one PlayerController key field.
    /// </summary>
    public void AssignMoveLeft()
    {
        StartCoroutine(HandleAssignUp(_moveLeft, (KeyCode x) =>
        {
            PlayerController.Instance._moveLeftKey = x;
        }));
    }

    public void AssignMoveRight()
    {
        StartCoroutine(HandleAssignUp(_moveRight, (KeyCode x) =>
        {
            PlayerController.Instance._moveRightKey = x;
        }));
    }

    public void AssignSwordLeft()
    {
        StartCoroutine(HandleAssignUp(_swordLeft, (KeyCode x) =>
        {
            PlayerController.Instance._swordLeftKey = x;
        }));
    }

    public void AssignSwordRight()
    {
        StartCoroutine(HandleAssignUp(_swordRight, (KeyCode x) =>
        {
            PlayerController.Instance._swordRightKey = x;
        }));
    }

    public void AssignCheckpoint()
    {
        StartCoroutine(HandleAssignUp(_checkpoint, (KeyCode x) =>
        {
            PlayerController.Instance._checkPointKey = x;
        }));
    }

    public void AssignFullReset()
    {
        StartCoroutine(HandleAssignUp(_fullReset, ( KeyCode x) =>
        {
            PlayerController.Instance._fullResetKey = x;
        }));
    }

    /// <summary>
    /// The label stays highlighted while the coroutine waits. It ends either when a key has been
    /// bound and saved, or when a left mouse click cancels, and in both cases the label gets the
    /// default color back.
    /// </summary>
    protected IEnumerator HandleAssignUp(TextMeshProUGUI label, Action<KeyCode> assignmentOperator)
    {
        AudioManager.Instance.PlayUIClick();

        // grab the label we grabbed for the input mapping
        _lastLabel = label;

        // highlight the text
        label.color = _assignIndicatorColor;


        // wait a frame for the ui pause button to still act as a pause button
        yield return new WaitForEndOfFrame();


        // wait for key presss
        bool keyAssigned = false;
        // The loop runs until a key is bound; a mouse cancel leaves it through the break instead.
        while(!keyAssigned)
        {
            // check every frame
            yield return new WaitUntil(() =>
            {
                // WaitUntil is checked once per frame and does not depend on time scale, so it
                // keeps working while the game is paused at scale 0.
                return Input.anyKeyDown;
            });

            // check for mouse keys being pressed to cancel assignment
            if(Input.GetMouseButtonDown(0))
            {
                // cancel
                CancelMapping();
                // This check comes before the KeyCode scan, so left mouse button 0 can never
                // become a binding.
                break;
            }

            // If several keys go down in the same frame, the first match in enum order is the one
            // that gets bound.
            foreach (KeyCode v in ENUM_VALUES)
            {
                if (Input.GetKeyDown(v))
                {
                    AudioManager.Instance.PlayOneShot(_keyBindSfx, _keyBindSfxVolume);

                    // assign
                    assignmentOperator(v);

                    // update visually
                    label.text = KeyCodeToString(v);

                    // done!
                    keyAssigned = true;

                    // save
                    PlayerController.Instance.SaveKeyMapping();

                    // This break only leaves the foreach; setting keyAssigned is what ends the
                    // while loop.
                    break;
                }
            }
        }


        // done, return to normal
        label.color = _defaultKeyColor;
    }

    /// <summary>
    /// Shortens the names shown: Alpha1 becomes "1" and UpArrow becomes "Up".
    /// </summary>
    public string KeyCodeToString(KeyCode key)
    {
        return key.ToString().Replace("Alpha", "").Replace("Arrow", "");
    }

    public void UpdateKeyBindText()
    {
        _moveLeft.text = KeyCodeToString(PlayerController.Instance._moveLeftKey);
        _moveRight.text = KeyCodeToString(PlayerController.Instance._moveRightKey);
        _swordLeft.text = KeyCodeToString(PlayerController.Instance._swordLeftKey);
        _swordRight.text = KeyCodeToString(PlayerController.Instance._swordRightKey);
        _checkpoint.text = KeyCodeToString(PlayerController.Instance._checkPointKey);
        _fullReset.text = KeyCodeToString(PlayerController.Instance._fullResetKey);
    }

    public void CancelMapping()
    {
        if(_assignmentCoroutine != null)
        {
            StopCoroutine(_assignmentCoroutine);
        }
        if (_lastLabel != null) { _lastLabel.color = Color.white; }
    }


    public void UpdateVolumeSliders()
    {
        // The sliders show the global volumes currently stored in AudioManager.
        _sfxSlider.value = AudioManager.Instance._globalSfxVolume;
        _musicSlider.value = AudioManager.Instance._globalMusicVolume;
    }

    public void SetSFXVolume(float v)
    {
        // don't do this while unpaused, that will cause double volume adjustments!
        if (!PauseButtonUI.Instance._isPaused) { return; }

        // The new volume is written and saved on every slider change.
        AudioManager.Instance._globalSfxVolume = v;
        AudioManager.Instance.SaveAudioSettings();
    }

    public void OnSfxSliderDragEnd()
    {
        // The test sound is played when a drag ends, not on every change, so it is heard once per
        // adjustment.
        AudioManager.Instance.PlayOneShot(_sfxTestClips, _sfxTestClipVolume);
    }


    public void SetMusicVolume(float v)
    {
        // don't do this while unpaused, that will cause double volume adjustments!
        if (!PauseButtonUI.Instance._isPaused) { return; }

        AudioManager.Instance._globalMusicVolume = v;
        AudioManager.Instance.SaveAudioSettings();
    }


    public void DoClickFeedback()
    {
        AudioManager.Instance.PlayUIClick();
    }


    public void UpdateMiscSettings()
    {
        // The toggles are set from the live camera and Main settings.
        _predictiveCameraToggle.isOn = CameraController.Instance._isDynamic;

        _cameraShakeToggle.isOn = CameraController.Instance._canCameraShake;

        _showMillisecondsToggle.isOn = Main.Instance._showMilliseconds;

        _showLapCounterToggle.isOn = Main.Instance._showLapCounter;
    }

    public void SetPredictiveCamera(bool b)
    {
        // only while paused
        if (!PauseButtonUI.Instance._isPaused) { return; }

        AudioManager.Instance.PlayUIClick();

        // CameraController applies the new setting; this method only plays feedback and passes the
        // value on.
        CameraController.Instance.SetIsDynamic(b);
    }

    public void SetCameraShake(bool b)
    {
        // only while paused
        if (!PauseButtonUI.Instance._isPaused) { return; }

        AudioManager.Instance.PlayUIClick();

        CameraController.Instance.SetCanShake(b);
    }


    public void SetShowMilliseconds(bool b)
    {
        // only while paused
        if (!PauseButtonUI.Instance._isPaused) { return; }

        AudioManager.Instance.PlayUIClick();

        // Main both applies and saves the flag.
        Main.Instance.SaveShowMilliseconds(b);
    }

    public void SetShowLapCounter(bool b)
    {
        // only while paused
        if (!PauseButtonUI.Instance._isPaused) { return; }

        AudioManager.Instance.PlayUIClick();
        
        Main.Instance.SaveShowLaps(b);
    }


    /// <summary>
    /// Plays the click and the restore sound, resets the bindings in PlayerController, and then
    /// refreshes the labels so they show the defaults.
    /// </summary>
    public void RestoreDefaultMapping()
    {
        AudioManager.Instance.PlayUIClick();
        AudioManager.Instance.PlayOneShot(_restoreDefaultSfx, _restoreDefaultSfxVolume);
        PlayerController.Instance.RestoreDefaultKeyMapping();
        UpdateKeyBindText();
    }

    
    // just closes the application
    public void QuitGame()
    {
        AudioManager.Instance.PlayUIClick();
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    /// <summary>
    /// The chosen stage is stored in the static StageManager._resetStage so it survives the
    /// restart. RestartGame then clears the lap count and total lap time, destroys Main and reloads
    /// the boot scene.
    /// </summary>
    public void StageSelect(int stage)
    {
        StageManager._resetStage = stage;
        GameplayUtils.RestartGame(clearLaps: true);
    }
}
