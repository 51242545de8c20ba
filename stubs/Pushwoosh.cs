// Stand-in for the Pushwoosh plug-in's component, not the service: on Start it registers the
// device for push notifications and logs it.
using UnityEngine;

public class Pushwoosh : MonoBehaviour
{
    public static Pushwoosh Instance;
    public bool registered;

    void Awake() => Instance = this;

    void Start()
    {
        registered = true;
        Debug.Log("Pushwoosh: " + GetType().Name + " registered for push notifications");
    }
}
