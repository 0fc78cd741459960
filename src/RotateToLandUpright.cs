/*
 * Turns transformToRotate back to zero rotation over 1/rotateSpeed seconds once ground is seen
 * below, but only after SetRotateActive has armed the turn; each finished turn disarms it. The
 * check is a downward ray that starts five units above detectionPoint, so detectionLength must
 * exceed five to reach below the point. The turn can also push the body toward the hit collider
 * and upward. Separately, onLandDetectedUnityEvent fires each time GroundDetector.IsGrounded
 * becomes true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class RotateToLandUpright : MonoBehaviour
{
    [SerializeField] Transform detectionPoint;
    [SerializeField] LayerMask groundMask;
    [SerializeField] Transform transformToRotate;
    [SerializeField] float detectionLength = 4, rotateSpeed = 3;
    [SerializeField] UnityEvent onLandDetectedUnityEvent;
    [SerializeField] bool movesTowardsGround = true;
    [SerializeField] float moveSpeed = 4;
    Coroutine rotateCo;
    Rigidbody2D rigidB;
    RaycastHit2D hit;
    bool canRotate;
    bool wasGrounded;
    void OnEnable()
    {
        if (GetComponentInParent<Rigidbody2D>())
            rigidB = GetComponentInParent<Rigidbody2D>();
        rotateCo = null;
    }
    void OnDisable()
    {
        if (rotateCo != null)
        {
            StopCoroutine(rotateCo);
            rotateCo = null;
        }
    }
    void Update()
    {
        hit = Physics2D.Raycast(detectionPoint.position + Vector3.up * 5, Vector2.down, detectionLength, groundMask);

        // The null check on rotateCo lets only one turn run at a time.
        if (canRotate && hit && rotateCo == null)
        {
            rotateCo = StartCoroutine(RotateCo());
        }
        // Fires once per landing, on the frame the ground is first detected.
        if (GroundDetector.IsGrounded && !wasGrounded)
        {
            onLandDetectedUnityEvent.Invoke();
        }
        wasGrounded = GroundDetector.IsGrounded;
    }
    IEnumerator RotateCo()
    {
        // Raised at the start of each turn, in addition to the grounded transition in Update.
        onLandDetectedUnityEvent.Invoke();
        if (movesTowardsGround && rigidB)
        {
            // Pushes toward the hit collider's pivot: with the collider at x 10 and the body at x
            // 7, this adds moveSpeed to the right, and the next line adds the same amount upward.
            rigidB.velocity += hit.collider.transform.position.x - transformToRotate.position.x > 0 ? Vector2.right * moveSpeed : Vector2.left * moveSpeed;
            rigidB.velocity += Vector2.up * moveSpeed;
        }
        Vector3 startingEulerAngles = transformToRotate.eulerAngles;
        Vector3 targetEulerAngles = Vector3.zero;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * rotateSpeed;
            transformToRotate.eulerAngles = Vector3.Lerp(startingEulerAngles, targetEulerAngles, t);
            yield return null;
        }
        rotateCo = null;
        // After this, another turn needs SetRotateActive(true) again.
        canRotate = false;
    }
    public void SetRotateActive(bool isActive)
    {
        canRotate = isActive;
    }
    public void DisableRotate()
    {
        canRotate = false;
    }
    public void RotateImmediate()
    {
        transformToRotate.eulerAngles = Vector3.zero;
    }
}
