using UnityEngine;
using UnityEngine.Events;

public class ClimbableDetector : MonoBehaviour
{
    #region Properties
    [SerializeField]
    private float detectionRadius = 0.1f;

    [SerializeField]
    private Transform detectionPoint;

    [SerializeField]
    private LayerMask climbableLayer;

    [SerializeField]
    private UnityEvent onEnterClimbableUnityEvent;

    [SerializeField]
    private UnityEvent onLeaveClimbableUnityEvent;

    [SerializeField]
    private UnityEvent onClimbableEndReachedUnityEvent;

    /// <summary>
    /// Static, so all detectors share one value; ClimbMovement reads both flags through the class.
    /// </summary>
    public static bool IsClimbing;

    public static bool isEndReached;

    public GameObject coll;
    #endregion

    #region Fields
    private ClimbMovement climbMovementScript; //Climb Movement script

    private bool hasInvokedOnEnter; //Whether or not OnEnter has been previously invoked

    private bool hasInvokedOnLeave; //Whether or not OnLeave has been previously invoked
    #endregion

    #region Instance Methods
    /// <summary>
    /// Invokes the onclimbableendreached unity event
    /// </summary>
    public void InvokeOnClimbableEndReachedUnityEvent()
	{
        // While this is set, ClimbMovement ignores climb input; CalculateLeftOrRightSideJump
        // clears it.
        isEndReached = true;
        onClimbableEndReachedUnityEvent.Invoke();
    }

    /// <summary>
    /// Invokes the onenterclimable unity event
    /// </summary>
    public void InvokeOnEnterClimableUnityEvent ()
    {
        // Unlike Update, this raises the event without touching the once-per-transition flags.
        onEnterClimbableUnityEvent.Invoke ();
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// Set up some references
    /// </summary>
    private void Awake ()
    {
        climbMovementScript = GetComponent<ClimbMovement> ();
    }

    /// <summary>
    /// If there is a climbable object within a certain range when jumping, the player will climb. We need to get a reference to the object the player is climbing,
    /// and make sure the correct events are invoked when entering leaving a climbable surface.
    /// </summary>
	void Update()
    {
		Collider2D[] _detectedClimbables = Physics2D.OverlapCircleAll(detectionPoint.position, detectionRadius, climbableLayer);// Do an overlap circle for climbable objects

        IsClimbing = _detectedClimbables.Length > 0;// Set climbing to truw based on if anything was detected

        if (IsClimbing) //If the player has latched onto something climbable
        {
            // Only the first overlapping collider is used, and it needs a ClimbableObject
            // component for this reference to be non-null.
            climbMovementScript.currentlyClimbingObject = _detectedClimbables[0].GetComponent<ClimbableObject> (); //Give the climb movement script a reference of the object we are on
        }

        // Each flag lets its event fire once per transition and re-arms the other. Both start
        // false, so the leave event fires on the first frame if nothing is in range.
        if (IsClimbing && hasInvokedOnEnter == false)
        {
            //Start climbing event
            hasInvokedOnEnter = true;
            onEnterClimbableUnityEvent.Invoke ();
            hasInvokedOnLeave = false;
        }

        if (IsClimbing == false && hasInvokedOnLeave == false)
        {
            //End climbing event
            hasInvokedOnLeave = true;
            onLeaveClimbableUnityEvent.Invoke ();
            hasInvokedOnEnter = false;
        }
    }
    #endregion
}
