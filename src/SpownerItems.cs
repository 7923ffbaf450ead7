/*
 * At Start, spawns the first item prefab from the pool at every point in _points, with no
 * rotation.
 */
using UnityEngine;

public class SpownerItems : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _itemPrefabs;

    [SerializeField] 
    private Transform[] _points;

    private void Start()
    {
        for (int i = 0; i < _points.Length; i++)
        {
            PrefabPoolingSystem.Spawn(_itemPrefabs[0], _points[i].position, Quaternion.identity);
        }
    }
}
