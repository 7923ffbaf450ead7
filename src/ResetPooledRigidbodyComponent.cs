/*
 * Clears a pooled object's 3D and 2D velocities when it returns to the pool, so it does not keep
 * moving when spawned again.
 */
using UnityEngine;

public class ResetPooledRigidbodyComponent : MonoBehaviour, IPoolableComponent
{
    private Rigidbody _body;
    private Rigidbody2D _body2D;
    
    public void Spawned()
    {
    }

    public void Despawned()
    {
        // Bodies are looked up on the first despawn and then cached.
        if (_body == null)
        {
            _body = GetComponent<Rigidbody>();
        }

        if (_body != null)
        {
            _body.velocity = Vector3.zero;
            _body.angularVelocity = Vector3.zero;
        }

        if (_body2D == null)
        {
            _body2D = GetComponent<Rigidbody2D>();

            // Objects without a 2D body stop here, after the 3D reset.
            if (_body2D == null)
                return;
        }

        _body2D.velocity = Vector3.zero;
        _body2D.angularVelocity = 0f;
    }
}
