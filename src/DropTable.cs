/*
 * Rolls each entry independently against its probability, so a call can return any number of
 * drops, none included.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DropTable", menuName = "Data/DropTable", order = 1)]
public class DropTable : ScriptableObject {
  [System.Serializable]
  public class DropData {
    public GameObject _prefab;
    public float _probability = 1;
  }

  public DropData[] _drops;

  public List<GameObject> GetDrops() {
    List<GameObject> drops = new List<GameObject>();

    for (int i = 0; i < _drops.Length; i++) {
      DropData data = _drops[i];
      // A probability of 1 or more always drops; a lower value drops about that fraction of the
      // time.
      if (Random.value <= data._probability) {
        drops.Add(data._prefab);
      }
    }

    return drops;
  }
}
