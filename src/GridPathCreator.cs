using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GridPathCreator : MonoBehaviour
{
    [SerializeField]
    private LineRenderer lineRenderer;
    [SerializeField]
    private EdgeCollider2D edgeCollider;

    public UnityEvent OnSelectedUnityEvent;
    [SerializeField]
    private UnityEvent onUnlockedUnityEvent;
    [SerializeField]
    private UnityEvent onLineBrokenUnityEvent;

    private UnlockableObject unlockableObject;

    private GridPathCreator matchedPair;
    [SerializeField]
    private float maxDistance = 4;

    private List<Transform> points = new List<Transform>();

    //If we're unlocked unlock the pair, both can no longer be edited
    public void Unlock(GridPathCreator pair)
    {
        // Unlocking is done once: this path's event fires, the pair's path is cleared, each end
        // holds the other, and then both are unlocked.
        if (!unlockableObject.IsUnlocked)
        {
            onUnlockedUnityEvent.Invoke();
            matchedPair = pair;
            matchedPair.ClearPath();
            matchedPair.matchedPair = this;
            matchedPair.unlockableObject.UnlockObject();

            unlockableObject.UnlockObject();
        }
    }

    //Locked so both can be edited and the pair is null
    public void Lock()
    {
        // Only an unlocked path goes back to its start; the pair is locked too, and the recursion
        // ends because it is already locked.
        if (unlockableObject.IsUnlocked)
        {
            unlockableObject.LockObject();
            points.Clear();
            points.Add(transform);

            if (matchedPair)
            {
                matchedPair.Lock();

                matchedPair = null;
            }
        }

        // The path is redrawn even when nothing changed.
        UpdatePath();
    }

    public void ClearPath()
    {
        // Points after the start are removed, which calls Lock through
        // RedrawPathUpToPreviousPoint.
        if (points.Count > 1)
        {
            RedrawPathUpToPreviousPoint(points[1]);
        }

        // The pair is let go before it is cleared, so its own pair does not lead back here.
        if (matchedPair)
        {
            GridPathCreator pair = matchedPair;
            matchedPair = null;
            pair.ClearPath();
        }
    }

    //Actual drawing of our path
    public void UpdatePath()
    {
        List<Vector3> pathPositions = new List<Vector3>();
        List<Vector2> colliderPositions = new List<Vector2>();

        foreach (Transform point in points)
        {
            pathPositions.Add(point.position);
            // Collider points are local to this object while the line uses world positions.
            colliderPositions.Add(point.position - transform.position);
        }

        lineRenderer.positionCount = pathPositions.Count;
        lineRenderer.SetPositions(pathPositions.ToArray());
        edgeCollider.points = colliderPositions.ToArray();
    }

    public void RedrawPathUpToPreviousPoint(Transform point)
    {
        // The start point alone, or a point not on the path, leaves the path unchanged.
        if (points.Count == 1 || !points.Contains(point))
            return;

        onLineBrokenUnityEvent.Invoke();

        int index = points.IndexOf(point);
        // The given point and everything after it are removed. Example: path A,B,C,D cut at C
        // leaves A,B.
        points.RemoveRange(index, points.Count - index);

        UpdatePath();

        Lock();
    }

    //Add a point to our path
    public void AddToPoints(Transform newPoint)
    {
        //Check if it is more than the max distance between two points in our grid
        Vector3 distance = newPoint.position - points[points.Count - 1].position;

        if (distance.magnitude > maxDistance || 
            (newPoint.position.x != points[points.Count - 1].position.x && newPoint.position.y != points[points.Count - 1].position.y))
        {
            return;
        }
        else
        {
            //Check if our points list contains our new point, if it does redraw up to it
            if (points.Contains(newPoint))
            {
                // A point already on the path cuts it back to there, and is then added again as
                // the new end.
                RedrawPathUpToPreviousPoint(newPoint);
            }

            points.Add(newPoint);
            UpdatePath();
        }
    }

    private void OnEnable()
    {
        unlockableObject = GetComponent<UnlockableObject>();

        // The path always starts with this object's own transform.
        points.Clear();
        points = new List<Transform>();
        points.Add(transform);

        //Initialize our line and collider
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);

        edgeCollider.Reset();

        UpdatePath();
        // Lock runs last so an unlocked path is reset to its start when enabled again.
        Lock();
    }

}
