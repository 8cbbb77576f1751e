/*
 * Extends BaseEntity with mana, ground movement, buffered jumps, one-way platform drop-through,
 * stun and invulnerability windows, weapon and ability ownership, dialog and loot drops. Input
 * methods such as Move, Jump, JumpHold and DropDown only record state, which ControlledFixedUpdate
 * reads each physics step to check ground, apply forces, fire queued jumps and clamp velocity.
 * ControlledUpdate counts the stun and invulnerability timers down and regenerates mana once the
 * delay after spending has run out. Kill runs a scale tween whose completion spawns drops and then
 * calls OnDeathComplete.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseActor : BaseEntity {
  [Header("Actor")]
  public float _mp = 100;
  public float _maxMp = 100;
  public float _mpRegenRate = 50;
  public float _mpRegenDelay = 1;
  /// <summary>
  /// Set by ConsumeMp; while it is positive, ControlledUpdate counts it down instead of
  /// regenerating mana.
  /// </summary>
  protected float _mpRegenDelayTimer;
  public int _baseAtk;

  [Header("Movement")]
  public float _moveForce = 10;
  public float _maxMoveSpeed = 10;
  protected float _moveDir;
  public float _maxSpeedMultiplier = 1;
  public bool _faceMoveDir = true;
  public float _facingDir;
  /// <summary>
  /// Indexed by _jumpCount at jump time and clamped to the last entry, so {8, 6} gives 8 for a
  /// ground jump and 6 for every later air jump.
  /// </summary>
  public float[] _jumpForces = { 8 }; // normal, double
  public float _jumpQueueCancelTime = 0.1f;
  public int _jumpCount = 0;
  public int _maxNumJumps = 1;
  /// <summary>
  /// A jump that cannot fire yet stays queued for _jumpQueueCancelTime of physics steps, so
  /// pressing just before landing still jumps.
  /// </summary>
  protected bool _jumpQueued;
  protected float _jumpQueueCancelTimer;
  public float _jumpHoldForce = 1;
  public float _maxJumpHoldTime = 0.5f;
  protected bool _jumpHeld;
  protected float _jumpHoldTimer;
  /// <summary>
  /// One-way tiles that DropDown made the collider ignore; the ground check does not count them as
  /// ground while they are listed.
  /// </summary>
  protected HashSet<Collider2D> _fallThroughTiles = new HashSet<Collider2D>();
  public bool _canGlide;
  public float _glideMaxFallVel = 0.25f;
  public bool _isGrounded { get; protected set; }
  public float _facingLerpRate = 10;
  protected float _stunTimer;
  public bool _isStunned => _stunTimer > 0;
  public float _damageStunTime = 0.25f;
  protected float _invulTimer;
  public bool _isInvul => _invulTimer > 0;
  public float _invulTime = 0.25f;

  [Header("SFX")]
  public float _landSfxVolume = 1;
  public AudioClip[] _landSfx;
  public float _liftSfxVolume = 1;
  public AudioClip[] _liftSfx;

  [Header("Weapon & Abilities")]
  public BaseWeapon _weapon;
  public BaseUsable _ability;

  [Header("Dialog")]
  public DialogUI _dialogUI;
  public DialogData _dialogData;

  [Header("Loot")]
  public DropTable _dropTable;

  protected override void Init() {
    base.Init();
    _mp = _maxMp;

    if (_weapon == null) {
      _weapon = GetComponentInChildren<BaseWeapon>();
    }
    if (_weapon != null) {
      _weapon.SetOwner(this);
    }

    // Routed through SetAbility so an ability assigned in the inspector also gets its owner set.
    SetAbility(_ability);

    if (_dialogData != null) {
      _dialogData.Init();
    }
  }

  protected override void Revive() {
    base.Revive();
    Show(false);
  }

  protected override void Kill() {
    base.Kill();
    LeanTween.cancel(gameObject);
    Flicker(1);
    // Kinematic also makes ControlledFixedUpdate return early, which stops all movement and ground
    // checks.
    _rigidBody.bodyType = RigidbodyType2D.Kinematic;
    // Punch to 1.25 over 0.25 s, then the delayed shrink to 0.01 runs for the next 0.25 s; drops
    // spawn only when the shrink completes.
    LeanTween.scale(gameObject, Vector3.one * 1.25f, 0.25f).setEase(LeanTweenType.punch);
    LeanTween.scale(gameObject, Vector3.one * 0.01f, 0.25f).setDelay(0.25f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
      ParticleManager.Instance.EmitDeathParticles(transform.position, 10);
      HandleDrops();
      OnDeathComplete();
    });
  }

  public virtual void OnDeathComplete() {
  }

  public virtual void Attack() {
    _weapon?.QueueUsage();
  }

  public virtual void UseAbility() {
    _ability?.QueueUsage();
  }

  public virtual bool CanTakeDamage() {
    return _isAlive && _invulTimer <= 0;
  }

  public override void TakeDamage(int amount = 1, BaseEntity source = null, bool playDeathSound = true) {
    base.TakeDamage(amount, source, playDeathSound);
    // Stun, invulnerability and the punch apply only when the hit leaves the actor alive.
    if (_hp > 0) {
      Stun(_damageStunTime);
      _invulTimer = _invulTime;
      Flicker(_invulTime);
      // Clears momentum, so a push applied right after this call, as BaseEnemyActor's touch damage
      // does, starts from rest.
      _rigidBody.velocity = Vector3.zero;
      LeanTween.cancel(_model, true);
      LeanTween.scale(_model, Vector3.one * 1.25f, 0.25f).setEase(LeanTweenType.punch);
    }
  }

  public virtual void Stun(float time) {
    // Stuns add up, so two 0.25 s stuns in a row give 0.5 s.
    _stunTimer += time;
  }

  public virtual void Move(float dir) {
    // Only a non-zero direction that differs from the last one turns the actor, so releasing input
    // keeps the current facing.
    if (_faceMoveDir && dir != _moveDir && dir != 0) {
      Face(dir);
    }
    _moveDir = dir;
  }

  public virtual void Face(float dir) {
    _facingDir = dir;
  }

  public virtual void Jump() {
    _jumpQueued = true;
    _jumpQueueCancelTimer = _jumpQueueCancelTime;
    JumpHold(true);
  }

  public virtual void DropDown() {
    // Unlike the ground check, the cast uses the collider's half-width so that every tile under
    // the feet is found.
    RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position + Vector3.up * 0.5f, _collider.bounds.extents.x, Vector2.down, 0.65f, LayerUtils.DEFAULT_MASK);
    if (hits.Length > 0) {
      List<Collider2D> onewayTiles = new List<Collider2D>();
      for (int i = 0; i < hits.Length; i++) {
        PlatformEffector2D effector = hits[i].collider.GetComponent<PlatformEffector2D>();
        // Only one-way platform tiles are passed through; solid ground is not affected.
        if (effector != null && effector.useOneWay) {
          Physics2D.IgnoreCollision(_collider, hits[i].collider, true);
          onewayTiles.Add(hits[i].collider);
          _fallThroughTiles.Add(hits[i].collider);
        }
      }

      if (onewayTiles.Count > 0) {
        _isGrounded = false;
        // After 1 s the tiles this call collected, captured in the closure, collide again and
        // leave the fall-through set.
        LeanTween.delayedCall(gameObject, 1, () => {
          for (int i = 0; i < onewayTiles.Count; i++) {
            _fallThroughTiles.Remove(onewayTiles[i]);
            Physics2D.IgnoreCollision(_collider, onewayTiles[i], false);
          }
        });
      }
    }
  }

  public virtual void JumpHold(bool held) {
    _jumpHeld = held;
  }

  protected override void ControlledUpdate() {
    base.ControlledUpdate();

    if (_stunTimer > 0) {
      // Timers may end slightly below zero; the checks only test for values above zero.
      _stunTimer -= Time.deltaTime;
    }

    if (_invulTimer > 0) {
      _invulTimer -= Time.deltaTime;
    }

    if (_mpRegenRate > 0) {
      if (_mpRegenDelayTimer > 0) {
        _mpRegenDelayTimer -= Time.deltaTime;
      }
      else if (_mp < _maxMp) {
        // AddMp caps the result at _maxMp; with a rate of 50 and a 0.02 s frame, each frame adds
        // 1.
        AddMp(_mpRegenRate * Time.deltaTime);
      }
    }
  }

  protected override void ControlledFixedUpdate() {
    base.ControlledFixedUpdate();
    if (_rigidBody.bodyType != RigidbodyType2D.Dynamic) {
      return;
    }

    RaycastHit2D hit = Physics2D.CircleCast(transform.position + Vector3.up * 0.5f, 0.25f, Vector2.down, 0.65f, LayerUtils.DEFAULT_MASK);
    bool wasGrounded = _isGrounded;
    // A tile in the fall-through set does not count, so the actor keeps falling through it instead
    // of landing.
    _isGrounded = hit.collider != null && _fallThroughTiles.Contains(hit.collider) == false;

    if (_animator != null) {
      _animator._isGrounded = _isGrounded;
    }
    if (wasGrounded != _isGrounded) {
      if (_isGrounded) {
        _jumpCount = 0;
        AudioManager.Instance.PlayOneShot(_landSfx, _landSfxVolume);
      }
      else {
        AudioManager.Instance.PlayOneShot(_liftSfx, _liftSfxVolume);
      }
    }

    // The ground check and the landing and lift sounds still run while the actor is dead or
    // stunned; forces from input do not.
    if (_isAlive == false || _isStunned) {
      return;
    }

    // MOVE
    if (_moveDir != 0) {
      Vector3 appliedMoveForce = _moveDir * transform.right * _moveForce;
      _rigidBody.AddForce(appliedMoveForce);
    }

    // With gravity, vertical velocity is kept out of the speed clamp below.
    bool useGravity = _rigidBody.gravityScale > 0;

    // JUMP
    if (_jumpHoldTimer > 0) {
      _jumpHoldTimer -= Time.deltaTime;
      if (_jumpHeld) {
        _rigidBody.AddForce(Vector3.up * _jumpHoldForce, ForceMode2D.Force);
      }
      else {
        // Releasing the button ends the hold window for this jump; pressing it again does not
        // resume the window.
        _jumpHoldTimer = 0;
      }
    }
    if (_jumpQueued) {
      // Allowed when grounded, or when airborne with jumps left.
      if (_isGrounded || (_jumpCount >= 0 && _jumpCount < _maxNumJumps)) {
        // Leaving a ledge without jumping uses up the first jump: with _maxNumJumps 2, the count
        // goes 0 to 1, the jump fires, and the count then reaches 2, so no further jump fits.
        if (_jumpCount == 0 && _isGrounded == false) {
          _jumpCount++;
        }

        // Vertical velocity is zeroed so each jump reaches the same height, whether the actor was
        // falling or rising.
        _rigidBody.velocity = Vector3.Scale(_rigidBody.velocity, new Vector3(1, 0, 1));
        float force = _jumpForces[Mathf.Clamp(_jumpCount, 0, _jumpForces.Length - 1)];
        _rigidBody.AddForce(Vector3.up * force, ForceMode2D.Impulse);
        _jumpQueued = false;
        _jumpQueueCancelTimer = 0;

        _jumpHoldTimer = _maxJumpHoldTime;

        _jumpCount++;
      }
      else {
        // Counts down only while the jump cannot fire; when it reaches zero, the request is
        // dropped.
        _jumpQueueCancelTimer -= Time.deltaTime;
        if (_jumpQueueCancelTimer <= 0) {
          _jumpQueued = false;
        }
      }
    }

    Vector3 v = _rigidBody.velocity;
    float yVel = v.y;
    if (useGravity) {
      v.y = 0;
    }

    // For example, a max speed of 10 with GreetingTrigger's multiplier of 0.1 caps the speed at 1.
    v = Vector3.ClampMagnitude(v, _maxMoveSpeed * _maxSpeedMultiplier);
    if (_moveDir == 0 && _isGrounded) {
      // With no input on the ground, speed drops by 25% each physics step.
      v *= 0.75f;
    }

    if (_animator != null) {
      // Normalised against the base max speed, so a lowered multiplier also shows as a slower
      // animation.
      float moveSpeed = Mathf.Clamp01(v.magnitude / _maxMoveSpeed);
      _animator.SetMoveSpeed(moveSpeed);
    }

    // gliding
    if (_isGrounded == false && useGravity && _stunTimer <= 0 && _canGlide && _jumpHeld && _rigidBody.velocity.y < 0) {
      // While the jump is held, gliding caps the fall speed at _glideMaxFallVel; rising velocity
      // is not changed.
      yVel = Mathf.Max(yVel, -_glideMaxFallVel);
    }

    v.y = yVel;
    _rigidBody.velocity = v;
  }

  protected override void ControlledLateUpdate() {
    base.ControlledLateUpdate();

    UpdateFacing();
  }

  protected virtual void UpdateFacing() {
    _sprite.flipX = _facingDir < 0;
  }

  public virtual void AddMp(float amount) {
    _mp = Mathf.Min(_maxMp, _mp + amount);
  }

  public virtual bool HasEnoughMP(float amount) {
    // A zero cost always passes, even with no mana.
    return amount == 0 || _mp >= amount;
  }

  public virtual void ConsumeMp(float amount) {
    _mp = Mathf.Max(0, _mp - amount);
    // Any spending restarts the regeneration delay.
    _mpRegenDelayTimer = _mpRegenDelay;
  }

  public virtual void SetAbility(BaseUsable ability) {
    _ability = ability;
    if (_ability != null) {
      _ability.SetOwner(this);
    }
  }

  public virtual void AddMaxHp(int amount) {
    _maxHP += amount;
    Heal(_maxHP);
  }

  public virtual void AddMaxMp(float amount) {
    _maxMp += amount;
    // Passing the new maximum refills mana, because AddMp caps the result.
    AddMp(_maxMp);
  }

  public virtual void AddBaseAtk(int amount) {
    _baseAtk += amount;
  }

  public virtual void ShowDialog() {
    if (_dialogData == null) {
      return;
    }

    // GetDialog may advance sequence state and play a sound on each call.
    ShowDialog(_dialogData.GetDialog());
  }

  public void ShowDialog(string text) {
    _dialogUI?.ShowDialog(text);
  }

  public void HandleDrops() {
    // Spawn drops
    if (_dropTable == null) {
      return;
    }

    Vector3 spawnPos = _collider.bounds.center;
    List<GameObject> drops = _dropTable.GetDrops();
    for (int i = 0; i < drops.Count; i++) {
      Vector3 offset = Random.insideUnitCircle * 0.25f;
      // Keeps spawn points above the collider centre, with a y offset between 0.25 and 0.5.
      offset.y = Mathf.Abs(offset.y) + 0.25f;
      BaseEntity entity = EntityPool.Spawn(drops[i], spawnPos + offset, Quaternion.identity, SceneHelper._activeSceneHelper.transform);
      // Mathf.Sign(0) is 1, so a still actor throws its drops to the right.
      Vector3 dropForce = new Vector3(Mathf.Sign(_rigidBody.velocity.x) * Random.Range(0, 2.5f), Random.Range(5, 7.5f), 0);
      entity._rigidBody.velocity = _rigidBody.velocity;
      entity._rigidBody.AddForce(dropForce, ForceMode2D.Impulse);
    }
  }
}
