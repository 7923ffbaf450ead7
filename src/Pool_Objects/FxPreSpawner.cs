/*
 * At start, asks PrefabPoolingSystem to prespawn each configured effect prefab in its configured
 * amount.
 */
using UnityEngine;

namespace Pool_Objects
{
    public class FxPreSpawner : MonoBehaviour
    {
        [SerializeField] private FxAmount[] _fxAmounts;

        private void Start()
        {
            for (var i = 0; i < _fxAmounts.Length; i++)
            {
                PrefabPoolingSystem.Prespawn(_fxAmounts[i].EffectPrefab, _fxAmounts[i].AmountEffect);
            }
        }
    }

    [System.Serializable]
    public class FxAmount
    {
        public GameObject EffectPrefab;
        public int AmountEffect;
    }
}
