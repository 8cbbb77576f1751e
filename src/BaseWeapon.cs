using System.Collections.Generic;
using UnityEngine;

/* @desc Base class for weapon behaviour and damage handling.
 *      Supports melee attacks with multiple hits prevention, and generating projectiles
 *      Also supports deflect checks to affect projectiles and lock-on targeting for very basic homing capabilities
 */
public class BaseWeapon : BaseUsable
{
    public int _attackPower = 1;                    // Base attack power
    public float _attackImpulseForce = 5f;          // Additional push force given to owner (relative right direction of weapon)
    public float _attackUpImpulseForce = 5f;        // Additional push up force given to owner

    public float _ownerHitKnockback = 5f;           // Push force given to owner when hitting a victim
    public float _hitKnockback = 15f;               // Push-back force given to victim
    public float _hitUpKnockback = 5f;              // Push up force given to victim

    public float _deflectForce = 10f;               // Push force given to projectiles when deflecting

    public BaseEntity _attackTarget;                // Current locked on target weapon can interact and damage

    public bool _canDeflectProjectiles;             // If true allows this weapon to deflect projectiles
    public bool _allowMultiHit;                     // If false then can only hit the same target once (still hit new units)

    public AudioClip[] _hitSfx;                     // Sfx to play on successful hits

    public ParticleSystem _signalParticles;         // Particles to emit when charging an attack (signaled)

    /// <summary>
    /// This set is only filled when _allowMultiHit is false, and it is cleared on each Use.
    /// </summary>
    protected HashSet<BaseActor> _hitsThisAttack = new HashSet<BaseActor>();    // Current victims hit this attack for preventing multiple hits

    // @desc Turns on signal particles
    public virtual void Signal()
    {
        if (_signalParticles != null)
        {
            _signalParticles.gameObject.SetActive(true);
        }
    }

    // @desc Turns off signal particles
    public virtual void StopSignal()
    {
        if (_signalParticles != null)
        {
            _signalParticles.gameObject.SetActive(false);
        }
    }

    // @desc When using, turns off signal particles, performs attack push with owner, and clears list of current hits to allow new valid hits if attacking again
    public override void Use()
    {
        base.Use();

        StopSignal();

        GameplayUtils.Push(_owner, _model.transform.right, _attackImpulseForce, _attackUpImpulseForce, true);

        // Clearing here lets each new swing hit victims that were struck by the previous swing.
        _hitsThisAttack.Clear();
    }

    // @desc Trigger hits according to owner settings
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Both lookups search parents, so a collider on a child of an actor or weapon still
        // resolves to its owner.
        BaseWeapon hitWeapon = collision.GetComponentInParent<BaseWeapon>();
        BaseActor hitActor = collision.GetComponentInParent<BaseActor>();

        if (CanDamage(hitWeapon, hitActor))
        {
            DealDamage(hitActor, collision);
        }

        // Check if a projectile was hit and deflect
        if (_canDeflectProjectiles)
        {
            BaseProjectile projectile = collision.GetComponentInParent<BaseProjectile>();
            if (projectile != null)
            {
                // Deflection runs even when no damage was dealt, so a single contact can both hit
                // an actor and deflect a projectile.
                projectile.Deflect(_owner, _deflectForce, gameObject.layer);
            }
        }
    }

    // @desc Prevents hitting other weapons and enemies hitting each other
    public bool CanDamage(BaseWeapon hitWeapon, BaseActor hitActor)
    {
        if (_owner._isAlive && hitActor != null && hitActor.CanTakeDamage())
        {
            // This passes only when the collider has no weapon, or the weapon sits on the actor's
            // own object. Weapon-on-weapon contact therefore never damages. Enemies never damage
            // enemies.
            if ((hitWeapon == null || hitActor.gameObject == hitWeapon.gameObject) &&
                    !(_owner is BaseEnemyActor && hitActor is BaseEnemyActor))
            {
                return true;
            }
        }

        return false;
    }

    // @desc Damages hit target and moves them if needed based on owner's settings and current weapon
    public virtual void DealDamage(BaseActor target, Collider2D collider)
    {
        // A target already in _hitsThisAttack is skipped, which gives one hit per swing unless
        // multi-hit is on.
        if (target == null || target == _owner || _hitsThisAttack.Contains(target) || target._isInvul)
        {
            return;
        }

        // Emit hit effect
        if (target != null)
        {
            if (!_allowMultiHit)
            {
                _hitsThisAttack.Add(target);
            }

            // Player-owned hits use the player particle set and all other hits use the enemy set.
            // ParticleManager and PlayerController instances must exist.
            ParticleManager.Instance.EmitHitParticles(_owner == PlayerController.Instance._playerActor, collider.ClosestPoint(transform.position));
        }

        // Move target actor
        Vector3 hitDir = target.transform.position - transform.position;

        // Push owner back slightly
        GameplayUtils.Push(_owner, -hitDir, _ownerHitKnockback, 0, true);

        // Compute damage and knockback
        int atkAmt = _attackPower;
        if (_owner != null)
        {
            // Damage is weapon power plus the owner's base attack, for example 1 + 2 = 3.
            atkAmt += _owner._baseAtk;
        }
        float kb = _hitKnockback;
        // The lethal check runs before TakeDamage so the killing blow gets knockback 15 * 1.5 =
        // 22.5 with the defaults.
        if (target.WillDie(atkAmt))
        {
            // Significantly knockback targets killed
            kb *= 1.5f;
        }

        target.TakeDamage(atkAmt, _owner);
        GameplayUtils.Push(target, hitDir, kb, _hitUpKnockback, true, true);
    }

    /// <summary>
    /// Spawning goes through the pool, so the prefab must carry a BaseProjectile. A non-matching
    /// prefab makes the cast null and SetOwner throws.
    /// </summary>
    public virtual BaseProjectile LaunchProjectile(GameObject prefab, Vector3 force, Vector3 pos, bool changeLayer = false)
    {
        // Get projectile and set owner
        BaseProjectile entity = EntityPool.Spawn(prefab, pos, transform.rotation, null) as BaseProjectile;
        entity.SetOwner(_owner);
        entity.Use();

        // Launch projectile forward with owner layer
        entity.LaunchTowards(force, changeLayer ? gameObject.layer : entity._collider.gameObject.layer);

        return entity;
    }
}
