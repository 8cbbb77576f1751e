/*
 * Enemy actors register in a shared static list from Awake until OnDestroy. When flagged for touch
 * damage, they hurt and push the player on every collision enter and stay callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseEnemyActor : BaseActor {
  public static List<BaseEnemyActor> _enemyActors = new List<BaseEnemyActor>();

  public bool _hasTouchDamage;

  protected override void Awake() {
    base.Awake();

    _enemyActors.Add(this);
  }

  protected override void OnDestroy() {
    base.OnDestroy();
    _enemyActors.Remove(this);
  }

  protected virtual void OnCollisionEnter2D(Collision2D collision) {
    HandleTouchDamage(collision);
  }
  
  protected virtual void OnCollisionStay2D(Collision2D collision) {
    HandleTouchDamage(collision);
  }

  protected void HandleTouchDamage(Collision2D collision) {
    if (_hasTouchDamage == false || _isInvul) {
      return;
    }

    PlayerActor player = collision.collider.GetComponentInParent<PlayerActor>();
    // The player's CanTakeDamage check uses its invulnerability timer, so continued contact deals
    // damage once per invulnerability window.
    if (player == null || player.CanTakeDamage() == false) {
      return;
    }

    player.TakeDamage(_baseAtk, this);
    Debug.DrawRay(transform.position, player.transform.position - transform.position, Color.red, 5);
    // Pushes along the vector from the enemy to the player, which takes effect after TakeDamage
    // has zeroed the player's velocity.
    GameplayUtils.Push(player, player.transform.position - transform.position, 5, 5);
  }
}
