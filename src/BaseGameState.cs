using UnityEngine;

/* @desc Intended as UI substates so they can refer to main manager, separating and encapsulating state-specific UI features
 */
public class BaseGameState : MonoBehaviour
{
    // @desc Update callback for game-state
    public virtual void UpdateState()
    {

    }

    // @desc Invoked when game-state is ended so logic can clean up
    public virtual void TransitionOut()
    {

    }

    // @desc Invoked when game-state is set to this so logic can set itself up
    public virtual void TransitionIn()
    {

    }
}
