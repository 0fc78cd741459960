using UnityEngine;
using UnityEngine.Events;

public class OnRoundManagerStartInvokeEvent : MonoBehaviour
{
    [SerializeField]
    private UnityEvent unityEvent;
    
    //Subscribe our event to our round start
    private void OnEnable()
    {
        // Runs the inspector event each time RoundManager starts a round, including the automatic
        // start.
        RoundManager.OnRoundStart += InvokeRoundStartEvent;
    }
    
    //Unsubscribe our event to our round start
    private void OnDisable()
    {
        RoundManager.OnRoundStart -= InvokeRoundStartEvent;
    }
    
    //Invoke our event
    public void InvokeRoundStartEvent()
    {
        unityEvent.Invoke();
    }
}
