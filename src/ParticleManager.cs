using UnityEngine;

/* @desc Singleton component for handling emitting particles as needed on various events/signals
 */
public class ParticleManager : MonoBehaviour
{
    [Header("Particles")]
    public ParticleSystem _playerHitParticles;  // Counter/sweet particles for players
    public ParticleSystem _enemyHitParticles;   // Sparks/punch particles for enemies
    public ParticleSystem _deathParticles;      // Dust particles for units
    public ParticleSystem _healParticles;       // Heal particles for triggering healing

    public static ParticleManager Instance { get; protected set; }

    protected void Awake()
    {
        // A duplicate instance destroys itself. This manager is not kept across loads here.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    // @desc Emit hit particles at a given position
    public void EmitHitParticles(bool isPlayer, Vector3 pos, int count = 10)
    {
        // Player-owned hits use one system and everything else uses the other.
        EmitParticles(isPlayer ? _playerHitParticles : _enemyHitParticles, pos, count);
    }

    // @desc Emit death particles at a given position
    public void EmitDeathParticles(Vector3 pos, int count = 10)
    {
        EmitParticles(_deathParticles, pos, count);
    }

    // @desc Emit heal particles at a given position
    public void EmitHealParticles(Vector3 pos, int count = 10)
    {
        EmitParticles(_healParticles, pos, count);
    }

    // @desc Emit particles at a given position with default count of 30
    public void EmitParticles(ParticleSystem particles, Vector3 pos, int count = 30)
    {
        // A single shared system is moved to each hit. Particles that were already emitted stay
        // where they are in world space only when the system simulates in world space.
        particles.transform.position = pos;
        particles.Emit(count);
    }
}
