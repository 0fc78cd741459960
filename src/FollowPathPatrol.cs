/*
 * Runs a two-point patrol on top of FollowPath. Awake stores where the first two points start. The
 * two points can be swapped after a delay, which reverses the route and restarts it from index 0,
 * and ResetWaypointPositions puts them back. Facing is tracked in isFacingRight and tied to the
 * child SpriteRenderer's flipX. It changes either by flipping toward a given transform or by a
 * delayed flip that also plays the Run animation state. Several overrides only call the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FollowPathPatrol : FollowPath
{
    public bool oscillateOnPath = default;
    public bool isFacingRight = default;

    private Vector3 defaultPos1 = default;
    private Vector3 defaultPos2 = default;

    private Coroutine flipSpriteAndPlayRunAnimationCoroutine = default;

    public override void SetFollowActive(bool followActive)
    {
        base.SetFollowActive(followActive);
    }

    public override void EnableFollowing()
    {
        base.EnableFollowing();
    }

    public override void DisableFollowing()
    {
        base.DisableFollowing();
    }

    public override void MoveToStartImmediate()
    {
        base.MoveToStartImmediate();
    }

    protected override void Awake()
    {
        base.Awake();
        // Awake needs at least two points or the indexing throws; these copies are what
        // ResetWaypointPositions restores.
        defaultPos1 = points[0].transform.position;
        defaultPos2 = points[1].transform.position;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Facing is taken from flipX, as after a flip: unflipped means facing right.
        isFacingRight = !GetComponentInChildren<SpriteRenderer>().flipX;




    }

    protected override void Update()
    {
        base.Update();


    }

    public void FlipSpriteIfBehind(Transform playerTrans)
    {
        // Only the other transform's world position is used: its x, compared with this object's x,
        // picks left or right.
        var vectorToOther = playerTrans.position;
        var defaultForwardsVector = vectorToOther.x < transform.position.x ? Vector3.left : Vector3.right;

        Debug.Log(Vector3.Dot(defaultForwardsVector, isFacingRight ? Vector3.right : Vector3.left));

        // Both vectors are unit axes, so the dot is 1 when they agree and -1 when they are
        // opposite. The sprite flips only when the target is on the side the object is not facing.
        // For example, facing right with the player to the left gives -1, so the sprite flips.
        if (Vector3.Dot(defaultForwardsVector, isFacingRight ? Vector3.right : Vector3.left) < 0)
            GetComponentInChildren<SpriteRenderer>().flipX = !GetComponentInChildren<SpriteRenderer>().flipX;
    }

    public void FlipSpriteAndPlayRunAnimationWithDelay(float timeToWait = 0f)
    {
        // The handle lets StopFlipRuncoroutine cancel a pending flip. A second call overwrites it,
        // so only the latest one can be cancelled.
        flipSpriteAndPlayRunAnimationCoroutine = StartCoroutine(FlipAndPlayRunAnimationCo(timeToWait));
    }

    public void StopFlipRuncoroutine()
    {
        if(flipSpriteAndPlayRunAnimationCoroutine != null)
        {
            StopCoroutine(flipSpriteAndPlayRunAnimationCoroutine);
        }
    }

    public void SwapPositionsWithDelay(float timeToWait = 0f)
    {
        StartCoroutine(SwapPositionsCo(timeToWait));
    }

    public void ResetWaypointPositions()
    {
        points[0].transform.position = defaultPos1;
        points[1].transform.position = defaultPos2;
    }

    private IEnumerator SwapPositionsCo(float startDelay)
    {
        yield return new WaitForSeconds(startDelay);

        // After a full pass the mover sits near the second point. Once the points are swapped,
        // index 0 is at that spot and is reached at once, and the mover then walks to the old
        // first position. Events stay with the point objects, so they move with them.
        var temp = points[0].transform.position;
        points[0].transform.position = points[1].transform.position;
        points[1].transform.position = temp;

        // Setting the index to 0 also takes it off Count + 1, so Update moves again and onPathEnd
        // can fire at the next end.
        currentIndex = 0;
    }

    private IEnumerator FlipAndPlayRunAnimationCo(float startDelay)
    {
        yield return new WaitForSeconds(startDelay);

        var spriteRend = GetComponentInChildren<SpriteRenderer>();
        spriteRend.flipX = !spriteRend.flipX;

        // Facing is read back from flipX after the flip, by the same rule OnEnable uses.
        isFacingRight = !spriteRend.flipX;

        // Needs an Animator on this object with a state named Run.
        GetComponent<Animator>().Play("Run");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override IEnumerator WaitBeforeEnding()
    {
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
    }

    protected override IEnumerator FollowPathCo()
    {
        onPathStart.Invoke();

        // For each point to move through
        foreach (InvokeUnityEvent point in points)
        {
            // As in the base, the step is fixed on the first frame of each point. Unlike the base,
            // every point is visited whichever side it lies on.
            float step = Time.deltaTime * followSpeed;
            

            while ((Vector2)point.transform.position != Vector2.MoveTowards(transformToMove.position, point.transform.position, step))
            {
                transformToMove.position = Vector2.MoveTowards(transformToMove.position, point.transform.position, step);

                yield return null;
            }

            point.InvokeEvent(default);

        }
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
        followCo = null;
    }
}
