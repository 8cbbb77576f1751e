using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* @desc Base for every entity Main updates: health, life and death, and the parts an entity is made of.
 *      Entities have no Update of their own; Main calls their Trigger*Update methods.
 */
public class BaseEntity : MonoBehaviour {
  public const float FLICKER_INTERVAL = 0.05f;

  /// <summary>
  /// Every entity that exists; their controlled updates only run while they are alive and active.
  /// </summary>
  public static List<BaseEntity> s_allEntities = new List<BaseEntity>();

  [Header("Entity")]
  public int _hp = 1;
  public int _maxHP = 1;
  public bool _isAlive { get; protected set; }
  public AudioClip[] _deathSfx;
  public float _deathSfxVolume = 1;
  public GameObject _prefab;

  [Header("Parts")]
  public Rigidbody2D _rigidBody;
  public Collider2D _collider;
  public SpriteRenderer _sprite;
  public SpriteAnimator _animator;
  public GameObject _model;

  protected RigidbodyType2D _bodyType;
  protected Coroutine _flickerRoutine;

  protected virtual void Awake() {
    Init();
    s_allEntities.Add(this);
  }

  protected virtual void OnDestroy() {
    s_allEntities.Remove(this);
  }

  protected virtual void Init() {
    if (_rigidBody == null) {
      _rigidBody = GetComponent<Rigidbody2D>();
    }
    if (_collider == null) {
      _collider = GetComponent<Collider2D>();
    }
    if (_sprite == null) {
      _sprite = GetComponentInChildren<SpriteRenderer>();
    }
    if (_animator == null) {
      _animator = GetComponentInChildren<SpriteAnimator>();
    }
    if (_model == null) {
      _model = gameObject;
    }
    // Revive puts the body back to this type after death changes it.
    if (_rigidBody != null) {
      _bodyType = _rigidBody.bodyType;
    }

    _hp = _maxHP;
    _isAlive = true;
  }

  public void TriggerUpdate() {
    if (_isAlive && isActiveAndEnabled) {
      ControlledUpdate();
    }
  }

  public void TriggerFixedUpdate() {
    if (_isAlive && isActiveAndEnabled) {
      ControlledFixedUpdate();
    }
  }

  public void TriggerLateUpdate() {
    if (_isAlive && isActiveAndEnabled) {
      ControlledLateUpdate();
    }
  }

  protected virtual void ControlledUpdate() {
  }

  protected virtual void ControlledFixedUpdate() {
  }

  protected virtual void ControlledLateUpdate() {
  }

  public void TriggerRevive() {
    _isAlive = true;
    _hp = _maxHP;
    Revive();
  }

  public void TriggerKill() {
    if (!_isAlive) {
      return;
    }

    _isAlive = false;
    Kill();
  }

  protected virtual void Revive() {
    if (_rigidBody != null) {
      _rigidBody.bodyType = _bodyType;
    }
  }

  protected virtual void Kill() {
  }

  public virtual void TakeDamage(int amount = 1, BaseEntity source = null, bool playDeathSound = true) {
    if (!_isAlive) {
      return;
    }

    _hp = Mathf.Max(0, _hp - amount);
    if (_hp == 0) {
      if (playDeathSound) {
        AudioManager.Instance.PlayOneShot(_deathSfx, _deathSfxVolume);
      }
      TriggerKill();
    }
  }

  public bool WillDie(int amount) {
    return _hp - amount <= 0;
  }

  public virtual void Heal(int amount) {
    _hp = Mathf.Min(_maxHP, _hp + amount);
  }

  // Shows the entity at full size, popping back in unless instant.
  public virtual void Show(bool instant) {
    gameObject.SetActive(true);
    LeanTween.cancel(gameObject);
    if (instant) {
      transform.localScale = Vector3.one;
    }
    else {
      LeanTween.scale(gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
    }
  }

  public void Flicker(float time) {
    if (_sprite == null) {
      return;
    }

    if (_flickerRoutine != null) {
      StopCoroutine(_flickerRoutine);
    }
    _flickerRoutine = StartCoroutine(HandleFlicker(time));
  }

  // Blinks the sprite for the given time and leaves it visible.
  protected IEnumerator HandleFlicker(float time) {
    for (float t = 0; t < time; t += FLICKER_INTERVAL) {
      _sprite.enabled = !_sprite.enabled;
      yield return new WaitForSeconds(FLICKER_INTERVAL);
    }
    _sprite.enabled = true;
  }
}
