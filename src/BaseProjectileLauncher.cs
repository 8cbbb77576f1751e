using UnityEngine;

/* @desc Base weapon for instantiating and launching projectiles forward in a line
 */
public class BaseProjectileLauncher : BaseWeapon
{
    public GameObject _projectilePrefab;    // Projectile prefab to instantiate
    public float _fireForce = 10f;          // Launch force given to projectiles

    // Create a projectile and launch it forward or towards any signaled targets
    public override void Use()
    {
        // Don't show animation tells
        if (_signalParticles != null)
        {
            _signalParticles.gameObject.SetActive(false);
        }

        // Launch projectile forward or towards locked on target
        Vector3 direction = transform.forward;
        // The target is only used when it has a rigid body, but the aim point is its collider's
        // bounds center, so a null collider would throw here.
        if (_attackTarget != null && _attackTarget._rigidBody != null)
        {
            Vector3 targetPos = _attackTarget._collider.bounds.center;
            direction = Vector3.Normalize(targetPos - transform.position);
        }
        // The force is direction times _fireForce, so _fireForce 10 gives an impulse of length 10.
        // Passing true puts the projectile on this weapon's layer.
        LaunchProjectile(_projectilePrefab, direction * _fireForce, transform.position, true);

        // Additional push force added backwards
        GameplayUtils.Push(_owner, -direction, _attackImpulseForce, _attackUpImpulseForce, true, true);
    }
}
