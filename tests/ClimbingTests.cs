/*
 * Drives a player up and down a two-waypoint ladder through ClimbMovement and ClimbableDetector,
 * and checks positions, velocities, the detector's event order and when the ladder comes back. The
 * constructor builds the ladder, an inactive player and its climber child, and wires the
 * detector's enter and end events to ClimbMovement methods. Each test places and activates the
 * player with Enter and feeds vertical input with Climb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ClimbingTests : SceneTest, IDisposable
{
    readonly GameObject ladder;
    readonly Transform bottom, top;
    readonly Rigidbody2D body;
    readonly ClimbMovement climb;

    public ClimbingTests()
    {
        // The end-reached flag is static, so it is cleared here; otherwise a previous test's climb
        // would leave it set.
        ClimbableDetector.isEndReached = false;
        ladder = Inactive("Ladder", new Vector3(0, 2));
        bottom = Inactive("Bottom", new Vector3(1, 0)).transform;
        top = Inactive("Top", new Vector3(-1, 4)).transform;
        ladder.layer = 11;
        // A 4 by 6 box around (0, 2) spans x -2 to 2 and y -1 to 5, so both waypoints and both
        // entry points used below lie inside it.
        ladder.AddComponent<BoxCollider2D>().size = new Vector2(4, 6);
        ladder.AddComponent<ClimbableObject>().waypoints = new[] { bottom, top };
        ladder.SetActive(true);
        // The player stays inactive until Enter has moved it, so it first meets the ladder at the
        // point each test chooses.
        var player = Inactive("Player");
        body = player.AddComponent<Rigidbody2D>();
        var climber = Inactive("Climber", default, player.transform);
        climber.AddComponent<Animator>();
        climber.AddComponent<SpriteRenderer>();
        climb = climber.AddComponent<ClimbMovement>().Set("jumpForce", 50).Set("climbableColliderObjects", new[] { ladder });
        // The mask 1 << 11 selects exactly the ladder's layer 11. On reaching the end, the four
        // ClimbMovement listeners are added in the order they are meant to run.
        climber.AddComponent<ClimbableDetector>().Set("detectionPoint", climber.transform).Set("climbableLayer", 1 << 11)
            .Set("onEnterClimbableUnityEvent", Event("enter", climb.SetFirstWaypointPosition))
            .Set("onLeaveClimbableUnityEvent", Event("leave"))
            .Set("onClimbableEndReachedUnityEvent", Event("end", climb.CalculateLeftOrRightSideJump, climb.JumpOnClimbEnd,
                climb.DeactivateClimbableColliders, climb.DelayedColliderReactivation));
        climber.SetActive(true);
    }

    UnityEvent Event(string name, params UnityAction[] actions)
    {
        UnityEvent unityEvent = Log(name);
        foreach (UnityAction action in actions) unityEvent.AddListener(action);
        return unityEvent;
    }

    /// <summary>
    /// xUnit disposes the class after each test, and zeroing the axis keeps held input from
    /// carrying into the next test.
    /// </summary>
    public void Dispose() { Climb(0, 0); }

    void Enter(Vector3 at)
    {
        body.transform.position = at;
        body.gameObject.SetActive(true);
        Host.Step();
    }

    void Climb(float y, int frames)
    {
        Host.SetAxis("Vertical", y);
        // The axis is set before a fresh InputManager handles PC input, so the new value is read
        // before any frame runs; with zero frames only the input is applied.
        new GameObject("Input").AddComponent<InputManager>().HandlePCInput();
        Host.Steps(frames);
    }

    [Fact]
    public void ClimbsToTheEndAndJumpsOff()
    {
        Enter(new Vector3(1, 0.5f));
        Climb(1, 10);
        // After ten frames of upward input, the body sits on the top waypoint and moves left and
        // up at (-1, 1).
        Near(top.position, body.transform.position);
        Near(new Vector3(-1, 1), body.velocity);
        Assert.False(ladder.activeSelf);
        Near(new Vector3(1, 0), bottom.position);
        Assert.Equal(new[] { "enter", "end", "leave" }, log);
        // The ladder stays disabled for twelve more frames and is active again on the thirteenth.
        Host.Steps(12);
        Assert.False(ladder.activeSelf);
        Host.Step();
        Assert.True(ladder.activeSelf);
    }

    [Fact]
    public void ClimbsDownFromTheTopAndBackToTheStart()
    {
        Enter(new Vector3(-1, 3.8f));
        Climb(-1, 2);
        // Two frames of downward input from (-1, 3.8) move the body toward the bottom waypoint, to
        // about (-0.6, 3.04).
        Near(new Vector3(-0.6f, 3.04f), body.transform.position);
        Climb(1, 4);
        // Climbing back up reaches the end and leaves at (1, 1), to the right this time, unlike
        // the (-1, 1) of the other test.
        Near(new Vector3(1, 1), body.velocity);
        Assert.Equal(new[] { "enter", "end", "leave" }, log);
    }
}
