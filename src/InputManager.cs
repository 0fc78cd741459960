/*
 * Turns touch, gamepad and keyboard input into static events and static vectors that other code
 * reads without holding a reference. Update runs only the touch path, and only after
 * isMazuMovable(true); the gamepad and PC handlers run only when called. Touch input tracks a move
 * pad by finger and viewport area, and updates move direction with a dead zone and scaling.
 * Gamepad input also switches IsUsingController between mouse and aim stick, and needs SetReticle
 * called first because it reads the reticle's position.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	[Tooltip("Double tapping will beging shooting")]
	[SerializeField] private float maxTimeForDoubleTap;

	public delegate void MoveInput();
	public static event MoveInput OnInputThresholdReached;
    public static event MoveInput OnInputThresholdRescinded;

	public static event MoveInput OnDragThresholdReached;
	public static event MoveInput OnMove;
	public static event MoveInput OnMoveDoubleTap;
	public static event MoveInput OnMoveRelease;

	public delegate void AttackInput();
	public static event AttackInput OnInitialHit;
	public static event AttackInput OnRangedAttackHit;
	public static event AttackInput OnRangedAttackRelease;
	public static event AttackInput OnMeleeAttackHit;
	public static event AttackInput OnMeleeAttackHitRelease;
	public static event AttackInput OnLastHitRelease;
	public static event AttackInput OnSpecial;

    public delegate void InteractInput();
    public static event InteractInput OnInteract;

	public static bool IsUsingController;

	public static Vector2 InitialAimPositionWorldSpace { get; private set; }
	public static Vector2 InitialAimPositionVieportSpace { get; private set; }
	public static Vector2 CurrentAimPositionWorldSpace { get; private set; }
	public static Vector2 CurrentAimPositionLocalSpace { get; private set; }
	public static Vector2 CurrentAimDirection { get; private set; }
    public static Vector2 CurrentMoveDirection { get; private set; }
	public static Vector2 CurrentTouchPositionWorldSpace { get; private set; }
	public static Vector2 CurrentTouchPositionScreenSpace { get; private set; }
	public static Vector2 MeleeAttackDirection { get; private set; }
	public static Vector2 RangedAttackDirection { get; private set; }
	public static Vector2 JoystickAimDirection { get; private set; }

	private bool hasDoubleTapped;
	private bool hasReleasedLastTouch;
	private bool meleeAxisUsed;
	private bool rangedAxisUsed;
	/// <summary>
	/// Time of the last move-pad tap that did not count as a double tap.
	/// </summary>
	private float timeOfLastTap;
    private bool isMovable;

    [SerializeField] private RectTransform moveRect;
    [SerializeField] private RectTransform fireRect;
	private bool isMoving;
	private int moveFingerId;
	private bool isRangedAttacking;
	public static bool isMeleeAttacking;
	private Vector2 initialGenericTouchPosition;
	private Vector2 initialMoveTouchPosition;
	private Vector2 initialMeleeTouchPosition;
	private bool leftSpecialTap;
	private bool rightSpecialTap;
	/// <summary>
	/// Static, so one reticle is shared by every InputManager.
	/// </summary>
	private static Transform reticle;
	public static bool CanSwipe = true;

	/// <summary>
	/// Starts movement at rest so readers see no motion before the first input.
	/// </summary>
	private void Awake()
	{
        CurrentMoveDirection = Vector2.zero;
	}

	#region Input variables
	[Tooltip("Distance in Screen Space")]
	[SerializeField]	private float minDragDistance = 150;

	[Header("Mobile Viewport Variables")]
	[Tooltip("Viewport max X coordinate to monitor for movement input")]
	[SerializeField]	private float movementViewportMaxX = 0.3f;
	[Tooltip("Viewport max Y coordinate to monitor for movement input")]
	[SerializeField]	private float movementViewportMaxY = 0.4f;
	[Tooltip("Viewport min X coordinate to monitor for ranged aiming input")]
	[SerializeField]	private float rangedAimingViewportMinX = 0.7f;
	[Tooltip("Viewport max Y coordinate to monitor for ranged aiming input")]
	[SerializeField]	private float rangedAimingViewportMaxY = 0.4f;
	[Tooltip("Viewport max X coordinate to monitor for melee aiming input")]
	[SerializeField]	private float meleeAimingViewportMinX = 0.5f;
	[Tooltip("Viewport max Y coordinate to monitor for melee aiming input")]
	[SerializeField]	private float meleeAimingViewportMinY = 0.5f;
	[Tooltip("Special is activated on a two finger tap at the top corners, this is the Viewport max X coordinate of left side to monitor for Special input")]
	[SerializeField]	private float specialViewportLeftMaxX = 0.5f;
	[Tooltip("Viewport min Y coordinate of left side to monitor for Special input")]
	[SerializeField]	private float specialViewportLeftMinY = 0.5f;	
	[Tooltip("Viewport min X coordinate of right side to monitor for Special input")]
	[SerializeField]	private float specialViewportRightMinX = 0.5f;
	[Tooltip("Viewport min Y coordinate of right side to monitor for Special input")]
	[SerializeField]	private float specialViewportRightMinY = 0.5f;

	[SerializeField] private float minAttackDeltaThreshold = 0.1f;
	[SerializeField] private float minMoveDeltaThreshold = 50f;
	[SerializeField] private float maxDeltaThreshold = 150f;
    #endregion

	/// <summary>
	/// Latches once per touch-0 press so OnDragThresholdReached fires only once until that finger
	/// lifts.
	/// </summary>
	private bool hasReachedMinDragDistance;

    /// <summary>
    /// Gates Update; while false, touch input is ignored and the static values keep their last
    /// state.
    /// </summary>
    public void isMazuMovable(bool value)
    {
        isMovable = value;
    }

    private void Update()
    {
        if (isMovable)
        {
            HandleMobileInput();
        }
    }

	public void HandleMobileInput()
	{
		// Each touch is processed in turn; touch 0 also drives the shared touch position and drag
		// events.
		for(int i = 0; i < Input.touches.Length; i++)
		{
			Touch touch = Input.touches[i];
			// Touch 0's hit and release are handled on the first pass only, so they fire once a frame.
			if (i == 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				initialGenericTouchPosition = Input.touches[0].position;
				CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
				CurrentTouchPositionScreenSpace = initialGenericTouchPosition;

				if(OnInitialHit != null)
				{
					OnInitialHit();
				}
			}

			// Runs on every pass of the loop for touch 0, but the latch keeps the drag event to
			// one per press.
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
			{   
				CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
				CurrentTouchPositionScreenSpace = Input.GetTouch(0).position;
				
				var currentDragDistance = Input.GetTouch(0).position - initialGenericTouchPosition;
				// With minDragDistance 150, moving from (100,100) to (220,200) gives about 156, so
				// the event fires; with no subscriber the latch stays unset.
				if(currentDragDistance.magnitude > minDragDistance && !hasReachedMinDragDistance && OnDragThresholdReached != null)
				{
					hasReachedMinDragDistance = true;
					OnDragThresholdReached();
				}
			}

			if(i == 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
			{
				if(OnLastHitRelease != null)
				{
					OnLastHitRelease();
				}
				// Clearing the latch lets the next press raise the drag event again.
				hasReachedMinDragDistance = false;
				CurrentTouchPositionScreenSpace = Vector2.zero;
			}

			if (touch.phase == TouchPhase.Began)
			{
				#region Check if touching Move Rect
				// If the distance between touch and the translation rect position is less than radius, then we are translating
				if(((Vector2)moveRect.position - touch.position).magnitude < moveRect.rect.height)
				{
					// Direction is measured from the pad's centre, not from where the finger
					// landed.
					initialMoveTouchPosition = moveRect.position;
					moveFingerId = touch.fingerId;
					isMoving = true;

					// With maxTimeForDoubleTap 0.3, taps at 1.0 and 1.2 fire OnMoveDoubleTap; the
					// tap time is not updated then, so later taps are still measured from 1.0.
					if((Time.time - timeOfLastTap <= maxTimeForDoubleTap) && OnMoveDoubleTap != null) 
					{
						OnMoveDoubleTap();
					}
					else
					{
						timeOfLastTap = Time.time;
					}
				}
				#endregion
			}

			// While isMoving is set, every touch runs this block, not only the moving finger; the
			// viewport X check limits it to the movement area.
			if (isMoving)
			{
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					Vector3 touchToScreenViewport = Camera.main.ScreenToViewportPoint(touch.position);
					if(touchToScreenViewport.x < movementViewportMaxX)
					{
						Vector2 deltaFromTouchAndInitial = touch.position - initialMoveTouchPosition;
						if(deltaFromTouchAndInitial.magnitude < minMoveDeltaThreshold) // Dead Zone
						{
							CurrentMoveDirection = Vector2.zero;
						}
						else // Scaled Directional
						{
							// With thresholds 50 and 150, a 40-pixel offset is zero, 75 gives
							// length 0.5, and 300 is clamped to 1.
							CurrentMoveDirection = deltaFromTouchAndInitial.normalized * Mathf.Clamp(deltaFromTouchAndInitial.magnitude / maxDeltaThreshold, 0, 1f);
						}

                        // Fires every frame the touch stays in the dead zone.
                        if(CurrentMoveDirection == Vector2.zero && OnInputThresholdRescinded != null)
                        {
                            OnInputThresholdRescinded();
                        }

                        // Fires every frame past the threshold; at exactly 50 the direction is set
                        // but this event does not fire.
                        if(deltaFromTouchAndInitial.magnitude > minMoveDeltaThreshold && OnInputThresholdReached != null)
						{
							OnInputThresholdReached();
						}
					}
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{   
					Vector3 touchToScreenViewport = Camera.main.ScreenToViewportPoint(touch.position);
					// Movement stops when a finger lifts inside the movement area, or when the
					// moving finger lifts anywhere.
					if(touchToScreenViewport.x < movementViewportMaxX || touch.fingerId == moveFingerId)
					{
						// Zeroing the direction stops movement even if no subscriber handles
						// OnMoveRelease.
						isMoving = false;
						CurrentMoveDirection = Vector3.zero;

						if(OnMoveRelease != null)
						{
							OnMoveRelease();
						}
					}
				}
			}
		}
	}

	public void HandleGamepadInput()
	{
		// Raw axes normalised give unit length, so diagonals are not faster and partial stick tilt
		// is lost.
		Vector2 movementDelta = new Vector2(Input.GetAxisRaw("MoveHorizontal"), Input.GetAxisRaw("MoveVertical"));
        CurrentMoveDirection = movementDelta.normalized;
		// Both events fire every frame the stick is off centre.
		if(CurrentMoveDirection != Vector2.zero)
		{
			if(OnInputThresholdReached != null)
			{
				OnInputThresholdReached();
			}

			if(OnMove != null)
			{
				OnMove();
			}
		}
		
		// Mouse motion switches control away from the controller, then aim-stick motion switches
		// it back, so in a frame with both the controller wins.
		JoystickAimDirection = new Vector2(Input.GetAxis("AimHorizontal"), Input.GetAxis("AimVertical"));
		if(IsUsingController)
		{
			Vector2 mouseAxis = new Vector2(Input.GetAxis("MouseX"), Input.GetAxis("MouseY"));
			if(mouseAxis.magnitude != 0)
			{
				IsUsingController = false;
			}
		}
		if(!IsUsingController)
		{
			if(JoystickAimDirection.magnitude != 0)
			{
				IsUsingController = true;
			}
		}
        


		// Reads the reticle set by SetReticle; aim direction equals the local offset and is not
		// normalised.
		CurrentAimPositionWorldSpace = reticle.position;
        CurrentAimPositionLocalSpace = reticle.position - transform.position;
        CurrentAimDirection = reticle.position - transform.position;

		// Ranged
		if(Input.GetButtonDown("Fire1") || (Input.GetAxis("Fire1") > 0 && !rangedAxisUsed))
		{
			if(OnRangedAttackHit != null)
			{
				if(Input.GetAxis("Fire1") > 0 && !rangedAxisUsed) rangedAxisUsed = true;
				OnRangedAttackHit();
			}
		}

		// The axis release fires once the trigger returns to zero and clears the latch.
		if(Input.GetAxis("Fire1") == 0 && rangedAxisUsed)
		{
			rangedAxisUsed = false;
			if(OnRangedAttackRelease != null)
			{
				OnRangedAttackRelease();
			}
		}


		if(Input.GetButtonUp("Fire1"))
		{
			if(OnRangedAttackRelease != null)
			{
				OnRangedAttackRelease();
			}
		}

		// Melee
		if(Input.GetButtonDown("Fire2") || (Input.GetAxis("Fire2") > 0 && !meleeAxisUsed && OnMeleeAttackHit != null))
		{
			if(Input.GetAxis("Fire2") > 0 && !meleeAxisUsed) meleeAxisUsed = true;
			// Unit vector from this object to the reticle, taken before the hit event so
			// subscribers can read it.
			MeleeAttackDirection = (CurrentAimPositionWorldSpace - (Vector2)transform.position).normalized;

			if(OnMeleeAttackHit != null)
			{
				OnMeleeAttackHit();
			}
		}

		if(Input.GetAxis("Fire2") == 0 && meleeAxisUsed)
		{
			meleeAxisUsed = false;
			if(OnMeleeAttackHitRelease != null)
			{
				OnMeleeAttackHitRelease();
			}
		}


		if(Input.GetButtonUp("Fire2"))
		{
			if(OnMeleeAttackHitRelease != null)
			{
				OnMeleeAttackHitRelease();
			}
		}


		// Special
		if(Input.GetButtonDown("Fire3"))
		{
			if(OnSpecial != null)
			{
				OnSpecial();
			}
		}

        // Interact with Environment
        if(Input.GetButtonDown("Interact"))
        {
            if(OnInteract != null)
            {
                OnInteract();
            }
        }
	}

    public void HandlePCInput()
    {
        Vector2 movementDelta = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        CurrentMoveDirection = movementDelta.normalized;
        if (CurrentMoveDirection != Vector2.zero)
        {
            if (OnInputThresholdReached != null)
            {
                OnInputThresholdReached();
            }

            if (OnMove != null)
            {
                OnMove();
            }
        }
    }

    /// <summary>
    /// Raises the same OnInteract event as the gamepad Interact button, for callers outside the
    /// input loop.
    /// </summary>
    public void Interact()
    {
        if (OnInteract != null)
        {
            OnInteract();
        }
    }

	public static void SetReticle(Transform newReticle)
	{
		reticle = newReticle;
	}
}
