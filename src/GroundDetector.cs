/*
 * Each frame, tests a small circle at groundDetectPoint against groundLayerMask to set the static
 * IsGrounded flag. It also casts a ray down from one unit above that point and stores the result
 * in the static GroundHit. Because both values are static, other components read them without a
 * reference, and the instance that updates last each frame sets them.
 */
using UnityEngine;
using UnityEngine.Events;

public class GroundDetector : MonoBehaviour
{
    public static bool IsGrounded;
    public static RaycastHit2D GroundHit;
    public LayerMask groundLayerMask;
    public Transform groundDetectPoint;
    [SerializeField]
    private UnityEvent onGroundDetected, onGroundLost;
    /// <summary>
    /// Starts false, so an object that begins in the air raises no lost event; one that begins on
    /// ground raises the detected event on its first frame.
    /// </summary>
    private bool hasDetectedGround = false;
    public float isGroundedRadius = 0.2f, groundDetectionDistance = 10f;

    void Start()
    {
        hasDetectedGround = false;
    }

    public void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(groundDetectPoint.position, isGroundedRadius, groundLayerMask);
        IsGrounded = colliders.Length > 0;

        // These events fire only when the state changes.
        if (IsGrounded && !hasDetectedGround)
        {
            hasDetectedGround = true;
            onGroundDetected.Invoke();
        }
        if (!IsGrounded && hasDetectedGround)
        {
            hasDetectedGround = false;
            onGroundLost.Invoke();
        }

        GroundHit = Physics2D.Raycast(groundDetectPoint.position + Vector3.up, Vector2.down, groundDetectionDistance, groundLayerMask);
    }
}
