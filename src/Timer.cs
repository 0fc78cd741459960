/*
 * Runs a delegate after a delay by starting a waiting coroutine on the MonoBehaviour passed in.
 */
using UnityEngine;
using System.Collections;

public class Timer
{
    static MonoBehaviour behaviour;
    public delegate void Task();

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        // The static field is overwritten on every call, so it keeps only the most recent
        // behaviour.
        behaviour = _behaviour;
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    static IEnumerator DoTask(Task task, float delay)
    {
        yield return new WaitForSeconds(delay);
        task.Invoke();
    }
}
