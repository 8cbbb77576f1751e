using UnityEngine;

/* @desc Component for marking bounds tilemap collider for the camera clamping bounds
 */
public class CameraBounds : MonoBehaviour
{
    public CompositeCollider2D _bounds;

    // @desc Register and setup bounds if not already
    protected void Start()
    {
        // The field can be assigned in the inspector. Otherwise the collider is looked up on this
        // object.
        if (_bounds == null)
        {
            _bounds = GetComponent<CompositeCollider2D>();
        }
    }
}
