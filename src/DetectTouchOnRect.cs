/*
 * Raises onDetectUnityEvent once when a touch lands inside rectTransform's rect, and
 * onReleaseUnityEvent when no right-half touch remains, after which it can detect again. The
 * release check runs before the hit test, so a frame that ends a touch cannot also start a new
 * detection.
 */
using UnityEngine;
using UnityEngine.Events;

public class DetectTouchOnRect : MonoBehaviour
{
    [SerializeField] 
    private RectTransform rectTransform;

    [SerializeField]
    private UnityEvent onDetectUnityEvent;
    [SerializeField]
    private UnityEvent onReleaseUnityEvent;

    private Touch rightSideTouch;
    [SerializeField]
    private bool hasRightTouch = false;
    [SerializeField]
    private bool hasDetected;

    [HeaderAttribute("ViewPort Space")]
    [SerializeField]
    private bool detectOnRightSide = true;

    void Update()
    {
        if(detectOnRightSide)
        {
            hasRightTouch = false;
            foreach(Touch touch in Input.touches)
            {
                var viewportPoint = Camera.main.ScreenToViewportPoint(touch.position);
                // Only touches with viewport x above 0.5 count; the last such touch in the list is
                // kept.
                if(viewportPoint.x > 0.5f)
                {
                    rightSideTouch = touch;
                    hasRightTouch = true;
                }
            } 
        }
        // If it was detected, but no longer has a right side touch, that means it was released
        if(hasDetected && !hasRightTouch)
        {
            hasDetected = false;
            onReleaseUnityEvent.Invoke();
        }
        // Check if touch in button
        if(!hasDetected)
        {
            // The rect is relative to the pivot, so the touch is shifted by the transform's
            // position first: rect (-50,-50,100,100) at (200,300) contains touch (230,280), whose
            // offset is (30,-20).
            if(rectTransform.rect.Contains(rightSideTouch.position - (Vector2)rectTransform.transform.position))
            {
                if(!detectOnRightSide || (detectOnRightSide && hasRightTouch))
                {
                    hasDetected = true;
                    onDetectUnityEvent.Invoke();
                }
            }
        }
    }
}
