/*
 * Invokes a serialized UnityEvent each time more than timeIncrement seconds of game time pass
 * while enabled, counted from enabling, and also on demand through Invoke.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class InvokeUnityEveryTimeIncrement : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent;
    [SerializeField] private float timeIncrement = 1;
    private Coroutine waitCo;
    private float startTime;

    public void Invoke()
    {
        unityEvent.Invoke();
    }

    private void OnEnable()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (Time.time - startTime > timeIncrement)
        {
            // Resetting to the current time drops any overshoot, so the intervals run slightly
            // longer than timeIncrement.
            startTime = Time.time;
            unityEvent.Invoke();
        }
    }

    IEnumerator WaitAndInvoke()
    {
        yield return new WaitForSeconds(timeIncrement);

        unityEvent.Invoke();
        waitCo = null;
    }
}
