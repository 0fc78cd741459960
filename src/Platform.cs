/*
 * Awake restores the position from the saved index, and each completed step writes the index back,
 * so the platform resumes where it was. MovePoints runs one stepped move at a time through
 * moveCoroutine and raises onMoveEnd when all steps are done. MoveToPoint goes straight to an
 * index in a separate coroutine that moveCoroutine does not track. Stepping either wraps around
 * the list or, when loopsThroughPoints is false, goes back and forth between its ends using
 * indexIncrement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves a base transform between points, one after another, and saves the current index in
/// PlayerPrefs under the scene and object name.
/// </summary>
public class Platform : MonoBehaviour
{
    public Transform PlatformBase;

    [SerializeField] float moveSpeed;

    [TooltipAttribute("All of the points in this platform's path")]
    [SerializeField] List<Point> points;

    [TooltipAttribute("The furthest point from the platform's start position")]
    [SerializeField] Point furthestPoint;

    [TooltipAttribute("The closest point from the platform's start position")]
    [SerializeField] Point closestPoint;

    [SerializeField] bool resetsOnAwake;
    Point currentTargetPoint;
    Coroutine moveCoroutine;
    int currentIndex = 0;

    public delegate void Move();

    /// <summary>
    /// Raised only by MovePointsCo, never by MoveToPointCo.
    /// </summary>
    public event Move onMoveEnd;

    [SerializeField] int defaultNumberOfPointsToMove = 1;
    [TooltipAttribute("Does this platform loop through points, or go back and forth from the furthest to closest points?")]
    [SerializeField] bool loopsThroughPoints = true;
    /// <summary>
    /// Travel direction for back-and-forth mode, +1 or -1. It persists between calls, so a platform
    /// stopped in mid-list continues the way it was going.
    /// </summary>
    int indexIncrement = 1;

    public void MovePoints(int numberOfPointsToMove)
    {
        // A call made while a move is running is dropped, not queued.
        if (moveCoroutine == null)
            moveCoroutine = StartCoroutine(MovePointsCo(numberOfPointsToMove));
    }

    public void MoveDefaultNumberOfPoints()
    {
        MovePoints(defaultNumberOfPointsToMove);
    }

    public void MoveToFurthestPointFromStart()
    {
        MoveToPoint(points.Count - 1);
    }

    public void MoveToClosestPointFromStart()
    {
        MoveToPoint(0);
    }

    public void MoveToPoint(int pointIndexNumber)
    {
        StartCoroutine(MoveToPointCo(pointIndexNumber));
    }

    void OnDisable()
    {
        // Disabling stops the running move, so its handle is cleared for the next MovePoints.
        moveCoroutine = null;
    }

    void Awake()
    {
        if (resetsOnAwake)
            PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + gameObject.name + "CurrentIndex", 0);
        currentIndex = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + gameObject.name + "CurrentIndex", 0);
        currentTargetPoint = points[currentIndex];
        // Snaps straight to the saved point without any animation.
        PlatformBase.transform.position = currentTargetPoint.PointTransform.position;
    }

    IEnumerator MoveToPointCo(int index)
    {
        Vector2 startPosition = PlatformBase.position;
        currentTargetPoint = points[index];
        currentIndex = index;
        float timer = 0;
        // moveSpeed is in lerp fractions per second, so with moveSpeed 0.5 a move takes two
        // seconds whatever the distance.
        while (timer < 1)
        {
            timer += Time.deltaTime * moveSpeed;
            PlatformBase.position = Vector3.Lerp(startPosition, currentTargetPoint.PointTransform.position, timer);
            yield return null;
        }
        currentTargetPoint.OnPointReachedUnityEvent.Invoke();
        // This path saves the index and raises only the plain reached event, neither of the
        // directional ones.
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + gameObject.name + "CurrentIndex", index);
    }

    IEnumerator MovePointsCo(int numberOfPointsToMove)
    {
        if (!loopsThroughPoints)
        {
            // Fixes the direction from the saved index first, so the departure point's going-up or
            // going-down event matches the way the platform will move.
            if (currentIndex == 0)
            {
                indexIncrement = 1;
            }
            else if (currentIndex == points.Count - 1)
            {
                indexIncrement = -1;
            }
        }

        if (indexIncrement == 1)
        {
            // The point being left raises its directional event before the first step.
            points[currentIndex].OnPointReachedGoingUpUnityEvent.Invoke();
        }
        else
        {
            points[currentIndex].OnPointReachedGoingDownUnityEvent.Invoke();
        }
        for (int i = 0; i < numberOfPointsToMove; i++)
        {
            Vector2 startPosition = PlatformBase.position;

            int targetIndex = 0;
            // Move through all platform positions, wrapping around when reaching the end
            if (loopsThroughPoints)
            {
                // With 3 points and the target at index 2, this gives (2+1) % 3 = 0, back to the
                // first point. If a Point appears twice in the list, IndexOf finds its first
                // occurrence.
                targetIndex = (points.IndexOf(currentTargetPoint) + 1) % points.Count;
            }
            else
            {
                // Turns at either end on every step, not only at the start of a call.
                targetIndex = points.IndexOf(currentTargetPoint);
                if (targetIndex == 0)
                    indexIncrement = 1;
                else if (targetIndex == points.Count - 1)
                    indexIncrement = -1;
                // With 3 points, successive steps visit indexes 0, 1, 2, 1, 0, 1.
                targetIndex += indexIncrement;
            }
            currentTargetPoint = points[targetIndex];
            currentIndex = targetIndex;
            float timer = 0;
            while (timer < 1)
            {
                timer += Time.deltaTime * moveSpeed;
                PlatformBase.position = Vector3.Lerp(startPosition, currentTargetPoint.PointTransform.position, timer);
                yield return null;
            }

            currentTargetPoint.OnPointReachedUnityEvent.Invoke();
            if (indexIncrement == 1)
            {
                currentTargetPoint.OnPointReachedGoingUpUnityEvent.Invoke();
            }
            else
            {
                currentTargetPoint.OnPointReachedGoingDownUnityEvent.Invoke();
            }
            // Saved after each step, so an interrupted run resumes from the last point it reached.
            PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + gameObject.name + "CurrentIndex", currentIndex);
        }
        if (onMoveEnd != null)
        {
            onMoveEnd();
        }
        // Cleared only after the onMoveEnd handlers run, so a handler that calls MovePoints is
        // ignored.
        moveCoroutine = null;
    }
}
