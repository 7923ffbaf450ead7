/*
 * Checks the prefab pool directly: an instance is parked on Despawn, handed out again on Spawn,
 * and filled in advance by Prespawn. The Probe component counts the Awake, Spawned and Despawned
 * calls so each test can check how often an instance was woken, handed out or parked. Prefab()
 * resets the engine and the pool before each test, so no pooled instance carries over between
 * tests.
 */
using UnityEngine;
using Xunit;

public class PoolingTests
{
    /// <summary>
    /// Counts each lifecycle call made on its instance.
    /// </summary>
    private class Probe : MonoBehaviour, IPoolableComponent
    {
        public int Spawns;
        public int Despawns;
        public int Awakes;

        private void Awake() => Awakes++;
        public void Spawned() => Spawns++;
        public void Despawned() => Despawns++;
    }

    private static GameObject Prefab()
    {
        Engine.Reset();
        PrefabPoolingSystem.Reset();
        var holder = new GameObject("Prefabs");
        // The holder stays inactive, so the prefab itself never wakes, and any Awake that is
        // counted belongs to an instance.
        holder.SetActive(false);
        var prefab = new GameObject("Thing");
        prefab.transform.SetParent(holder.transform, false);
        prefab.AddComponent<Probe>();
        return prefab;
    }

    [Fact]
    public void DespawnParksTheInstanceAndSpawnHandsItOutAgain()
    {
        var prefab = Prefab();
        var first = PrefabPoolingSystem.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        var probe = first.GetComponent<Probe>();
        Assert.Equal(1, probe.Spawns);

        PrefabPoolingSystem.Despawn(first);
        // A second Despawn of a parked instance must not call Despawned again.
        PrefabPoolingSystem.Despawn(first);
        Assert.False(first.activeSelf);
        Assert.Equal(1, probe.Despawns);

        var second = PrefabPoolingSystem.Spawn(prefab, new Vector3(4, 5, 6), Quaternion.identity);
        Assert.Same(first, second);
        Assert.True(second.activeSelf);
        Assert.Equal(4, second.transform.position.x);
        Assert.Equal(2, probe.Spawns);
        // Reuse runs Spawned again but not Awake: one Awake for two spawns.
        Assert.Equal(1, probe.Awakes);
    }

    [Fact]
    public void PrespawnParksAwakeInstancesThatGetAllPrespownGOListsUntilReset()
    {
        var prefab = Prefab();
        PrefabPoolingSystem.Prespawn(prefab, 2);
        var made = PrefabPoolingSystem.GetAllPrespownGO();
        Assert.Equal(2, made.Count);
        Assert.All(made, go => Assert.False(go.activeSelf));
        // Prespawned instances have woken once and are parked without any Spawned call.
        Assert.All(made, go => Assert.Equal((1, 0, 0), (go.GetComponent<Probe>().Awakes, go.GetComponent<Probe>().Spawns,
            go.GetComponent<Probe>().Despawns)));
        Assert.Contains(PrefabPoolingSystem.Spawn(prefab, Vector3.zero, Quaternion.identity), made);

        PrefabPoolingSystem.Reset();
        Assert.Empty(PrefabPoolingSystem.GetAllPrespownGO());
        // After Reset the pool forgets its parked instances, so Spawn makes a new one.
        Assert.DoesNotContain(PrefabPoolingSystem.Spawn(prefab, Vector3.zero, Quaternion.identity), made);
    }

    [Fact]
    public void DespawnDestroysWhatNoPoolMadeAndSpawnSkipsDestroyedInstances()
    {
        var prefab = Prefab();
        var stranger = new GameObject("Stranger");
        // The pool did not make this object, so Despawn destroys it; the destroy takes effect
        // after the next frame.
        PrefabPoolingSystem.Despawn(stranger);
        var parked = PrefabPoolingSystem.Spawn(prefab, Vector3.zero, Quaternion.identity);
        PrefabPoolingSystem.Despawn(parked);
        Object.Destroy(parked);
        Engine.Frame();

        Assert.True(stranger == null);
        // The parked instance was destroyed, so Spawn must skip it and make a new one instead of
        // returning a dead reference.
        var spawned = PrefabPoolingSystem.Spawn(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(parked, spawned);
        Assert.True(spawned != null);
    }
}
