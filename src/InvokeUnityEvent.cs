using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits on a path point and invokes its event when the follower arrives, after an optional delay.
/// </summary>
public class InvokeUnityEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent = default;

    public void InvokeEvent(float delay)
    {
        StartCoroutine(InvokeEventCo(delay));
    }

    private IEnumerator InvokeEventCo(float delay)
    {
        // With no delay the event is invoked at once, on the frame of arrival.
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        unityEvent.Invoke();
    }
}
