/*
 * Returns a pooled object to the pool _destroyTime seconds after each Spawned call.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour, IPoolableComponent
{
    [SerializeField]
    private float _destroyTime;

    public void Spawned()
    {
        Invoke(nameof(ObjectOff), _destroyTime);
    }

    private void ObjectOff()
    {
        PrefabPoolingSystem.Despawn(gameObject);
    }

    public void Despawned()
    {
        
    }
}
