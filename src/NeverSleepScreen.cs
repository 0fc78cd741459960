using UnityEngine;

public class NeverSleepScreen : MonoBehaviour
{//Prevents screen from turning off
    void Start()
    {
        // A global setting, so it stays in effect after this object is gone.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
