/// <summary>
/// A component that PrefabPoolingSystem tells when its object is handed out and when it is parked.
/// </summary>
public interface IPoolableComponent
{
    void Spawned();
    void Despawned();
}
