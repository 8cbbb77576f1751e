using UnityEngine;
using UnityEngine.SceneManagement;

/* @desc Entry point for a scene to allow spawning player in a position which youre entering from
 */
public class AreaEntryPoint : MonoBehaviour
{
    public int _id; // Entrance id, can be vec2 teleport location as well

    protected void Awake()
    {
        EventManager.RespawnPlayer.Register(RespawnPlayer);
    }

    protected void OnDestroy()
    {
        EventManager.RespawnPlayer.Unregister(RespawnPlayer);
    }

    // @desc Start scene and spawn player at current entry point
    protected void Start()
    {
        // Only respawn when loaded additively on top of the main scene
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            return;
        }

        RespawnPlayer(Main.Instance._entryPointId);
    }

    // @desc Respawn player at entry point spot with given id
    public void RespawnPlayer(int targetId)
    {
        if (_id != targetId)
        {
            return;
        }

        CameraController cam = Main.Instance._camController;
        // The camera is disabled during the teleport so it snaps to the player instead of
        // following across the map.
        cam.enabled = false;
        Vector3 spawnPoint = transform.position;
        PlayerController.Instance._playerActor.transform.position = spawnPoint;
        cam.SnapToTarget();
        cam.enabled = true;
    }
}
