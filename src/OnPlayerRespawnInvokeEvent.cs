using UnityEngine;
using UnityEngine.Events;

public class OnPlayerRespawnInvokeEvent : MonoBehaviour
{
    [SerializeField]
    private UnityEvent unityEvent;
    
    //Subscribe our event to our Reset
    private void OnEnable()
    {
        // Runs the inspector event on every player reset.
        PlayerDeath.OnReset += InvokeResetEvent;
    }
    
    //Unsubscribe our event to our Reset
    private void OnDisable()
    {
        PlayerDeath.OnReset -= InvokeResetEvent;
    }
    
    //Invoke our event
    public void InvokeResetEvent()
    {
        unityEvent.Invoke();
    }
}
