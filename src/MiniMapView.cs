/*
 * Makes the minimap camera follow the Player-tagged object on x and z while keeping its own
 * height. Its rotation is set once at Start from the PlayerPrefab object's yaw.
 */
using System.Linq;
using Player;
using UnityEngine;

public class MiniMapView : MonoBehaviour
{
    private Camera _camera;
    private Transform _target;
    private GameObject _playerPrefab;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        _camera.enabled = true;

        _target = GameObject.FindGameObjectWithTag("Player").transform;
        var playerTags = FindObjectsOfType<PlayerObjectTag>();
        
        _playerPrefab = playerTags.FirstOrDefault(x => x.PlayerTag == PlayerTag.PlayerPrefab).gameObject;

        // Looks straight down with a yaw of 180 plus the prefab's yaw. Because eulerAngles.y lies
        // in 0 to 360, a prefab yaw of 30 gives 210.
        transform.rotation = Quaternion.Euler(90f, 180 + Mathf.Abs(_playerPrefab.transform.eulerAngles.y), 0f);
        
    }

    private void Update()
    {
        transform.position = new Vector3(_target.position.x, transform.position.y, _target.position.z);
    }
}
