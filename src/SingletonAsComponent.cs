/*
 * A base class for components reached through one static instance per type T. The protected
 * _instance getter returns the cached object, or adopts the single copy found in the scene.
 * Otherwise it builds a new persistent GameObject carrying T. Derived classes expose it through
 * their own Instance property.
 */
using UnityEngine;

public class SingletonAsComponent<T> : MonoBehaviour where T : SingletonAsComponent<T>
{
    private static T Instance;

    protected static SingletonAsComponent<T> _instance
    {
        get
        {
            if (!Instance)
            {
                T[] objects = FindObjectsOfType(typeof(T)) as T[];
                
                if (objects != null)
                {
                    if (objects.Length == 1)
                    {
                        Instance = objects[0];
                        return Instance;
                    }
                    else if (objects.Length > 1)
                    {
                        // When several copies exist, every one is destroyed and a fresh object is
                        // created below.
                        for (int i = 0; i < objects.Length; i++)
                        {
                            Destroy(objects[i].gameObject);
                        }
                    }
                }
                
                // Reached when there is no copy or there are duplicates; the new object survives
                // scene loads.
                Instance = new GameObject(typeof(T).Name, typeof(T))
                    .GetComponent<T>();
                DontDestroyOnLoad(Instance.gameObject);
            }

            return Instance;
        }
        set { Instance = value as T; }
    }
}
