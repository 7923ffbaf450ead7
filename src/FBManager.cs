/*
 * Keeps one persistent object that starts the Facebook SDK and reports app activation. Awake
 * starts init once or, if the SDK is already up, activates the app. InitCallback activates after a
 * successful init. Resuming from pause activates again, or starts init if this instance has not
 * yet called it.
 */
using UnityEngine;
using Facebook.Unity;

public class FBManager : MonoBehaviour
{
    public static FBManager Instance;

    private bool _waitingForFBInitCallback;

    private void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys itself and leaves the first
        // instance in charge.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        if (!FB.IsInitialized)
        {
            if (!_waitingForFBInitCallback)
            {
                FB.Init(InitCallback);
                _waitingForFBInitCallback = true;
            }
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("FB SDK is inited and App is activated");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is false when the app returns to the foreground.
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                if (!_waitingForFBInitCallback)
                {
                    FB.Init(InitCallback);
                    _waitingForFBInitCallback = true;
                }
            }
        }
    }
}
