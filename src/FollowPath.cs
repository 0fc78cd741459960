/*
 * Moves a transform toward each point of a list in turn at a set speed. Each point's event fires
 * on arrival, and onPathEnd fires after a delay once the last point is passed. Update does the
 * moving only while canFollow is set, and canFollow can be set directly, toggled, or turned on
 * after a delay. OnEnable sets the index to 0 and fires onPathStart, while ResetCounter restarts
 * the index without firing it. FollowPathCo walks the points as a coroutine and clears followCo at
 * the end, and OnDisable stops whatever followCo holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FollowPath : MonoBehaviour
{
    [Tooltip("The transform to be move along the path")]
    [SerializeField] protected Transform transformToMove = default;
    
    [Tooltip("All the points making up the path")]
    [SerializeField] protected List<InvokeUnityEvent> points = default;
    
    [Tooltip("Speed to maintain while following the path")]
    [SerializeField] protected float followSpeed = default;

    [SerializeField] protected UnityEvent onPathStart = default;
    [SerializeField] protected UnityEvent onPathEnd = default;

    protected Coroutine followCo = default;

    protected Vector2 startPosition = default;

    protected bool canFollow = default;

    protected int currentIndex = default;

    [SerializeField] protected float onPathEndInvokeDelay = 1f;

    public virtual void SetFollowActive(bool followActive)
    {
        canFollow = followActive;
    }

    public virtual void EnableFollowing()
    {
        canFollow = true;
    }

    public virtual void DisableFollowing()
    {
        canFollow = false;
    }

    public virtual void MoveToStartImmediate()
    {
        transformToMove.position = startPosition;
    }

    protected virtual void Awake()
    {
        // The position at Awake is the spot MoveToStartImmediate returns to.
        startPosition = transformToMove.position;
    }

    protected virtual void OnEnable()
    {
        currentIndex = 0;
        onPathStart.Invoke();
    }

    public virtual void SetFollowActiveDelayed(float delayTime)
    {
        StartCoroutine(SetFollowActiveDelayedCo(delayTime));
    }

    private IEnumerator SetFollowActiveDelayedCo(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        SetFollowActive(true);
    }

    protected virtual void Update()
    {
        // The index check keeps the list access in range. After the end the index sits at Count +
        // 1, which stops both movement and the end check until the index is reset. With an empty
        // list, Count is 0, so the first Update already ends the path and fires onPathEnd after
        // the delay.
        if (canFollow && currentIndex < points.Count)
        {
            float step = Time.deltaTime * followSpeed;
            transformToMove.position = Vector2.MoveTowards(transformToMove.position, points[currentIndex].transform.position, step);
            // MoveTowards returns the target once it lies within one step, so a point counts as
            // reached up to one step early. With speed 5 and deltaTime 0.02, step is 0.1, and a
            // point 0.08 away already matches. The next point is then approached from that
            // slightly short spot.
            if ((Vector2)points[currentIndex].transform.position == Vector2.MoveTowards(transformToMove.position, points[currentIndex].transform.position, step))
            {
                points[currentIndex].InvokeEvent(default);
                currentIndex++;
            }
        }

        // Runs once when the path is finished: the index moves past the end, so onPathEnd fires
        // again only after the path is restarted.
        if(currentIndex == points.Count)
        {
            currentIndex++;
            StartCoroutine(WaitBeforeEnding());
        }
    }

    protected virtual void OnDisable()
    {
        if (followCo != null)
        {
            StopCoroutine(followCo);
            followCo = null;
        }
    }

    protected virtual IEnumerator WaitBeforeEnding()
    {
        // Started from Update when the path ends; the wait is onPathEndInvokeDelay seconds, 1 by
        // default.
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
    }

    protected virtual IEnumerator FollowPathCo()
    {
        onPathStart.Invoke();

        // For each point to move through
        foreach (InvokeUnityEvent point in points)
        {
            Debug.Log("TEST");
            var startingPoint = (Vector2)transformToMove.position;
            var targetPoint = (Vector2)point.transform.position;

            // A point that does not lie to the right of the transform's current x is skipped
            // entirely, with no movement and no event.
            if (targetPoint.x > startingPoint.x)
            {
                // The step comes from the deltaTime of the frame the point starts on, so every
                // later frame moves that same distance whatever its own frame time.
                float step = Time.deltaTime * followSpeed;


                while ((Vector2)point.transform.position != Vector2.MoveTowards(transformToMove.position, point.transform.position, step))
                {
                    transformToMove.position = Vector2.MoveTowards(transformToMove.position, point.transform.position, step);

                    yield return null;
                }

                point.InvokeEvent(default);
                
            }
        }
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
        // Clearing the handle tells OnDisable that no run is active.
        followCo = null;
    }

    public void ResetCounter()
    {
        currentIndex = 0;
    }
}
