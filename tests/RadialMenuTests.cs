/*
 * Tests RadialContainer, which lays four TransformNode children out on a ring, focuses one and
 * enlarges it, and spins the ring when InputManager reports horizontal input. The constructor
 * links each node's neighbours into a cycle and counts onNoneFocused calls. Each test then chooses
 * the starting focus and activates the ring. Move sets the Horizontal axis and has the
 * InputManager found by name process PC input, so an "Input" object must exist first.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class RadialMenuTests : SceneTest
{
    readonly TransformNode[] nodes = new TransformNode[4];
    readonly RadialContainer ring;
    int noneFocused;

    public RadialMenuTests()
    {
        MainCamera();
        var ringObject = Inactive("Ring", new Vector3(960, 540));
        for (int i = 0; i < 4; i++)
        {
            var node = Inactive("N" + i, default, ringObject.transform);
            // Each node's Scaler is a ScaleToTargetScale component on the node itself.
            node.AddComponent<TransformNode>().Scaler = node.AddComponent<ScaleToTargetScale>();
            node.SetActive(true);
            nodes[i] = node.GetComponent<TransformNode>();
        }
        // LeftTransform is the next index and RightTransorm the previous one, wrapped. For node 0
        // that gives left 1 and right (0 + 3) % 4 = 3.
        for (int i = 0; i < 4; i++)
        {
            nodes[i].LeftTransform = nodes[(i + 1) % 4];
            nodes[i].RightTransorm = nodes[(i + 3) % 4];
        }
        var onNoneFocused = new UnityEvent();
        onNoneFocused.AddListener(() => noneFocused++);
        // focusedScale asks for 2, but the tests observe a cap at 1.5.
        ring = ringObject.AddComponent<RadialContainer>().Set("transforms", nodes).Set("focusedScale", new Vector2(2, 2))
            .Set("spinSpeed", 450).Set("radius", 300).Set("directionToFaceAfterPopulating", Vector2.up)
            .Set("onNoneFocused", onNoneFocused);
    }

    static void Move(float x)
    {
        Host.SetAxis("Horizontal", x);
        GameObject.Find("Input").GetComponent<InputManager>().HandlePCInput();
    }

    [Fact]
    public void MoveInputSpinsTheNeighbourToTheFrontAndEnlargesIt()
    {
        // The focus is set before activation, so the ring starts with node 2 focused.
        ring.Set("currrentFocusedNode", nodes[2]);
        new GameObject("Input").AddComponent<InputManager>();
        ring.gameObject.SetActive(true);
        Near(new Vector3(-300, 0), nodes[0].transform.localPosition);
        Assert.True(nodes[2].IsFocused);
        Host.Steps(30);
        // The focused node settles at 1.5, not the requested 2.
        Near(new Vector3(1.5f, 1.5f), nodes[2].transform.localScale);

        // Positive input moves focus to node 2's LeftTransform, (2 + 1) % 4 = 3. After the spin
        // that node sits about 300 above the ring's centre.
        Move(1);
        Host.Steps(15);
        Assert.True(nodes[3].IsFocused);
        Assert.InRange(nodes[3].transform.position.x, 930, 990);
        Assert.InRange(nodes[3].transform.position.y, 830, 850);
        // The spin does not rotate the nodes themselves.
        Near(Vector3.right, nodes[0].transform.right);
        Host.Steps(20);
        Near(new Vector3(1, 1), nodes[2].transform.localScale);
        Near(new Vector3(1.5f, 1.5f), nodes[3].transform.localScale);
        // Because a focus was set before activation, onNoneFocused never fires.
        Assert.Equal(0, noneFocused);
    }

    [Fact]
    public void InputDuringASpinIsIgnoredLeftInputTurnsBackAndTheHelpersSwitchTheNodes()
    {
        new GameObject("Input").AddComponent<InputManager>();
        ring.gameObject.SetActive(true);
        Host.Steps(2);
        // With nothing focused, onNoneFocused has fired twice by the end of the two frames.
        Assert.Equal(2, noneFocused);

        ring.Set("currrentFocusedNode", nodes[2]);
        Move(1);
        // The second input arrives during the spin and is ignored, so focus stops at node 3 rather
        // than node 0.
        Move(1);
        Host.Steps(15);
        Assert.Equal(nodes[3], ring.Get("currrentFocusedNode"));
        Host.Steps(20);
        // Negative input follows RightTransorm, (3 + 3) % 4 = 2, turning back to node 2.
        Move(-1);
        Host.Steps(15);
        Assert.Equal(nodes[2], ring.Get("currrentFocusedNode"));
        Assert.InRange(nodes[2].transform.position.x, 930, 990);

        ring.DisableTransformsExceptFocused();
        Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(nodes, n => n.gameObject.activeSelf));
        ring.EnableAllTransforms();
        // Sets every scale back to 1 at once, without any frames stepped.
        ring.ResetTransformScalesImmediate();
        Near(new Vector3(1, 1), nodes[3].transform.localScale);
        ring.DisableAllTransforms();
        Assert.DoesNotContain(nodes, n => n.gameObject.activeSelf);
    }

    [Fact]
    public void ScalingIsCappedAtMaxScaleAndRunsOneAtATime()
    {
        ring.gameObject.SetActive(true);
        Host.Step();
        // The second call comes while the first scaling is still running and is ignored. The
        // target of 2 is capped at 1.5.
        nodes[0].Scaler.ScaleToTarget(2f);
        nodes[0].Scaler.ScaleToTarget(Vector2.zero);
        Host.Steps(30);
        Near(new Vector3(1.5f, 1.5f), nodes[0].transform.localScale);
    }
}
