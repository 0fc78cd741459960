/*
 * Drives GridPathManager with simulated touches over a 4 by 3 grid of colliders spanning x -1 to 2
 * and y -1 to 1. Red goals sit at (-1,0) and (2,0), blue goals at (0,1) and (0,-1), and plain
 * points fill the other cells. Each goal owns a child line with a LineRenderer and an
 * EdgeCollider2D, plus an UnlockableObject. The tests read line lengths and unlock flags to check
 * how paths are drawn.
 */
using UnityEngine;
using Xunit;

public class GridPathTests : SceneTest
{
    readonly GridPathCreator red, redEnd, blue, blueEnd;

    public GridPathTests()
    {
        MainCamera();
        var input = Inactive("Input").AddComponent<InputManager>().Set("moveRect", new GameObject("Move").AddComponent<RectTransform>());
        input.gameObject.SetActive(true);
        input.isMazuMovable(true);
        var finger = Inactive("Finger");
        finger.AddComponent<Rigidbody2D>();
        finger.AddComponent<BoxCollider2D>().Set("isTrigger", true).Set("size", new Vector2(0.2f, 0.2f));
        // The finger finds goals through layer 10 and existing lines through layer 11. These are
        // the same layers that Goal assigns.
        finger.AddComponent<GridPathManager>().Set("goalPointLayer", 1 << 10).Set("lineLayer", 1 << 11).Set("detectionRadius", 0.2f);
        finger.SetActive(true);
        red = Goal("Red", -1, 0);
        redEnd = Goal("Red", 2, 0);
        blue = Goal("Blue", 0, 1);
        blueEnd = Goal("Blue", 0, -1);
        foreach (var (x, y) in new[] { (-1, -1), (-1, 1), (0, 0), (1, -1), (1, 0), (1, 1), (2, -1), (2, 1) })
            Box(Inactive("Point", new Vector3(x, y))).gameObject.SetActive(true);
    }

    static BoxCollider2D Box(GameObject point)
    {
        return point.AddComponent<BoxCollider2D>().Set("size", new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// The object name joins colour and coordinates, so each goal is distinct. The tag holds the
    /// colour, which is what lets the two ends of a pair match.
    /// </summary>
    static GridPathCreator Goal(string colour, float x, float y)
    {
        var goal = Inactive(colour + x + y, new Vector3(x, y));
        goal.tag = colour;
        goal.layer = 10;
        Box(goal);
        var line = Inactive("Line", goal.transform.position, goal.transform);
        line.layer = 11;
        line.SetActive(true);
        var creator = goal.AddComponent<GridPathCreator>().Set("lineRenderer", line.AddComponent<LineRenderer>())
            .Set("edgeCollider", line.AddComponent<EdgeCollider2D>());
        goal.AddComponent<UnlockableObject>();
        goal.SetActive(true);
        return creator;
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        // Grid coordinates become screen pixels at 108 pixels per unit around (960,540), the
        // mapping the scene camera is expected to give. Two steps let each touch be processed.
        Host.SetTouches(new Touch { phase = phase, position = new Vector2(960 + 108 * x, 540 + 108 * y) });
        Host.Steps(2);
    }

    static int Length(GridPathCreator path) { return path.GetComponentInChildren<LineRenderer>().positionCount; }

    static bool Unlocked(GridPathCreator path) { return path.GetComponent<UnlockableObject>().IsUnlocked; }

    [Fact]
    public void DraggingFromAGoalThroughTheGridToItsMatchUnlocksBothEnds()
    {
        Touch(TouchPhase.Began, -1, 0);
        Touch(TouchPhase.Moved, 0, 0);
        Touch(TouchPhase.Moved, 1, 0);
        Assert.False(Unlocked(red));
        Touch(TouchPhase.Moved, 2, 0);

        var line = red.GetComponentInChildren<LineRenderer>();
        Assert.Equal(4, line.positionCount);
        Near(new Vector3(0, 0), line.GetPosition(1));
        Near(new Vector3(2, 0), line.GetPosition(3));
        // Edge collider points are local to the line, which sits on the red start at (-1,0). So
        // the world point (2,0) is stored as (3,0).
        Near(new Vector3(3, 0), red.GetComponentInChildren<EdgeCollider2D>().points[3]);
        Assert.True(Unlocked(red) && Unlocked(redEnd));
        Assert.False(Unlocked(blue));

        // Starting a new touch on a goal that already has a path clears that path back to one
        // point and locks both ends again.
        Touch(TouchPhase.Began, 2, 0);
        Assert.Equal(1, Length(red));
        Assert.False(Unlocked(red) || Unlocked(redEnd));
    }

    [Fact]
    public void OnlyNeighboursExtendTheStartClearsTheReleaseEndsAndACrossingClearsTheOtherColour()
    {
        // A touch that starts on a plain point rather than a goal draws nothing.
        Touch(TouchPhase.Began, 1, 1);
        Touch(TouchPhase.Moved, 1, 0);
        Assert.Equal(1, Length(red));

        Touch(TouchPhase.Began, -1, 0);
        Touch(TouchPhase.Moved, 0, 0);
        // (1,1) is diagonal to (0,0), not a neighbour, so the line stays at 2 points until (1,0)
        // is reached.
        Touch(TouchPhase.Moved, 1, 1);
        Assert.Equal(2, Length(red));
        Touch(TouchPhase.Moved, 1, 0);
        Assert.Equal(3, Length(red));
        // Dragging back onto the start goal clears the line to its first point.
        Touch(TouchPhase.Moved, -1, 0);
        Assert.Equal(1, Length(red));

        Touch(TouchPhase.Moved, 0, 0);
        Touch(TouchPhase.Moved, 1, 0);
        Touch(TouchPhase.Ended, 1, 0);
        // After release, further moves no longer extend the path.
        Touch(TouchPhase.Moved, 1, 1);
        Assert.Equal(3, Length(red));

        Touch(TouchPhase.Began, 0, 1);
        // The blue drag crosses (0,0), which the red line passes through, so red is cleared to one
        // point while blue goes on to its other end.
        Touch(TouchPhase.Moved, 0, 0);
        Assert.Equal(1, Length(red));
        Touch(TouchPhase.Moved, 0, -1);
        Assert.Equal(3, Length(blue));
        Assert.True(Unlocked(blue) && Unlocked(blueEnd));
    }
}
