/*
 * Each frame, rotates the object by _spinSpeed degrees per second on each axis.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
  public Vector3 _spinSpeed;

  protected void Update() {
    transform.Rotate(_spinSpeed * Time.deltaTime);
  }
}
