/*
 * Each frame, checks a circle at groundDetectPoint against the layer mask and stores the result in
 * the static isTouchingPathable. While touching, it turns pathToActivate on when the input points
 * up and off otherwise. When not touching, the path keeps its last state.
 */
using UnityEngine;

public class PathableDetector : MonoBehaviour
{
    public static bool isTouchingPathable;
    public static RaycastHit2D PathableHit;
    public GameObject pathToActivate;
    public LayerMask groundLayerMask;
    public Transform groundDetectPoint;
    private bool hasDetectedGround = false;
    public float isGroundedRadius = 0.2f, groundDetectionDistance = 10f;

    void Start()
    {
        hasDetectedGround = false;
    }

    public void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(groundDetectPoint.position, isGroundedRadius, groundLayerMask);
        isTouchingPathable = colliders.Length > 0;
        if (isTouchingPathable)
        {
            pathToActivate.SetActive(InputManager.CurrentMoveDirection.y > 0);
        }
    }
}
