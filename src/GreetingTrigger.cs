/*
 * On the first entry in each stage, wakes the dragon, slows the player while the head rises, then
 * shows that stage's greeting line and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreetingTrigger : MonoBehaviour {
  [Multiline] public string[] _greetingLines;
  public AudioClip[] _greetingSfx;
  public float _greetingSfxVolume = 0.15f;

  protected int _greetingIndex = -1;

  private void OnTriggerEnter2D(Collider2D collision) {
    // Remembering the stage stops repeat greetings; the starting value of -1 lets stage 0 greet.
    if (_greetingIndex == StageManager.Instance._activeStage) {
      return;
    }

    _greetingIndex = StageManager.Instance._activeStage;
    StartCoroutine(DoGreeting());
  }

  protected IEnumerator DoGreeting() {
    Dragon.Instance.MoveHeadToWakePosition();
    PlayerController.Instance._playerActor._maxSpeedMultiplier = 0.1f;
    // With a 2 s head transition, the wait is 2.5 s.
    yield return new WaitForSeconds(Dragon.Instance._headTransitionTime * 1.25f);
    PlayerController.Instance._playerActor._maxSpeedMultiplier = 1;
    // Both arrays are indexed by the stage number.
    Dragon.Instance.ShowDialog(_greetingLines[_greetingIndex]);
    AudioManager.Instance.PlayOneShot(_greetingSfx[_greetingIndex], _greetingSfxVolume);
  }
}
