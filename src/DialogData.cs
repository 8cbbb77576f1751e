/*
 * Stores dialog lines and picks one per request by scheme: random, a looping sequence, a sequence
 * that stops on the last line, or the current stage number. The chosen index also selects a
 * matching sound.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DialogData", menuName = "Data/DialogData", order = 1)]
public class DialogData : ScriptableObject {
  public DialogScheme _dialogScheme;
  [Multiline] public string[] _dialog;
  public AudioClip[] _dialogSfx;
  public float _dialogSfxVolume = 0.15f;

  protected int _sequenceIndex = -1;

  public void Init() {
    _sequenceIndex = -1;
  }

  public string GetDialog() {
    if (_dialog == null || _dialog.Length == 0) {
      return string.Empty;
    }

    int index = -1;
    switch (_dialogScheme) {
      case DialogScheme.Random: {
          index = Random.Range(0, _dialog.Length);
        } break;
      case DialogScheme.SequenceRepeat: {
          // With three lines, successive calls return 0, 1, 2, 0.
          _sequenceIndex = (_sequenceIndex + 1) % _dialog.Length;
          index = _sequenceIndex;
        } break;
      case DialogScheme.SequenceOnce: {
          // With three lines, successive calls return 0, 1, 2, 2.
          _sequenceIndex = Mathf.Min(_dialog.Length - 1, _sequenceIndex + 1);
          index = _sequenceIndex;
        } break;
      case DialogScheme.StageIndex: {
          index = Mathf.Clamp(StageManager.Instance._activeStage, 0, _dialog.Length - 1);
        } break;
    }

    if (index >= 0) {
      if (_dialogSfx.Length > 0) {
        // If there are fewer sounds than lines, the higher indices reuse the last sound.
        AudioManager.Instance.PlayOneShot(_dialogSfx[Mathf.Clamp(index, 0, _dialogSfx.Length - 1)], _dialogSfxVolume);
      }
      return _dialog[index];
    }
    else {
      return string.Empty;
    }
  }
}
