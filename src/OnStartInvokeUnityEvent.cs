/*
 * Fires a serialized UnityEvent once, when Start runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStartInvokeUnityEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent;

    private void Start()
    {
        unityEvent.Invoke();
    }
}
