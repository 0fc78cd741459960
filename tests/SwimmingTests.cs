/*
 * Checks WaveMovement's swimming velocity and bursts, and WaterDetector's enter and leave events.
 * The constructor places a 100 by 100 water collider on layer 4 at the origin and gives the
 * swimmer a Rigidbody2D, both components and logging events. It then has a fresh InputManager
 * process a Horizontal axis of 1, so every test starts with rightward input already applied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class SwimmingTests : SceneTest
{
    readonly GameObject swimmer;
    readonly Rigidbody2D body;

    public SwimmingTests()
    {
        var water = new GameObject("Water") { layer = 4 };
        water.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        swimmer = Inactive("Swimmer");
        body = swimmer.AddComponent<Rigidbody2D>();
        // 1 << 4 = 16 selects layer 4, the water's layer. The swimmer's own transform is the
        // detection point.
        swimmer.AddComponent<WaterDetector>().Set("detectionPoint", swimmer.transform).Set("waterLayer", 1 << 4)
            .Set("onEnterWaterUnityEvent", Log("enter")).Set("onLeaveWaterUnityEvent", Log("leave"));
        // Zero damping keeps the in-water velocity from being reduced between frames.
        swimmer.AddComponent<WaveMovement>().Set("dampingInWater", 0).Set("minVelocityMagnitudeToApplyWave", 15)
            .Set("OnBurstBegin", Log("begin")).Set("OnBurstEnd", Log("end"));
        swimmer.SetActive(true);
        Host.SetAxis("Horizontal", 1);
        new GameObject("Input").AddComponent<InputManager>().HandlePCInput();
    }

    [Fact]
    public void InWaterTheVelocityFollowsTheInputAndABurstDoublesItForItsLength()
    {
        Host.Steps(2);
        // An input of 1 gives a velocity of (10, 0).
        Near(new Vector2(10, 0), body.velocity);

        swimmer.GetComponent<WaveMovement>().BurstSpeed();
        Host.Step();
        // The burst doubles the speed to 20.
        Assert.Equal(20, body.velocity.x, 3);
        Host.Step();
        // At 20, above minVelocityMagnitudeToApplyWave of 15, the next frame adds an upward
        // component.
        Assert.True(body.velocity.y > 0);
        Host.Steps(51);
        // Once the burst runs out, the velocity returns to (10, 0). Begin and end are each logged
        // once.
        Near(new Vector2(10, 0), body.velocity);
        Assert.Equal(new[] { "enter", "begin", "end" }, log);
    }

    [Fact]
    public void ABurstStoppedByDisablingEndsItsSpeedToo()
    {
        Host.Step();
        swimmer.GetComponent<WaveMovement>().BurstSpeed();
        // Disabling the swimmer mid-burst ends the burst, so after re-enabling it the speed is
        // back to 10.
        swimmer.SetActive(false);
        swimmer.SetActive(true);
        Host.Step();
        Near(new Vector2(10, 0), body.velocity);
    }

    [Fact]
    public void OutOfWaterItTurnsDownAndTheEventsFireOncePerChange()
    {
        Host.Steps(2);
        // At x 200 the swimmer is outside the water box, which spans -50 to 50.
        swimmer.transform.position = new Vector3(200, 0);
        Host.Steps(3);
        Assert.True(body.velocity.y < 0 && body.velocity.x < 20);
        swimmer.GetComponent<WaveMovement>().AddToDownVelocity(3);
        // AddToDownVelocity takes effect immediately, without a step.
        Assert.True(body.velocity.y < -3);
        swimmer.transform.position = Vector3.zero;
        Host.Steps(2);
        // Each crossing of the water's edge logs exactly one event.
        Assert.Equal(new[] { "enter", "leave", "enter" }, log);
    }
}
