/*
 * Moves the player's parent transform along a straight segment between the two waypoints of the
 * climbable object that ClimbableDetector assigns, driven by vertical input.
 * SetFirstWaypointPosition pins waypoint 0 onto the player and zeroes clampedStep. Update then
 * advances clampedStep within 0..1 and lerps between the waypoints, firing the detector's
 * end-reached event at either end. CalculateLeftOrRightSideJump builds the vector that
 * JumpOnClimbEnd applies as a force; until it runs that vector is zero.
 */
using UnityEngine;

public class ClimbMovement : Movement
{
    #region Properties
    public float moveSpeedWhileClimbing = 5;

    public ClimbableObject currentlyClimbingObject;

    [SerializeField]
    private float jumpForce = 1;

    [SerializeField]
    private GameObject[] climbableColliderObjects;

    /// <summary>
    /// Lets Update tell a return to step 0 apart from the first frame of a climb, which also sits
    /// at step 0.
    /// </summary>
    public bool playerHasMovedSinceStartedClimbing;

	[SerializeField]
	private bool isDirectionsSwapped;
	#endregion

	#region Fields
	private SpriteRenderer foxSprite;

	private Animator anim;

	private ClimbableDetector climbableDetectorScript;

    /// <summary>
    /// Fraction of the way from waypoint 0 to waypoint 1, kept in 0..1.
    /// </summary>
    private float clampedStep;

    private bool isLeftSideJump;

    private Vector2 jumpOnClimbEndVector;
    #endregion

    #region Instance Methods
    /// <summary>
    /// Depending on which endpoint is closer, set that as the first index.
    /// </summary>
    public void SetFirstWaypointPosition()
    {
        // Squared distances order the same as real distances, so no square root is needed. The
        // closer waypoint becomes the start.
        if (((Vector2)currentlyClimbingObject.waypoints[0].position - (Vector2)transform.parent.position).sqrMagnitude < ((Vector2)currentlyClimbingObject.waypoints[1].position - (Vector2)transform.parent.position).sqrMagnitude)
		{
	        // Waypoint 0 is already the closer end, so it is just snapped onto the player.
	        currentlyClimbingObject.waypoints[0].position = transform.parent.position;
	        isDirectionsSwapped = false;
        }

        else
        {
            // Waypoint 1 is the closer end, so it takes over the far position held by waypoint 0
            // before waypoint 0 moves to the player. This overwrites the stored waypoints;
            // ClimbableObject restores them in OnDisable.
            currentlyClimbingObject.waypoints[1].position = currentlyClimbingObject.waypoints[0].position;
            currentlyClimbingObject.waypoints[0].position = transform.parent.position;

			Vector3 climbPointPosition = currentlyClimbingObject.waypoints[0].position;
			if ( climbPointPosition.y < currentlyClimbingObject.waypoints[1].position.y )
			{
				isDirectionsSwapped = false;
			}
			else
			{
				isDirectionsSwapped = true;
			}
		}

        // Step 0 lerps exactly to waypoint 0, which is where the player is now.
        clampedStep = 0;
    }

    /// <summary>
    /// Are we jumping to the left or right side?
    /// </summary>
    public void CalculateLeftOrRightSideJump ()
    {
        // Clears the static end flag; while it is set, Update skips all climbing movement.
        ClimbableDetector.isEndReached = false;
        playerHasMovedSinceStartedClimbing = false;
        // The jump heads left when the start is to the right of the end.
        isLeftSideJump = currentlyClimbingObject.waypoints[0].position.x > currentlyClimbingObject.waypoints[1].position.x;
        Debug.Log (currentlyClimbingObject.waypoints[0].position.x + "," + currentlyClimbingObject.waypoints[1].position.x);
        Debug.Log (isLeftSideJump);
        // With jumpForce 1, a left jump gives (-1, 1) and a right jump gives (1, 1).
        jumpOnClimbEndVector = new Vector2 (isLeftSideJump == false ? 1 : -1, 1) * jumpForce;
        Debug.Log (jumpOnClimbEndVector);
    }

    /// <summary>
    /// Apply the jump when leaving a climb endpoint.
    /// </summary>
    public void JumpOnClimbEnd ()
    {
        rigidB.AddForce (jumpOnClimbEndVector);
    }

    public void resetValues()
	{
        rigidB.velocity = Vector3.zero;
        playerHasMovedSinceStartedClimbing = false;
    }

    public void DelayedColliderReactivation ()
    {
        // Invoke finds the method by its name string, so renaming ReactivateClimbableColliders
        // breaks this call with no compile error.
        Invoke ("ReactivateClimbableColliders", 0.25f);
    }

	public void setDirectionSwappedValue ( bool value )
	{
		isDirectionsSwapped = value;
	}
	#endregion

	#region Internal Methods

	private void Awake()
	{
        playerHasMovedSinceStartedClimbing = false;
        isDirectionsSwapped = false;
		// The rigidbody lives on the parent, which is also the transform that Update moves.
		rigidB = GetComponentInParent<Rigidbody2D>();
		currentDirection = transform.right;
		foxSprite = GetComponentInChildren <SpriteRenderer>();
		climbableDetectorScript = GetComponent <ClimbableDetector>();
		anim = GetComponent <Animator>();
	}

    /// <summary>
    /// Update the position of the player to simulate climbing
    /// </summary>
	private void Update()
	{
		// canControlMove is inherited; while it is false, the animator's ClimbSpeed is not updated
		// either.
		if (!canControlMove)
		{
			return;
		}

		Vector2 moveDir = InputManager.CurrentMoveDirection;

		anim.SetFloat("ClimbSpeed", InputManager.CurrentMoveDirection.y);

		if (ClimbableDetector.IsClimbing && currentlyClimbingObject != null)
        {
            // Once the end flag is set, the player stays frozen until CalculateLeftOrRightSideJump
            // clears it.
            if (moveDir.y != 0 && !ClimbableDetector.isEndReached)
            {
				// Zeroing velocity stops physics from fighting the direct position writes below.
				rigidB.velocity = Vector2.zero;
				foxSprite.flipY = (InputManager.CurrentMoveDirection.y < 0.0f);
				// With deltaTime 0.02, input y 1 and speed 5, the step grows by 0.1 per frame, so
				// it crosses the whole segment in 10 frames.
				clampedStep += Time.deltaTime * InputManager.CurrentMoveDirection.y * (isDirectionsSwapped == false ? 1 : -1) * moveSpeedWhileClimbing;
                clampedStep = Mathf.Clamp01(clampedStep);
                transform.parent.transform.position = Vector2.Lerp(currentlyClimbingObject.waypoints[0].position, currentlyClimbingObject.waypoints[1].position, clampedStep);

                // At step 1 the lerp lands exactly on waypoint 1. Unity's Vector2 equality is
                // approximate in any case.
                if ( (Vector2) transform.parent.transform.position == (Vector2) currentlyClimbingObject.waypoints[1].position)
				{
					climbableDetectorScript.InvokeOnClimbableEndReachedUnityEvent();
				}

                // On the first frame the flag is set instead. A later frame back at step 0 means
                // the player has returned to the start end.
                if (clampedStep == 0 && playerHasMovedSinceStartedClimbing)
                {
                    climbableDetectorScript.InvokeOnClimbableEndReachedUnityEvent();
                }
                else
                {
                    playerHasMovedSinceStartedClimbing = true;
                }
            }
        }
    }

    private void ReactivateClimbableColliders ()
    {
        foreach (GameObject _climbColliderObject in climbableColliderObjects)
        {
            _climbColliderObject.SetActive (true);
        }
    }

    public void DeactivateClimbableColliders ()
    {
        foreach (GameObject _climbColliderObject in climbableColliderObjects)
        {
            _climbColliderObject.SetActive (false);
        }
    }
	#endregion
}
