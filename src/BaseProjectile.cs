using UnityEngine;

/* @desc Weapon that flies on its own once launched. It dies when it hits an actor or when its lifetime runs out.
 */
public class BaseProjectile : BaseWeapon
{
    public float _lifetime = 3f;                    // Seconds a launched projectile lives

    protected float _lifeTimer;

    // @desc Send the projectile off on the given layer with the given impulse
    public virtual void LaunchTowards(Vector3 force, int layer)
    {
        gameObject.layer = layer;
        _lifeTimer = _lifetime;
        _rigidBody.velocity = Vector2.zero;
        _rigidBody.AddForce(force, ForceMode2D.Impulse);
    }

    // @desc Send the projectile back the way it came, now belonging to the deflecting weapon's owner
    public virtual void Deflect(BaseActor owner, float force, int layer)
    {
        SetOwner(owner);
        LaunchTowards(-_rigidBody.velocity.normalized * force, layer);
    }

    protected override void ControlledUpdate()
    {
        base.ControlledUpdate();

        _lifeTimer -= Time.deltaTime;
        if (_lifeTimer <= 0)
        {
            TriggerKill();
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        // Checked before the hit, which leaves the target invulnerable
        bool hitsActor = CanDamage(collision.GetComponentInParent<BaseWeapon>(), collision.GetComponentInParent<BaseActor>());
        base.OnTriggerEnter2D(collision);
        if (hitsActor)
        {
            TriggerKill();
        }
    }

    protected override void Revive()
    {
        base.Revive();
        Show(true);
    }

    protected override void Kill()
    {
        base.Kill();
        gameObject.SetActive(false);
    }
}
