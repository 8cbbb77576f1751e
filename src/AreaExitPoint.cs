using UnityAtoms;
using UnityEngine;

/* @desc Exit trigger point for players to use to switch scenes when going through it
 */
public class AreaExitPoint : MonoBehaviour
{
    public SceneField _scene;       // Scene to transition to if going through this exit
    public int _entryPointId;      // Player entry point in that scene to spawn the player at

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignoring triggers while loading stops repeated transitions, because _isLoading is
        // cleared only after the scene loads.
        if (Main.Instance._isLoading)
        {
            return;
        }

        Main.Instance.TransitionToScene(_scene, _entryPointId);
    }
}
