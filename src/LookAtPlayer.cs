/*
 * Each frame, turns the object gradually toward the player on the horizontal plane.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {
  public float _lookAtLerpRate = 2;

  protected void Update() {
    if (PlayerController.Instance == null) {
      return;
    }

    Vector3 dir = PlayerController.Instance._playerActor.transform.position - transform.position;
    // Flattening the direction means the object only turns around the vertical axis.
    dir.y = 0;
    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * _lookAtLerpRate);
  }
}
