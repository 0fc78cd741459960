/*
 * Fires the serialized onKeyPress event when any key goes down, or only for the first press when
 * executeOnlyOnce is set; Invoke and Activate allow manual triggering and enabling
 * objectToActivate.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyKeyEvent : MonoBehaviour
{
    [SerializeField] UnityEvent onKeyPress;
    [SerializeField] bool executeOnlyOnce = false;
    bool hasExecuted = false;
    [SerializeField] GameObject objectToActivate;
    // Update is called once per frame
    void Update()
    {
        // hasExecuted only blocks repeats when executeOnlyOnce is set.
        if((Input.anyKeyDown && !executeOnlyOnce) || (Input.anyKeyDown && executeOnlyOnce && !hasExecuted))
        {
            hasExecuted = true;
            onKeyPress.Invoke();
        }

    }

    
    public void Invoke()
    {
        onKeyPress.Invoke();
    }
    public void Activate()
    {
        objectToActivate.SetActive(true);

    }
}
