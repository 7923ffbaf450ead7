/*
 * A pooled pickup in the level. Init sets its gold range and lifetime, spins it, and moves it down
 * to y 1.5 if it starts higher. It despawns when the lifetime runs out or the player touches it.
 * On touch, ItemType picks the effect: an aid kit or power charge through their controllers, or a
 * random gold reward with a sound. Despawned cancels the timer and tweens so the item can be
 * reused.
 */
using DefaultNamespace;
using UnityEngine;

public class ItemView : MonoBehaviour, IPoolableComponent
{
    [SerializeField] 
    private ItemType _itemType;
    
    // private variables
    private int _goldMin;
    private int _goldMax;
    private float _goldDelay;
    
    public void Init(int goldMin, int goldMax, float goldDelay)
    {
        _goldMin = goldMin;
        _goldMax = goldMax;
        _goldDelay = goldDelay;

        // _goldDelay is how many seconds the item stays before Deactivate returns it to the pool.
        Invoke(nameof(Deactivate), _goldDelay);
        
        LeanTween.rotateY(gameObject, 180, 2).setLoopClamp();
        
        // Items spawned above 1.6 move down to 1.5 over one second; lower ones stay where they
        // are.
        if(transform.position.y > 1.6f)
        {
            LeanTween.moveY(gameObject, 1.5f, 1);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (_itemType == ItemType.AidKit)
            {
                PlayerHealthController.Instance.AidKitAmount++; 
            }

            if (_itemType == ItemType.Power)
            {
                PlayerPowerController.Instance.PowerAmount++;
            }

            if (_itemType == ItemType.Gold)
            {
                // The integer Random.Range excludes the max, so 5 and 10 give 5 to 9. Equal bounds
                // give that value.
                var goldAmount = Random.Range(_goldMin, _goldMax);
                GameManager.Instance.GiveReward(goldAmount);
                SoundManager.Instance.PlaySound("Buy");
            }
            
            PrefabPoolingSystem.Despawn(gameObject);
        }
    }

    private void Deactivate()
    {
        PrefabPoolingSystem.Despawn(gameObject);
    }

    public void Spawned()
    {
        
    }

    public void Despawned()
    {
        CancelInvoke(nameof(Deactivate));
        LeanTween.cancel(gameObject);
        _goldMin = 0;
        _goldMax = 0;
        _goldDelay = 0;
    }
}
