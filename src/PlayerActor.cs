using UnityEngine;

/* @desc The player's actor: tells the HUD of each change to its HP, MP and attack, and turns its sword with it.
 */
public class PlayerActor : BaseActor {
  public override void TakeDamage(int amount = 1, BaseEntity source = null, bool playDeathSound = true) {
    base.TakeDamage(amount, source, playDeathSound);
    EventManager.onPlayerHpChanged.Dispatch(_hp);
  }

  public override void Heal(int amount) {
    base.Heal(amount);
    EventManager.onPlayerHpChanged.Dispatch(_hp);
  }

  protected override void Revive() {
    base.Revive();
    EventManager.onPlayerHpChanged.Dispatch(_hp);
  }

  protected override void Kill() {
    base.Kill();
    EventManager.onPlayerDeath.Dispatch();
  }

  public override void AddMp(float amount) {
    base.AddMp(amount);
    EventManager.onPlayerMpChanged.Dispatch(_mp);
  }

  public override void ConsumeMp(float amount) {
    base.ConsumeMp(amount);
    EventManager.onPlayerMpChanged.Dispatch(_mp);
  }

  public override void AddMaxHp(int amount) {
    base.AddMaxHp(amount);
    EventManager.onPlayerMaxHpChanged.Dispatch(_maxHP);
  }

  public override void AddMaxMp(float amount) {
    base.AddMaxMp(amount);
    EventManager.onPlayerMaxMpChanged.Dispatch(_maxMp);
  }

  public override void AddBaseAtk(int amount) {
    base.AddBaseAtk(amount);
    EventManager.onPlayerBaseAtkChanged.Dispatch(_baseAtk);
  }

  // The sword turns with the player at once, so an attack in the same frame pushes the way the player faces.
  public override void Face(float dir) {
    base.Face(dir);
    if (_weapon != null) {
      _weapon._model.transform.localRotation = Quaternion.Euler(0, dir < 0 ? 180 : 0, 0);
    }
  }
}
