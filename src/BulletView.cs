/*
 * Moves a pooled bullet and returns it to the pool. SetBullet aims it and sets its velocity, and
 * the pool's Spawned hook schedules its return after two seconds. A trigger with a Player-, Enemy-
 * or Environment-tagged collider returns it early. Only a Player hit passes Damage and the
 * bullet's transform to that collider's PlayerHealth.TakeHealth.
 */
using Player;
using UnityEngine;

public class BulletView : MonoBehaviour, IPoolableComponent
{
    [SerializeField]
    private float _speed;
    [SerializeField]
    private Rigidbody _rigidbody;
    
    public Vector3 Target { get; set; }
    public int Damage { get; set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerHealth>().TakeHealth(Damage, transform);
            ObjectOff();
        }
        if (other.CompareTag("Enemy"))
        {
            ObjectOff();
        }
        if (other.CompareTag("Environment"))
        {
            ObjectOff();
        }
    }

    public void SetBullet(Vector3 target, int damage)
    {
        Target = target;
        Damage = damage;
        // Velocity points from the current position toward Target at _speed, so the bullet must
        // already be placed when SetBullet runs. A Target equal to the position gives a zero
        // velocity.
        _rigidbody.velocity = (Target - transform.position).normalized * _speed;
        transform.LookAt(Target);
    }

    private void ObjectOff()
    {
        PrefabPoolingSystem.Despawn(gameObject);
    }

    public void Spawned()
    {
        Invoke(nameof(ObjectOff), 2);
    }

    public void Despawned()
    {
        // Cancels the pending timed return, so an earlier hit's timer cannot despawn the bullet
        // after it has been reused.
        CancelInvoke(nameof(ObjectOff));
        _rigidbody.velocity = Vector3.zero;
    }
}
