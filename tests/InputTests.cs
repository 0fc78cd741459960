/*
 * Checks InputManager's static events and direction properties. Touch input runs through a 100 by
 * 100 move rect at (200,200). Keyboard and gamepad axes and buttons are handled by direct calls.
 * Every event is subscribed to log a short word, and each test compares the words since the last
 * check.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class InputTests : SceneTest, IDisposable
{
    readonly InputManager input;

    public InputTests()
    {
        MainCamera();
        var rect = Inactive("MoveRect", new Vector3(200, 200)).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(100, 100);
        var gameObject = Inactive("Input", new Vector3(1, 0));
        input = gameObject.AddComponent<InputManager>().Set("moveRect", rect).Set("maxTimeForDoubleTap", 0.3f);
        gameObject.SetActive(true);
        input.isMazuMovable(true);
        // These handlers stay on InputManager's static events after the test object is gone, which
        // is why Dispose clears them.
        InputManager.OnInitialHit += () => log.Add("hit");
        InputManager.OnDragThresholdReached += () => log.Add("drag");
        InputManager.OnInputThresholdReached += () => log.Add("input");
        InputManager.OnMove += () => log.Add("move");
        InputManager.OnMoveDoubleTap += () => log.Add("double");
        InputManager.OnMoveRelease += () => log.Add("release");
        InputManager.OnLastHitRelease += () => log.Add("last");
        InputManager.OnRangedAttackHit += () => log.Add("fire");
        InputManager.OnRangedAttackRelease += () => log.Add("fireUp");
        InputManager.OnMeleeAttackHit += () => log.Add("melee");
        InputManager.OnSpecial += () => log.Add("special");
        InputManager.OnInteract += () => log.Add("interact");
        Host.Steps(20);
    }

    public void Dispose()
    {
        // Field-like static events keep their delegates in private static fields. Setting every
        // such field to null removes this test's handlers along with any other static state.
        foreach (FieldInfo field in typeof(InputManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) field.SetValue(null, null);
    }

    // Each touch is a phase letter (Began, Moved, Stationary, Ended) and an x in pixels, one per frame.
    static void Touch(string touches)
    {
        foreach (string touch in touches.Split(' '))
        {
            // IndexOf turns the letter into its position in "BMSE", which matches TouchPhase
            // values 0 to 3. The y coordinate always stays at 200, inside the rect.
            Host.SetTouches(new Touch { position = new Vector2(int.Parse(touch.Substring(1)), 200), phase = (TouchPhase)"BMSE".IndexOf(touch[0]) });
            Host.Step();
        }
    }

    void Logged(string expected)
    {
        // Clearing after each comparison means each call checks only the events since the previous
        // one.
        Assert.Equal(expected, string.Join(" ", log));
        log.Clear();
    }

    [Fact]
    public void DragFromTheMoveRectSteersUntilRelease()
    {
        Touch("B200 M275");
        // A 75 pixel drag from the touch start gives a direction of half length. The later 300
        // pixel drag is capped at length 1.
        Near(new Vector3(0.5f, 0), InputManager.CurrentMoveDirection);
        Touch("M500 M520");
        Near(Vector3.right, InputManager.CurrentMoveDirection);
        Touch("E700");
        Near(Vector3.zero, InputManager.CurrentMoveDirection);
        Logged("hit input drag input input last release");
    }

    [Fact]
    public void DeadZoneDoubleTapOffRectAndNotMovable()
    {
        // Coming back to 30 pixels from the start gives a zero direction, as in a dead zone.
        Touch("B200 M275 M230");
        Near(Vector3.zero, InputManager.CurrentMoveDirection);
        // The second tap begins soon after the first ends, within the 0.3 second limit, so
        // "double" is logged.
        Touch("E230 B200 E200");
        Logged("hit input last release hit double last release");
        Host.Steps(20);
        // The 20 steps before this make the next tap too late to be a double. The touch starting
        // at x = 400 lies outside the rect and logs nothing.
        Touch("B200 E200 B400 M500");
        input.isMazuMovable(false);
        // Once movement is turned off, a touch in the rect logs only the hit.
        Touch("B200");
        Logged("hit last release hit");
    }

    [Fact]
    public void KeysAndGamepadMoveAimFireAndSwitchTheControllerFlag()
    {
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        input.HandlePCInput();
        // Both axes at 1 give the normalised diagonal (1,1)/√2.
        Near(new Vector3(0.70710677f, 0.70710677f), InputManager.CurrentMoveDirection);
        var reticle = new GameObject("Reticle").transform;
        reticle.position = new Vector3(4, 4);
        InputManager.SetReticle(reticle);
        InputManager.IsUsingController = false;
        Host.SetAxis("AimHorizontal", 1);
        Host.SetAxis("MoveHorizontal", -2);
        foreach (string button in new[] { "Fire1", "Fire2", "Fire3", "Interact" }) Host.PressButton(button);
        input.HandleGamepadInput();
        Assert.True(InputManager.IsUsingController);
        Near(Vector3.left, InputManager.CurrentMoveDirection);
        // The aim is the reticle at (4,4) minus the manager at (1,0), giving (3,4). The melee
        // direction is that vector divided by its length 5, giving (0.6,0.8).
        Near(new Vector3(3, 4), InputManager.CurrentAimDirection);
        Near(new Vector3(0.6f, 0.8f), InputManager.MeleeAttackDirection);
        Host.Step();
        Host.ReleaseButton("Fire1");
        Host.SetAxis("MoveHorizontal", 0);
        Host.SetAxis("AimHorizontal", 0);
        Host.SetAxis("MouseX", 1);
        // With the gamepad axes back at zero and the mouse moving, the controller flag is cleared.
        input.HandleGamepadInput();
        Assert.False(InputManager.IsUsingController);
        input.Interact();
        // The four buttons log in the order pressed. Releasing Fire1 adds "fireUp", and the direct
        // Interact call adds a final "interact".
        Logged("input move input move fire melee special interact fireUp interact");
    }
}
