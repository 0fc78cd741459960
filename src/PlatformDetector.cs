/*
 * Each frame, checks a circle at detectionPoint against platformLayerMask and records whether any
 * platform is touched. The platform is found through the first hit collider's parents and kept
 * until contact ends, even if other platforms overlap. CurrentPlatformBase is not cleared when
 * contact ends.
 */
using UnityEngine;

public class PlatformDetector : MonoBehaviour
{
    public bool IsTouchingPlatform;
    public Platform CurrentPlatform;
    public Transform CurrentPlatformBase;
    [SerializeField] LayerMask platformLayerMask;
    [SerializeField] Transform detectionPoint;
    [SerializeField] float detectionRadius = 0.2f;

    void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(detectionPoint.position, detectionRadius, platformLayerMask);
        IsTouchingPlatform = colliders.Length > 0;
        if (IsTouchingPlatform)
        {
            if (CurrentPlatform == null)
            {
                CurrentPlatform = colliders[0].GetComponentInParent<Platform>();
                CurrentPlatformBase = CurrentPlatform.PlatformBase;
            }
        }
        else
            CurrentPlatform = null;
    }
}
