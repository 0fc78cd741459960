using UnityEngine;
using UnityEngine.Events;

public class OnPlayerDeathInvokeEvent : MonoBehaviour
{
    [SerializeField]
    private UnityEvent unityEvent;
    
    //Subscribe our event to PlayerDeath
    private void OnEnable()
    {
        // The inspector event runs only on death, not on reset.
        PlayerDeath.OnDeath += InvokeEvent;
    }
    
    //Unsubscribe our event to PlayerDeath
    private void OnDisable()
    {
        PlayerDeath.OnDeath -= InvokeEvent;
    }
    
    //Invoke our event
    private void InvokeEvent()
    {
        unityEvent.Invoke();
    }
}
