/*
 * Each frame, picks the node in transformsNodes nearest to a touch, tells that node it is focused
 * and tells every other node it is not. With detectOnRightSide set, only touches on the right half
 * of the viewport count; otherwise the first touch is used. When requireMinDistanceFromRect is
 * set, a touch closer than minDistance to centerTrans unfocuses every node and skips the search.
 * Because this runs every frame, the focus calls repeat for as long as a touch is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseClosestTransform : MonoBehaviour
{
    [SerializeField]
    private List<TransformNode> transformsNodes;
    
    [TooltipAttribute("A min distance from a  transform that a touch be to start choosing the closest rect from the list")]
    [SerializeField]
    private bool requireMinDistanceFromRect = false;
    [SerializeField]
    private float minDistance;
    [TooltipAttribute("If a minimum distance is required, this is the transform used as the center")]
    [SerializeField]
    private Transform centerTrans;

    private Touch rightSideTouch;
    private bool hasRightTouch = false;
    [HeaderAttribute("ViewPort Space")]
    [SerializeField]
    private bool detectOnRightSide = true;

    private void Update()
    {
        if (detectOnRightSide)
        {
            hasRightTouch = false;
            foreach (Touch touch in Input.touches)
            {
                var viewportPoint = Camera.main.ScreenToViewportPoint(touch.position);
                // Viewport x runs from 0 at the left edge to 1 at the right, so a touch at x 0.7
                // counts and one at exactly 0.5 does not; when several touches qualify, the last
                // one in Input.touches is kept.
                if (viewportPoint.x > 0.5f)
                {
                    rightSideTouch = touch;
                    hasRightTouch = true;
                }
            }
        }
        else if (Input.touchCount > 0)
            rightSideTouch = Input.GetTouch(0);

        // detectOnRightSide requires that there is a right side touch
        if (detectOnRightSide && !hasRightTouch)
            return;

        // When the distance is required, a touch inside minDistance of the center clears every focus.
        if(requireMinDistanceFromRect && (rightSideTouch.position - (Vector2)centerTrans.position).magnitude < minDistance)
        {
            InvokeNotFocusedAll();
        }
        // Returns with no focus change when the list is empty, when the touch is inside the
        // minimum distance, or when there are no touches at all.
        if(transformsNodes.Count == 0 
           || (requireMinDistanceFromRect && (rightSideTouch.position - (Vector2)centerTrans.position).magnitude < minDistance)
           || Input.touchCount == 0 
            )
            return;
        
        // Get a closest rect to the touch
        TransformNode closestTrans = transformsNodes[0];
        // The search is seeded with the first node, and the strict less-than below keeps the
        // earlier node on a tie; e.g. nodes at distances 5, 3 and 3 pick the second.
        float minTouchToRectDist = ((Vector2)closestTrans.transform.position - rightSideTouch.position).magnitude;
        // For each rect check if it is closer
        foreach (TransformNode unlockablePanel in transformsNodes)
        {
            if (
                ((Vector2)unlockablePanel.transform.position - rightSideTouch.position).magnitude < minTouchToRectDist)
            {
                closestTrans = unlockablePanel;
                minTouchToRectDist =
                    ((Vector2) unlockablePanel.transform.position - rightSideTouch.position).magnitude;
            }
        }
        // Focus goes to the winner first, then InvokeNotFocused tells every other node.
        closestTrans.InvokeOnBecameFocused();
        InvokeNotFocused(closestTrans);
    }

    private void InvokeNotFocused(TransformNode closestTrans)
    {
        foreach (var unlockablePanel in transformsNodes)
        {
            if (unlockablePanel != closestTrans)
            {
                unlockablePanel.InvokeOnNoLongerFocused();
            }
        }
    }
    
    private void InvokeNotFocusedAll()
    {
        foreach (var unlockablePanel in transformsNodes)
        {
            unlockablePanel.InvokeOnNoLongerFocused();
        }
    }
}
