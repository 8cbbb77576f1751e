using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHelper : MonoBehaviour
{
    public static SceneHelper _activeSceneHelper;

    public Transform _minBounds;
    public Transform _maxBounds;

    /// <summary>
    /// Any scene other than build index 0 stores its own index and reloads the boot scene, so boot
    /// setup runs before the scene is used.
    /// </summary>
    protected void Awake()
    {
        // cache self
        _activeSceneHelper = this;

        // get the current scene
        Scene scene = SceneManager.GetActiveScene();
        
        // if this isnt the 'boot' scene
        if(scene.buildIndex != 0)
        {
            // load boot scene instead
            Main.s_sceneToLoad = scene.buildIndex;
            SceneManager.LoadScene(0);
            return;
        }

        // Only reached in the boot scene; this scene's bounds become the camera limits.
        Main.Instance._camController._minBounds = _minBounds;
        Main.Instance._camController._maxBounds = _maxBounds;
    }
}
