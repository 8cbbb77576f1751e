/*
 * Plays random flavour animations on a timer and serves as an interactable for PlayerController.
 * Entering its trigger registers it as the interaction target, and the range and interaction
 * callbacks show or hide dialog through BaseActor.
 */
using UnityEngine;

public class BaseNpcActor : BaseActor, IInteractable {
  public SpriteAnimData[] _flavorAnims;
  public SpriteAnimData[] _interactAnims;
  public float _minFlavorAnimTime = 2;
  public float _maxFlavorAnimTime = 5;

  protected float _flavorAnimTimer;

  protected override void ControlledUpdate() {
    base.ControlledUpdate();

    if (_animator != null && _flavorAnims.Length > 0) {
      // The timer starts at zero, so the first flavour animation plays right away.
      _flavorAnimTimer -= Time.deltaTime;

      if (_flavorAnimTimer <= 0) {
        // Each later animation waits a random time between the minimum and maximum settings.
        _flavorAnimTimer = Random.Range(_minFlavorAnimTime, _maxFlavorAnimTime);
        _animator.Play(_flavorAnims.GetRandom(), false);
      }
    }
  }

  private void OnTriggerEnter2D(Collider2D collision) {
    PlayerController.Instance.SetInteractionTarget(this);
  }

  private void OnTriggerExit2D(Collider2D collision) {
    PlayerController.Instance.RemoveInteractionTarget(this);
  }

  public virtual bool CanInteract() {
    return true;
  }

  public virtual void Interact() {
    if (_animator != null) {
      _animator.Play(_interactAnims.GetRandom(), false);
    }

    ShowDialog();
  }

  public virtual void OnInteractionRangeEntered() {
    ShowDialog();
  }

  public virtual void OnInteractionRangeExited() {
    _dialogUI.Hide();
  }
}
