using System.Collections.Generic;
using UnityEngine;

/* @desc Static utility class used for getting entity instances from cached pools
 */
public class EntityPool : MonoBehaviour
{
    /// <summary>
    /// The pools are keyed by prefab asset and are static, so they outlive scene loads. Destroyed
    /// instances are dropped from their lists at the next Spawn.
    /// </summary>
    protected static Dictionary<GameObject, List<BaseEntity>> _entityMapping = new Dictionary<GameObject, List<BaseEntity>>();

    // @desc Spawn an entity into a specific pos/rot/parent from prefab
    public static BaseEntity Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
    {
        BaseEntity entity = Spawn(prefab);
        entity.transform.SetPositionAndRotation(pos, rot);
        entity.transform.parent = parent;
        return entity;
    }

    // @desc Spawn entity as needed and recycle based on prefab settings
    public static BaseEntity Spawn(GameObject prefab)
    {
        // Check if first instance and insert into cache as needed
        List<BaseEntity> instances = null;
        BaseEntity entity = null;
        // A missing key or a null list gets a fresh list. Add would throw only if a key existed
        // with a null value, and in that case TryGetValue returns true.
        if (!_entityMapping.TryGetValue(prefab, out instances) || instances == null)
        {
            instances = new List<BaseEntity>();
            _entityMapping.Add(prefab, instances);
        }
        else
        {
            instances.RemoveAll(instance => instance == null);
            // Search for next nonalive instances
            for (int i = 0; i < instances.Count; i++)
            {
                // The first dead instance is reused. The search is linear in the pool size.
                if (!instances[i]._isAlive)
                {
                    entity = instances[i];
                    break;
                }
            }
        }

        // Spawn new instance and save to list
        if (entity == null)
        {
            // The prefab must have a BaseEntity on its root, otherwise entity is null and the next
            // line throws.
            entity = Instantiate(prefab).GetComponent<BaseEntity>();
            entity._prefab = prefab;    // Save prefab so can return itself to the pool on destruction
            instances.Add(entity);
        }

        // Trigger a revive event for entity to start
        entity.TriggerRevive();
        return entity;
    }
}
