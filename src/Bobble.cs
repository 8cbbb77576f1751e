/*
 * Bounces the object's local position upward along a rectified sine, between 0 and _bobbleHeight,
 * with a random phase so separate objects move out of step.
 */
using UnityEngine;

public class Bobble : MonoBehaviour {
  public float _bobbleHeight = 0.1f;
  public float _bobbleSpeed = 10;
  public bool _randomizeOffset = true;
  public float _bobbleOffset;

  protected void Awake() {
    if (_randomizeOffset) {
      _bobbleOffset = Random.value * Mathf.PI * 2;
    }
  }

  protected void Update() {
    // Also sets local x and z to zero.
    transform.localPosition = Mathf.Abs(Mathf.Sin(_bobbleOffset + Time.time * _bobbleSpeed)) * _bobbleHeight * Vector3.up;
  }
}
