/*
 * Each frame, jitters the object's local x and y within _shakeIntensity of where it was at Awake.
 */
using UnityEngine;

public class Shaker : MonoBehaviour {
  public float _shakeIntensity = 2;

  protected Vector3 _origin;

  protected void Awake() {
    _origin = transform.localPosition;
  }

  protected void Update() {
    // At zero or below, the object stays at its last jittered position.
    if (_shakeIntensity <= 0) {
      return;
    }

    Vector2 shakeOffset = Random.insideUnitCircle * _shakeIntensity;
    Vector3 pos = _origin;
    pos.x += shakeOffset.x;
    pos.y += shakeOffset.y;
    transform.localPosition = pos;
  }
}
