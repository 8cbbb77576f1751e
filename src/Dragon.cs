/*
 * A single dragon NPC whose head starts lowered with narrowed eyes, rises on a tween to wake, and
 * toggles a fire effect. Start resets it to sleep and marks the sword triggers of stages already
 * passed as activated. GreetingTrigger and SwordTrigger drive it through Instance.
 */
using UnityEngine;

public class Dragon : BaseNpcActor {
  /// <summary>
  /// Animation id hashed from its name, passed to the fire SpriteAnimator.
  /// </summary>
  public static readonly int ANIM_ID_FIRE_START = Animator.StringToHash("FireStart");

  public SpriteRenderer _headSpriteRenderer;
  public Transform _head;
  public Sprite _asleepSprite;
  public Sprite _awakeSprite;
  public AudioClip[] _wakeSfx;
  public SpriteAnimator _fireAnimator;
  public AudioClip[] _fireSfx;
  public Transform _eyes;

  public float _wakeSfxVolume = 0.15f;
  public float _fireSfxVolume = 0.5f;
  public float _headTransitionTime = 2f;
  public float _eyesAwakeScale = 0.25f;
  public float _eyesSleepScale = 0.1f;
  public float _headSleepPosition = -6.5f;

  public SwordTrigger[] _swordTriggers;

  public static Dragon Instance { get; protected set; }
  protected override void Awake() {
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    base.Awake();
  }

  protected void Start() {
    StopFire();
    MoveHeadToSleepPosition();

    for (int i = 0; i < _swordTriggers.Length; i++) {
      // Triggers below the active stage index count as used; at stage 2, triggers 0 and 1 are set.
      if (i < StageManager.Instance._activeStage) {
        _swordTriggers[i]._activated = true;
      }
    }
  }

  public void SetEyeScale(float scale) {
    Vector3 scaleEye = Instance._eyes.localScale;
    scaleEye.y = scale;
    _eyes.localScale = scaleEye;
  }

  public void MoveHeadToWakePosition() {
    AudioManager.Instance.PlayOneShot(_wakeSfx, _wakeSfxVolume);
    LeanTween.moveLocalY(_head.gameObject, 0, _headTransitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
      // The awake sprite appears only once the head reaches local y 0.
      _headSpriteRenderer.sprite = _awakeSprite;
    });
    LeanTween.scaleY(_eyes.gameObject, _eyesAwakeScale, _headTransitionTime).setEase(LeanTweenType.easeInOutSine);
    // The shake lasts as long as the head rises.
    CameraController.Instance.Shake(_headTransitionTime, 0.25f, freezeWhenPaused: false);
  }

  public void MoveHeadToSleepPosition() {
    // Snaps the head down at once, unlike the tweened wake.
    Vector3 posHead = Instance._head.localPosition;
    posHead.y = _headSleepPosition;
    _head.localPosition = posHead;
    _headSpriteRenderer.sprite = _asleepSprite;
    SetEyeScale(_eyesSleepScale);
  }

  public void StartFire() {
    // The fire object is activated before playing, because StopFire leaves it inactive.
    _fireAnimator.gameObject.SetActive(true);
    _fireAnimator.Play(ANIM_ID_FIRE_START, true);
    AudioManager.Instance.PlayOneShot(_fireSfx, _fireSfxVolume);
  }

  public void StopFire() {
    _fireAnimator.gameObject.SetActive(false);
  }
}
