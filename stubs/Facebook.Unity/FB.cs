// Stand-in for the Facebook SDK's FB class: Init initialises and calls back, ActivateApp prints
// that the app was activated. Nothing is sent anywhere.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB: initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: app activated");
        }

        internal static void Reset()
        {
            IsInitialized = false;
        }
    }
}
