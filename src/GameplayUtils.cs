using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameplayUtils
{
	public static void OpenWebsite()
	{
		AudioManager.Instance.PlayUIClick();
		Application.OpenURL("https://game-studio.example/");
	}

	public static void RestartGame(bool clearLaps = false)
	{
		// Stops every tween first so none call back into objects the reload destroys.
		LeanTween.cancelAll();
        if (clearLaps)
        {
            // Lap data is static and survives the reload unless cleared here.
            Main._lapCount = 0;
            Main._totalLapTime = 0f;
        }

		Object.Destroy (Main.Instance.gameObject);

		SceneManager.LoadScene(0); // always reload boot scene
	}

    // return a random item from the given array
    public static T GetRandom<T>(this T[] array) where T : class
    {
        if(array == null || array.Length == 0) { return null; }

        return array[Random.Range(0, array.Length)];
    }

    // return a random item from the given list
    public static T GetRandom<T>(System.Collections.Generic.List<T> list) where T : class
    {
        if (list == null || list.Count <= 0) { return null; }

        return list[Random.Range(0, list.Count)];
    }

    // pushes the target in a directional and linear manner
    public static void Push(BaseActor target, Vector3 dir, float force, float upForce, bool flatten = false, bool cancelVel = true)
    {
        if(target == null) { return; }

        // cancel current movement
        if (cancelVel)
        {
            target._rigidBody.velocity = Vector3.zero;
        }

        // all forces are combined
        Vector3 combinedForce = Vector3.zero;

        // if there's any directional kockback, get it
        if (force != 0f)
        {
            // only apply to hoz X plane
            if (flatten)
            {
                dir.y = 0f;
            }
            dir.Normalize();
            combinedForce += dir * force;
        }
        if(upForce != 0)
        {
            combinedForce += Vector3.up * upForce;
        }

        // apply it
        target._rigidBody.AddForce(combinedForce, ForceMode2D.Impulse);
    }
}
