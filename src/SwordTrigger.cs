/*
 * Ends a stage when anything enters the trigger: it marks the stage complete and runs a timed
 * sequence. On stages before the last, the dragon reacts, burns the player and fades out; behind
 * the cover it respawns the player, grows the sword, advances the stage and resets the dragon,
 * then fades in and returns control with a blacksmith line. On the last stage it shakes the camera
 * and ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordTrigger : MonoBehaviour {
  public TutorialTrigger _tutorial;
  public Sprite _headSprite;
  public float _fadeTime = 0.5f;
  public float _eyeScale = 0.25f;
  public float _sfxVolume;
  public AudioClip _sfx;
  public float _dialogVolume = 0.15f;
  [Multiline] public string _dialog;
  public AudioClip _dialogSfx;
  public float _blackSmithDialogVolume = 0.15f;
  [Multiline] public string _blackSmithDialog;
  public AudioClip _blackSmithDialogSfx;

  public bool _activated = false;

  protected void OnTriggerEnter2D(Collider2D collision) {
    // _stageComplete also blocks every other sword trigger until the sequence clears it for the
    // next stage.
    if (_activated || StageManager.Instance._stageComplete) {
      return;
    }

    _tutorial?.Complete();
    AudioManager.Instance.PlayOneShot(_sfx, _sfxVolume);
    _activated = true;
    StageManager.Instance._stageComplete = true;
    StartCoroutine(DoEndSequence());
  }

  public IEnumerator DoEndSequence() {
    yield return new WaitForSeconds(0.5f);
    Dragon.Instance.ShowDialog(_dialog);
    AudioManager.Instance.PlayOneShot(_dialogSfx, _dialogVolume);
    Dragon.Instance.SetEyeScale(_eyeScale);
    Dragon.Instance._headSpriteRenderer.sprite = _headSprite;
    // Player control stays off for the whole sequence.
    PlayerController.Instance._allowControl = false;
    yield return new WaitForSeconds(2);

    if (StageManager.Instance.isLastStage == false) {
      Dragon.Instance.StartFire();
      PlayerController.Instance._playerActor.TriggerKill();
      Dragon.Instance._dialogUI.Hide();
      yield return new WaitForSeconds(2);
      // The respawn and stage change wait _fadeTime, so they happen only once the screen is fully
      // covered.
      Fader.Instance.FadeOut(_fadeTime);
      yield return new WaitForSeconds(_fadeTime);
      PlayerController.Instance.RespawnPlayer();
      PlayerController.Instance._sword.Grow();
      StageManager.Instance.TransitionToNextStage();
      Dragon.Instance.StopFire();
      Dragon.Instance.MoveHeadToSleepPosition();
      // The screen stays covered for another _fadeTime before fading back in.
      yield return new WaitForSeconds(_fadeTime);
      Fader.Instance.FadeIn(_fadeTime);
      PlayerController.Instance._playerActor.TriggerRevive();
      PlayerController.Instance._allowControl = true;
      // Clearing the flag lets the next stage's trigger fire.
      StageManager.Instance._stageComplete = false;
      BlackSmith.Instance.ShowDialog(_blackSmithDialog);
      AudioManager.Instance.PlayOneShot(_blackSmithDialogSfx, _blackSmithDialogVolume);
    }
    else {
      CameraController.Instance.Shake(2, 0.25f, freezeWhenPaused: false);
      AudioManager.Instance.PlayOneShot(Dragon.Instance._wakeSfx, Dragon.Instance._wakeSfxVolume);
      yield return new WaitForSeconds(1);
      Main.Instance.EndGame();
    }
  }
}
