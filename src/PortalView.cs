/*
 * Lets a portal return itself to the pool when DesablePortal is called.
 */
using UnityEngine;

public class PortalView : MonoBehaviour
{
    public void DesablePortal()
    {
        PrefabPoolingSystem.Despawn(gameObject);
    }
}
