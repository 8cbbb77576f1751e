using System;
using UnityEngine;

/* @desc Basic event callback mechanism for unparameterized events
 */
public class EventCallback
{
    /// <summary>
    /// Callbacks are multicast delegates. Registering the same method twice makes it run twice, and
    /// each Unregister removes one copy.
    /// </summary>
    protected Action _callbacks;

    // @desc Register a new callback
    public void Register(Action callback)
    {
        _callbacks += callback;
    }

    // @desc Unregister a callback
    public void Unregister(Action callback)
    {
        _callbacks -= callback;
    }

    // @desc Dispatch event to registered callbacks
    public void Dispatch()
    {
        // With no listeners the delegate is null and Dispatch does nothing. An exception in one
        // listener stops the remaining ones.
        _callbacks?.Invoke();
    }
}

/* @desc Basic event callback mechanism for single-paramterized events
*/
public class EventCallback<T>
{
    protected Action<T> _callbacks;

    // @desc Register a new callback
    public void Register(Action<T> callback)
    {
        _callbacks += callback;
    }

    // @desc Unregister a callback
    public void Unregister(Action<T> callback)
    {
        _callbacks -= callback;
    }

    // @desc Dispatch event to registered callbacks
    public void Dispatch(T arg)
    {
        // Listeners run in registration order with the same argument.
        _callbacks?.Invoke(arg);
    }
}

/* @desc Basic event callback mechanism for dual-paramterized events
 */
public class EventCallback<T0, T1>
{
    protected Action<T0, T1> _callbacks;

    // @desc Register a new callback
    public void Register(Action<T0, T1> callback)
    {
        _callbacks += callback;
    }

    // @desc Unregister a callback
    public void Unregister(Action<T0, T1> callback)
    {
        _callbacks -= callback;
    }

    // @desc Dispatch event to registered callbacks
    public void Dispatch(T0 arg0, T1 arg1)
    {
        // The order of invocation follows the order of registration. Unregistering a method that
        // was never added has no effect.
        _callbacks?.Invoke(arg0, arg1);
    }
}

/* @desc Basic event callback mechanism for triple-paramterized events
 */
public class EventCallback<T0, T1, T2>
{
    protected Action<T0, T1, T2> _callbacks;

    // @desc Register a new callback
    public void Register(Action<T0, T1, T2> callback)
    {
        _callbacks += callback;
    }

    // @desc Unregister a callback
    public void Unregister(Action<T0, T1, T2> callback)
    {
        _callbacks -= callback;
    }

    // @desc Dispatch event to registered callbacks
    public void Dispatch(T0 arg0, T1 arg1, T2 arg2)
    {
        // This dispatches synchronously on the caller's thread, and each listener finishes before
        // Dispatch returns.
        _callbacks?.Invoke(arg0, arg1, arg2);
    }
}

/* @desc Basic event callback mechanism for quad-paramterized events
 */
public class EventCallback<T0, T1, T2, T3>
{
    protected Action<T0, T1, T2, T3> _callbacks;

    // @desc Register a new callback
    public void Register(Action<T0, T1, T2, T3> callback)
    {
        _callbacks += callback;
    }

    // @desc Unregister a callback
    public void Unregister(Action<T0, T1, T2, T3> callback)
    {
        _callbacks -= callback;
    }

    // @desc Dispatch event to registered callbacks
    public void Dispatch(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
    {
        // Dispatch does nothing when nobody is registered.
        _callbacks?.Invoke(arg0, arg1, arg2, arg3);
    }
}

/* @desc Global static manager for events dispatch system
 */
public static class EventManager
{
    // Scene
    public static readonly EventCallback onSceneChanged = new EventCallback();
    public static readonly EventCallback onGameStarted = new EventCallback();

    // Entity
    public static readonly EventCallback<int> onPlayerHpChanged = new EventCallback<int>();
    public static readonly EventCallback<float> onPlayerMpChanged = new EventCallback<float>();
    public static readonly EventCallback<int> onPlayerPotionsCountChanged = new EventCallback<int>();
    public static readonly EventCallback<int> onPlayerMaxHpChanged = new EventCallback<int>();
    public static readonly EventCallback<float> onPlayerMaxMpChanged = new EventCallback<float>();
    public static readonly EventCallback<int> onPlayerMaxPotionsChanged = new EventCallback<int>();
    public static readonly EventCallback<int> onPlayerBaseAtkChanged = new EventCallback<int>();
    public static readonly EventCallback<int> onPlayerMoneyChanged = new EventCallback<int>();
    public static readonly EventCallback<PlayerActor> onPlayerToggle = new EventCallback<PlayerActor>();
    public static readonly EventCallback<AbilityId> onPlayerAbilityUnlock = new EventCallback<AbilityId>();
    /// <summary>
    /// The int is an entry point id, and only the AreaEntryPoint with the matching _id moves the
    /// player.
    /// </summary>
    public static readonly EventCallback<int> RespawnPlayer = new EventCallback<int>();
    public static readonly EventCallback onPlayerDeath = new EventCallback();
}
