/*
 * Tests ChooseClosestTransform, which focuses the TransformNode nearest a touch, and
 * DetectTouchOnRect, which fires events when a touch lands in a RectTransform. The nodes stand at
 * x 1200 and 1700 with the chooser's centre at 1440, and every touch is made at y 560. On appends
 * names to a local string so the order of events can be compared as text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TouchRectTests : SceneTest
{
    readonly TransformNode[] nodes = new TransformNode[2];
    readonly ChooseClosestTransform chooser;
    /// <summary>
    /// Hides SceneTest's log list; the tests here compare concatenated names instead.
    /// </summary>
    string log = "";

    public TouchRectTests()
    {
        MainCamera();
        var centre = Inactive("Chooser", new Vector3(1440, 540));
        for (int i = 0; i < 2; i++)
        {
            nodes[i] = Inactive("Node", new Vector3(1200 + 500 * i, 540)).AddComponent<TransformNode>();
            nodes[i].gameObject.SetActive(true);
        }
        // With requireMinDistanceFromRect on, a touch within minDistance 100 of the centre
        // unfocuses every node.
        chooser = centre.AddComponent<ChooseClosestTransform>().Set("transformsNodes", nodes.ToList()).Set("requireMinDistanceFromRect", true)
            .Set("minDistance", 100).Set("centerTrans", centre.transform);
        centre.SetActive(true);
    }

    /// <summary>
    /// A touch is set before each step. A step without SetTouches counts as lifted, as the release
    /// test shows.
    /// </summary>
    static void Touch(float x, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.SetTouches(new Touch { position = new Vector2(x, 560) });
            Host.Step();
        }
    }

    void Focused(bool left, bool right)
    {
        Assert.Equal(new[] { left, right }, nodes.Select(n => n.IsFocused));
    }

    UnityEvent On(string name)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => log += name);
        return unityEvent;
    }

    [Fact]
    public void ARightSideTouchFocusesTheNearestNodeAndUnfocusesTheOthers()
    {
        // 1250 is 50 from node 0 and 450 from node 1, so node 0 is focused.
        Touch(1250);
        Focused(true, false);
        Touch(1750);
        Focused(false, true);
        // With right-side detection, the minimum distance and the centre all switched off, a touch
        // at 300 focuses node 0, which is 900 away against 1400 for node 1.
        chooser.Set("detectOnRightSide", false).Set("requireMinDistanceFromRect", false).Set("centerTrans", null);
        Touch(300);
        Focused(true, false);
    }

    [Fact]
    public void LeftSideTouchesChangeNothingAndOneNearTheCentreUnfocusesAll()
    {
        Touch(1250);
        // With the default settings, a left-side touch changes nothing.
        Touch(300);
        Focused(true, false);
        // 1450 is only 10 from the centre at 1440, inside minDistance, so no node stays focused.
        Touch(1450);
        Focused(false, false);
    }

    void TouchArea()
    {
        var area = Inactive("Area", new Vector3(900, 540));
        // Centred at (900, 540) and 200 wide, the area spans x 800 to 1000 and y 440 to 640.
        area.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        area.AddComponent<DetectTouchOnRect>().Set("rectTransform", area.transform).Set("onDetectUnityEvent", On("detect "))
            .Set("onReleaseUnityEvent", On("release"));
        area.SetActive(true);
    }

    [Fact]
    public void ARightSideTouchInTheRectFiresDetectOnceAndLiftingItFiresRelease()
    {
        TouchArea();
        // A touch at 990 is inside the area. Held for three frames, it fires detect only once.
        Touch(990, 3);
        Assert.Equal("detect ", log);
        Host.Step();
        Assert.Equal("detect release", log);
    }

    [Fact]
    public void TouchesOnTheLeftOrOutsideTheRectFireNothing()
    {
        TouchArea();
        // 850 is inside the area but on the left side; 1200 is on the right side but past 1000,
        // outside the area.
        Touch(850);
        Touch(1200);
        Host.Step();
        Assert.Equal("", log);
    }
}
