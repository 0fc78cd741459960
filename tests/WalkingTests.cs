/*
 * Tests MovementParallelToSurface, GroundDetector and PlatformerJump on a 45° slope through the
 * origin. The slope is an edge collider on layer 9, and the walker starts at the origin with
 * speeds 4 and 8 and low- and high-friction materials. Walk sets the Horizontal axis, has the
 * InputManager process it and steps one frame. Dispose sets the axis back to 0, so no input is
 * left over for the next test.
 */
using System;
using UnityEngine;
using Xunit;

public class WalkingTests : SceneTest, IDisposable
{
    readonly PhysicsMaterial2D low = new PhysicsMaterial2D(), high = new PhysicsMaterial2D();
    /// <summary>
    /// A speed of 4 along the 45° slope gives 4 / √2 ≈ 2.828427 in each component.
    /// </summary>
    readonly Vector3 upSlope = new Vector3(2.828427f, 2.828427f);
    readonly InputManager input;
    readonly Rigidbody2D body;
    readonly MovementParallelToSurface movement;

    public WalkingTests()
    {
        var slope = Inactive("Slope");
        slope.layer = 9;
        slope.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-20, -20), new Vector2(20, 20) };
        slope.SetActive(true);
        var walker = Inactive("Walker");
        body = walker.AddComponent<Rigidbody2D>();
        walker.AddComponent<GroundDetector>().Set("groundDetectPoint", walker.transform).Set("groundLayerMask", 1 << 9);
        walker.AddComponent<PlatformerJump>();
        movement = walker.AddComponent<MovementParallelToSurface>().Set("moveSpeed", 4).Set("sprintSpeed", 8)
            .Set("canSPrint", true).Set("lowFrictionMaterial", low).Set("highFrictionMaterial", high);
        walker.SetActive(true);
        input = new GameObject("Input").AddComponent<InputManager>();
    }

    public void Dispose() { Walk(0); }

    void Walk(float x)
    {
        Host.SetAxis("Horizontal", x);
        input.HandlePCInput();
        Host.Step();
    }

    [Fact]
    public void WalksUpTheSlopeStopsAndObeysDisableEnableAndMoveToPoint()
    {
        Walk(1);
        Host.Steps(10);
        Near(upSlope, body.velocity);
        // The low-friction material is used while moving and the high-friction one when standing
        // still.
        Assert.Equal(low, body.sharedMaterial);
        Walk(0);
        Near(Vector3.zero, body.velocity);
        Assert.Equal(high, body.sharedMaterial);
        Walk(1);
        // Disabling stops the walker and switches to high friction even with input held. Enabling
        // restores low friction at once and the velocity on the next frame.
        movement.DisableMovement();
        Host.Step();
        Near(Vector3.zero, body.velocity);
        Assert.Equal(high, body.sharedMaterial);
        movement.EnableMovement();
        Assert.Equal(low, body.sharedMaterial);
        Host.Step();
        Near(upSlope, body.velocity);
        // The Input object sits at the origin, and MoveToPoint puts the walker there immediately.
        movement.MoveToPoint(input.transform);
        Near(Vector3.zero, body.transform.position);
    }

    [Fact]
    public void DoubleTapSprintsUntilRelease()
    {
        MainCamera();
        var rect = Inactive("MoveRect", new Vector3(100, 100)).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(100, 100);
        // The rect spans x 50 to 150 around (100, 100). A second Began within 0.3 seconds counts
        // as a double tap.
        input.Set("moveRect", rect).Set("maxTimeForDoubleTap", 0.3f).isMazuMovable(true);
        Host.Steps(20);
        // Began touches land inside the rect at x 100; later phases sit to its right at x 250,
        // steering right.
        void Tap(TouchPhase phase)
        {
            Host.SetTouches(new Touch { position = new Vector2(phase == TouchPhase.Began ? 100 : 250, 100), phase = phase });
            Host.Step();
        }
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved }) Tap(phase);
        // Sprint speed 8 is twice moveSpeed, so the velocity is twice upSlope.
        Near(upSlope * 2, body.velocity);
        // Ending the touch stops the sprint, and ordinary input gives normal speed again.
        Tap(TouchPhase.Ended);
        Walk(1);
        Near(upSlope, body.velocity);
    }

    [Fact]
    public void JumpsAndAirControl()
    {
        // At y 5 the walker is above the slope and not grounded, so Jump does nothing while
        // JumpEvenIfNotGrounded jumps anyway.
        body.transform.position = new Vector3(0, 5);
        Walk(1);
        var jump = body.GetComponent<PlatformerJump>();
        jump.Jump();
        Assert.False(jump.IsJumping);
        jump.JumpEvenIfNotGrounded();
        Host.Steps(24);
        Near(new Vector3(0, 1.5f), body.velocity);
        Host.Steps(30);
        Near(new Vector3(0, 3), body.velocity);
        // Once the walker is falling, the held input sets x to moveSpeed 4 and y stays at -1.
        body.velocity = Vector2.down;
        Host.Step();
        Near(new Vector3(4, -1), body.velocity);
    }
}
