/*
 * Moves this object to the touch position so its trigger collider passes over grid points and
 * extends the selected GridPathCreator's path. An initial touch on a goal point selects that
 * creator, clears it and fires its selection event, and release drops the selection. Entering
 * another creator's goal point with the same tag unlocks it and ends the path, while a different
 * tag only drops the selection.
 */
using UnityEngine;
using UnityEngine.Events;

public class GridPathManager : MonoBehaviour
{
    [SerializeField] LayerMask gridPointLayer;
    [SerializeField] LayerMask goalPointLayer;
    [SerializeField] LayerMask lineLayer;



    private GridPathCreator currentPathCreator;
    [SerializeField] float detectionRadius = 1f;

    private void OnEnable()
    {
        InputManager.OnInitialHit += CheckForGoalPoint;
        InputManager.OnLastHitRelease += ReleaseCurrentPathCreator;
    }

    private void OnDisable()
    {
        InputManager.OnInitialHit -= CheckForGoalPoint;
        InputManager.OnLastHitRelease -= ReleaseCurrentPathCreator;
    }

    private void ReleaseCurrentPathCreator()
    {

        currentPathCreator = null;
    }

    private void CheckForGoalPoint()
    {

        // A zero-distance cast along Vector2.zero acts as an overlap test of the circle at the
        // touch point.
        var hit = Physics2D.CircleCast(InputManager.CurrentTouchPositionWorldSpace, detectionRadius, Vector2.zero, 0f, goalPointLayer);

        if (hit)
        {
            currentPathCreator = hit.collider.GetComponentInParent<GridPathCreator>();
            currentPathCreator.ClearPath();
            currentPathCreator.OnSelectedUnityEvent.Invoke();
        }
    }

    private void Update()
    {
        transform.position = InputManager.CurrentTouchPositionWorldSpace;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckForPoint(other.transform);
    }


    private void CheckForPoint(Transform gridPoint)
    {
        if (!currentPathCreator)
            return;

        // Lines of other creators near this point are cleared, while the current creator's own
        // line stays.
        Collider2D[] otherPoints = Physics2D.OverlapCircleAll(gridPoint.position, detectionRadius, lineLayer);
        foreach (Collider2D collider in otherPoints)
        {
            GridPathCreator gridPath = collider.GetComponentInParent<GridPathCreator>();
            if (gridPath != currentPathCreator)
            {
                gridPath.ClearPath();
            }
        }

        Collider2D goalPoint = Physics2D.OverlapCircle(gridPoint.position, detectionRadius, goalPointLayer);

        if (currentPathCreator && goalPoint && goalPoint.GetComponent<GridPathCreator>())
        {
            if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator && goalPoint.CompareTag(currentPathCreator.tag))
            {
                currentPathCreator.Unlock(goalPoint.GetComponent<GridPathCreator>());       
                currentPathCreator.AddToPoints(gridPoint);
                // Clearing the selection stops later trigger entries from adding points and skips
                // the own-goal check below.
                currentPathCreator = null;
            }
            else if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator && !goalPoint.CompareTag(currentPathCreator.tag))
            {
                currentPathCreator = null;
            }

            // Re-entering the selected creator's own goal point resets its path but keeps it
            // selected.
            if (currentPathCreator != null && goalPoint.GetComponent<GridPathCreator>() == currentPathCreator)
            {
                currentPathCreator.ClearPath();

            }
        }

        // Plain grid points are added here, and a point near any goal is added only through the
        // unlock branch.
        if (goalPoint == null)
        {
            currentPathCreator.AddToPoints(gridPoint);
        }

    }

}
