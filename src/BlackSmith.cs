/*
 * Keeps a single BlackSmith instance; a later copy destroys itself before the base Awake runs.
 */
using UnityEngine;

public class BlackSmith : BaseNpcActor {
  public static BlackSmith Instance { get; protected set; }

  protected override void Awake() {
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    base.Awake();
  }
}
