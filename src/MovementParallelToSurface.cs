/*
 * Drives a Rigidbody2D along the ground by crossing the ground normal from
 * GroundDetector.GroundHit with the forward or back axis, so the velocity follows slopes. It reads
 * the InputManager static move direction and uses low friction while moving or airborne and high
 * friction when grounded and idle. Sprint speed turns on and off through InputManager events,
 * which OnEnable subscribes and OnDisable removes. When the body touches a platform and the input
 * pushes toward it vertically, RidePlatform takes over: it parents the body to the platform and
 * turns movement back on when the platform's onMoveEnd fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementParallelToSurface : Movement
{
    /// <summary>
    /// Holds whichever instance ran Awake most recently.
    /// </summary>
    public static MovementParallelToSurface Instace;
    [SerializeField] PhysicsMaterial2D lowFrictionMaterial, highFrictionMaterial;
    [SerializeField] bool sticksToGround, detachesFromParentOnMoveEnabled, canSPrint;
    [SerializeField] float sprintSpeed;
    PlatformDetector platformDetector;
    Coroutine platformCo;
    PlatformerJump jump;
    public void MoveToPoint(Transform point)
    {
        transform.position = point.position;
    }
    public override void EnableMovement()
    {
        base.EnableMovement();
        // Repeats the body lookup so this works even when it is called before OnEnable has found
        // the body.
        if(!rigidB)
            rigidB = GetComponent<Rigidbody2D>();
 		if(!rigidB)
            rigidB = GetComponentInParent<Rigidbody2D>();
        rigidB.sharedMaterial = lowFrictionMaterial;
        if (detachesFromParentOnMoveEnabled)
        {
            transform.SetParent(null);
        }
    }

    public override void DisableMovement()
    {
        base.DisableMovement();
        rigidB.sharedMaterial = highFrictionMaterial;
        rigidB.velocity = Vector2.zero;
    }

    protected void Awake()
    {
        Instace = this;
        platformDetector = GetComponent<PlatformDetector>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        currentSpeed = moveSpeed;
        InputManager.OnMoveDoubleTap += EnableSprintSpeed;
        InputManager.OnMoveRelease += DisableSprintSpeed;
        if(GetComponent<PlatformerJump>())
            jump=GetComponent<PlatformerJump>();
        platformCo = null;
    }
    void OnDisable()
    {
        InputManager.OnMoveDoubleTap -= EnableSprintSpeed;
        InputManager.OnMoveRelease -= DisableSprintSpeed;
    }

    void Update()
    {
        if (!canControlMove)
            return;
        // Resets rotation every controlled frame to keep the body upright.
        transform.eulerAngles = Vector3.zero;
        if (sticksToGround)
        {
            if (!GroundDetector.IsGrounded && GroundDetector.GroundHit && !platformDetector.IsTouchingPlatform)
                transform.position = new Vector2(transform.position.x, GroundDetector.GroundHit.point.y);
        }
        if (!GroundDetector.IsGrounded)
            rigidB.sharedMaterial = lowFrictionMaterial;
        else
            rigidB.sharedMaterial = InputManager.CurrentMoveDirection == Vector2.zero ? highFrictionMaterial : lowFrictionMaterial;
        // On flat ground the normal is up, so Cross(up, forward) gives (1,0,0), pointing right,
        // and Cross(up, back) points left; on a slope the result runs along the surface. When
        // GroundHit found nothing, the normal is zero, so the direction is zero and the grounded
        // branch keeps the existing velocity.
        currentDirection = Vector3.Cross(GroundDetector.GroundHit.normal, InputManager.CurrentMoveDirection.x > 0 ? Vector3.forward : Vector3.back);
        if (platformDetector && platformCo == null)
        {
            if (platformDetector.IsTouchingPlatform)
            {
                // A normalized y beyond 0.8 means the input points mostly up, or mostly down,
                // toward the side the platform is on.
                if ((platformDetector.CurrentPlatform.transform.position.y > transform.position.y && InputManager.CurrentMoveDirection.normalized.y > 0.8f) ||
                (platformDetector.CurrentPlatform.transform.position.y < transform.position.y && InputManager.CurrentMoveDirection.normalized.y < -0.8f))
                {
                    platformCo = StartCoroutine(RidePlatform());
                    // Returning skips the velocity update this frame, because the coroutine has
                    // just disabled movement.
                    return;
                }
            }
        }
        if (GroundDetector.IsGrounded && !jump.IsJumping)
        {
            // When grounded and not jumping, zero input stops the body outright; otherwise the
            // velocity follows the surface direction at the current speed.
            rigidB.velocity = InputManager.CurrentMoveDirection != Vector2.zero ? 
            currentDirection != Vector2.zero ? rigidB.velocity = currentDirection * currentSpeed : rigidB.velocity
            : Vector2.zero;
        }
        else
        {
            // In the air, horizontal control applies only while falling, so a rising jump keeps
            // the velocity that JumpCo sets.
            if(rigidB.velocity.y < 0)
                rigidB.velocity = new Vector2 (InputManager.CurrentMoveDirection.normalized.x * currentSpeed, rigidB.velocity.y);
        }
    }

    IEnumerator RidePlatform()
    {
        if (!platformDetector.CurrentPlatform)
        {
            StopCoroutine(platformCo);
            platformCo = null;
        }
        DisableMovement();
        transform.SetParent(platformDetector.CurrentPlatform.PlatformBase);
        platformDetector.CurrentPlatform.MoveDefaultNumberOfPoints();
        // Movement comes back when the platform finishes its run; the handler is added only once.
        platformDetector.CurrentPlatform.onMoveEnd -= EnableMovement;
        platformDetector.CurrentPlatform.onMoveEnd += EnableMovement;
        float timer = 0;
        Vector2 startPosition = transform.localPosition;
        // Slides the body to x = 0 in the platform base's local space over a tenth of a second,
        // because the timer gains deltaTime times 10.
        Vector2 targetPosition = new Vector2(0, transform.localPosition.y);

        while (timer < 1)
        {
            rigidB.velocity = Vector2.zero;
            timer += Time.deltaTime * 10;
            transform.localPosition = Vector2.Lerp(startPosition, targetPosition, timer);
            yield return null;
        }
        platformCo = null;
    }
    void EnableSprintSpeed()
    {
        currentSpeed = sprintSpeed;
    }
    void DisableSprintSpeed()
    {
        currentSpeed = moveSpeed;
    }
}
