using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A stop on a platform's path, with the events fired when the platform reaches it.
/// </summary>
[System.Serializable]
public class Point
{
    public Transform PointTransform;
    public UnityEvent OnPointReachedUnityEvent;
    public UnityEvent OnPointReachedGoingUpUnityEvent;
    public UnityEvent OnPointReachedGoingDownUnityEvent;
}
