using UnityEngine;

/* @desc Base class for what an actor uses (weapons, abilities). A queued use runs on the next update once the
 *      cooldown has passed, and only if the owner has the MP it costs, which it then spends.
 */
public class BaseUsable : BaseEntity
{
    public BaseActor _owner;                        // Actor using this
    public float _cooldown = 0.25f;                 // Seconds between two uses
    public float _mpCost;                           // MP spent by each use

    protected bool _usageQueued;
    protected float _cooldownTimer;

    // @desc Set the actor using this
    public virtual void SetOwner(BaseActor owner)
    {
        _owner = owner;
    }

    // @desc Ask for one use; a use asked for during the cooldown waits for it to end
    public virtual void QueueUsage()
    {
        _usageQueued = true;
    }

    // @desc Runs a queued use; one the owner can't pay for is dropped
    protected override void ControlledUpdate()
    {
        base.ControlledUpdate();

        if (_cooldownTimer > 0)
        {
            _cooldownTimer -= Time.deltaTime;
            return;
        }
        if (!_usageQueued)
        {
            return;
        }

        _usageQueued = false;
        if (!_owner.HasEnoughMP(_mpCost))
        {
            return;
        }
        if (_mpCost > 0)
        {
            _owner.ConsumeMp(_mpCost);
        }
        _cooldownTimer = _cooldown;
        Use();
    }

    // @desc Perform the use
    public virtual void Use()
    {
    }
}
