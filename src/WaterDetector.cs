/*
 * Each frame, checks a circle at detectionPoint against waterLayer to set the static IsInWater
 * flag, and raises the enter or leave event once per change. Each flag is reset when the opposite
 * event fires. Both flags start false, so the first frame raises exactly one of the two events.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterDetector : MonoBehaviour
{
    public static bool IsInWater;
    [SerializeField] Transform detectionPoint;
    [SerializeField] LayerMask waterLayer;
    [SerializeField] float detectionRadius = 0.1f;
    [SerializeField] UnityEvent onEnterWaterUnityEvent, onLeaveWaterUnityEvent;
    bool hasInvokedOnEnter, hasInvokedOnLeave;
    void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(detectionPoint.position, detectionRadius, waterLayer);
        IsInWater = colliders.Length > 0;
        if (IsInWater && !hasInvokedOnEnter)
        {
            hasInvokedOnEnter = true;
            onEnterWaterUnityEvent.Invoke();
            hasInvokedOnLeave = false;
        }
        if (!IsInWater && !hasInvokedOnLeave)
        {
            hasInvokedOnLeave = true;
            onLeaveWaterUnityEvent.Invoke();
            hasInvokedOnEnter = false;
        }
    }
}
