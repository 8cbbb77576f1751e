using UnityEngine;

/* @desc Component for instantiating and throwing around text doobers to display in the world
   @desc Singleton for easy access in whole game without adding as dependency
 */
public class TextDooberManager : MonoBehaviour
{
    public GameObject _dooberPrefab;
    public Vector3 _throwForce = new Vector3(0, 10f, 0);

    public static TextDooberManager Instance { get; protected set; }

    protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    // @desc Throw a new doober with the needed properties
    public void ThrowDoober(string txt, Vector3 pos, Color c, float randomFactor = 0.5f, float stayTime = 0.5f)
    {
        TextDoober doober = EntityPool.Spawn(_dooberPrefab, pos, Quaternion.identity, transform) as TextDoober;
        doober.Display(txt, c, stayTime);

        // Add into random inside direction circle
        Vector3 randomAdd = Random.insideUnitCircle * randomFactor;
        // Folding y to be non-negative keeps the random offset from pushing text downward.
        randomAdd.y = Mathf.Abs(randomAdd.y);
        // A pooled doober can carry velocity from its last use, because the impulse is added to
        // whatever it already has.
        doober._rigidBody.AddForce(_throwForce + randomAdd, ForceMode2D.Impulse);
    }
}
