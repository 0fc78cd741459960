/*
 * Checks Platform moving its base child through points, the point events, the index saved under a
 * per-scene PlayerPrefs key, and restoring on activation. It also checks a walker that rides the
 * platform through PlatformDetector and MovementParallelToSurface. Each point logs its name on
 * arrival and its name plus " down" on its going-down event. Tests step the host and compare the
 * log and the base position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class PlatformTests : SceneTest
{
    /// <summary>
    /// The key depends only on the scene name, so every platform built in a test reads and writes
    /// the same saved index.
    /// </summary>
    static string Key { get { return SceneManager.GetActiveScene().name + "PlatformCurrentIndex"; } }

    Point At(string name, float y)
    {
        var point = new Point { PointTransform = new GameObject(name).transform };
        point.PointTransform.position = new Vector3(0, y);
        // Log supplies a Unity event that adds the given text to the shared log.
        point.OnPointReachedUnityEvent = Log(name);
        point.OnPointReachedGoingDownUnityEvent = Log(name + " down");
        return point;
    }

    Platform Build(bool loops, params float[] heights)
    {
        return Build(loops, false, -1, heights);
    }

    Platform Build(bool loops, bool resets, int savedIndex, params float[] heights)
    {
        var gameObject = Inactive("Platform", new Vector3(0, heights[0]));
        // The saved index is written before activation, so the platform can read it when it
        // starts. A negative index leaves the stored value as it is.
        if (savedIndex >= 0) PlayerPrefs.SetInt(Key, savedIndex);
        var platformBase = Inactive("Base", default, gameObject.transform);
        platformBase.SetActive(true);
        var points = new List<Point>();
        for (int i = 0; i < heights.Length; i++) points.Add(At("P" + i, heights[i]));
        var platform = gameObject.AddComponent<Platform>().Set("points", points).Set("moveSpeed", 1)
            .Set("loopsThroughPoints", loops).Set("resetsOnAwake", resets);
        platform.PlatformBase = platformBase.transform;
        gameObject.SetActive(true);
        return platform;
    }

    [Fact]
    public void MovePointsCarriesTheBaseThroughEachPointAndSavesTheIndex()
    {
        Platform platform = Build(true, 0, 5, 10);
        int ends = 0;
        platform.onMoveEnd += () => ends++;

        platform.MovePoints(2);
        Host.Steps(60);
        Assert.Equal(new[] { "P1" }, log);
        Host.Steps(60);

        // Two 60-step stretches carry the base from 0 through 5 to 10. The move end fires once,
        // and index 2 is saved.
        Near(new Vector3(0, 10), platform.PlatformBase.position);
        Assert.Equal(new[] { "P1", "P2" }, log);
        Assert.Equal(1, ends);
        Assert.Equal(2, PlayerPrefs.GetInt(Key));

        platform.MovePoints(1);
        platform.gameObject.SetActive(false);
        platform.gameObject.SetActive(true);
        // Turning the object off and on between requests still lets the second request reach P1.
        platform.MovePoints(1);
        Host.Steps(60);
        Assert.Equal("P1", log[2]);
    }

    [Fact]
    public void LoopingWrapsToTheFirstPointAndBackAndForthTurnsAtTheEnd()
    {
        Platform looping = Build(true, 0, 5);
        looping.MovePoints(2);
        Host.Steps(120);
        // With looping on, the second move from P1 wraps to P0 instead of stopping.
        Assert.Equal(new[] { "P1", "P0" }, log);

        log.Clear();
        Platform backAndForth = Build(false, 0, 5, 10);
        backAndForth.MovePoints(2);
        Host.Steps(120);
        backAndForth.MovePoints(1);
        Host.Steps(60);
        backAndForth.MovePoints(0);
        backAndForth.MovePoints(2);
        Host.Steps(120);
        backAndForth.MovePoints(2);
        Host.Steps(120);
        // Without looping, the base turns back at the last point. Moves heading down also fire the
        // " down" events, and the base ends on P1 at height 5.
        Assert.Equal(new[] { "P1", "P2", "P2 down", "P1", "P1 down", "P1 down", "P1 down", "P0", "P0 down", "P1", "P2", "P1", "P1 down" }, log);
        Near(new Vector3(0, 5), backAndForth.PlatformBase.position);
    }

    [Fact]
    public void TheSavedIndexIsRestoredOnAwakeUnlessItResetsAndMoveToPointGoesStraightThere()
    {
        // With the saved index 2 and no reset, the base starts on the third point at height 10.
        Platform restored = Build(true, false, 2, 0, 5, 10);
        Near(new Vector3(0, 10), restored.PlatformBase.position);
        // With resetsOnAwake set, the same saved index is ignored and the base stays at the first
        // point.
        Platform reset = Build(false, true, 2, 0, 5, 10);
        Near(Vector3.zero, reset.PlatformBase.position);

        reset.MoveToFurthestPointFromStart();
        Host.Steps(60);
        Near(new Vector3(0, 10), reset.PlatformBase.position);
        // The shared key now holds index 2, written by the reset platform's move.
        Assert.Equal(2, PlayerPrefs.GetInt(Key));
        reset.MovePoints(1);
        Host.Steps(60);
        restored.MoveToClosestPointFromStart();
        Host.Steps(60);
        Near(Vector3.zero, restored.PlatformBase.position);
        Assert.Equal(new[] { "P2", "P2 down", "P1", "P1 down", "P0" }, log);
    }

    /// <summary>
    /// Builds an active walker with ground and platform detection, jumping and surface movement.
    /// The two friction materials are returned so tests can check which one the body is using.
    /// </summary>
    static GameObject Walker(Vector3 position, out PhysicsMaterial2D low, out PhysicsMaterial2D high)
    {
        low = new PhysicsMaterial2D();
        high = new PhysicsMaterial2D();
        var walker = Inactive("Walker", position);
        walker.AddComponent<Rigidbody2D>();
        walker.AddComponent<InputManager>();
        walker.AddComponent<GroundDetector>().groundDetectPoint = walker.transform;
        // A radius of 4 around the walker finds platform colliders on layer 10, the layer the
        // tests give each base.
        walker.AddComponent<PlatformDetector>().Set("detectionPoint", walker.transform).Set("detectionRadius", 4)
            .Set("platformLayerMask", (LayerMask)(1 << 10));
        walker.AddComponent<PlatformerJump>();
        walker.AddComponent<MovementParallelToSurface>().Set("lowFrictionMaterial", low).Set("highFrictionMaterial", high)
            .Set("detachesFromParentOnMoveEnabled", true);
        walker.SetActive(true);
        return walker;
    }

    [Fact]
    public void AWalkerPushingTowardThePlatformRidesItAndWalksAgainAtItsMoveEnd()
    {
        Platform platform = Build(true, 3, 8);
        var deck = platform.PlatformBase.gameObject;
        deck.layer = 10;
        deck.AddComponent<BoxCollider2D>();
        GameObject walker = Walker(new Vector3(1, 0), out PhysicsMaterial2D low, out PhysicsMaterial2D high);
        Host.SetAxis("Vertical", 1);
        walker.GetComponent<InputManager>().HandlePCInput();

        Host.Steps(3);
        // Pressing toward the platform parents the walker to the base and switches the body to
        // high friction.
        Assert.Equal(platform.PlatformBase, walker.transform.parent);
        Assert.Equal(high, walker.GetComponent<Rigidbody2D>().sharedMaterial);
        Host.Steps(10);
        Near(new Vector3(0, -3), walker.transform.localPosition);

        Host.Steps(50);
        Assert.Null(walker.transform.parent);
        // The walker keeps its (0,-3) offset while riding. When the base stops at 8 it is detached
        // at 5 and returned to low friction.
        Near(new Vector3(0, 5), walker.transform.position);
        Assert.Equal(low, walker.GetComponent<Rigidbody2D>().sharedMaterial);
    }

    [Fact]
    public void TheDetectorKeepsTheFirstPlatformWhileInContact()
    {
        Platform first = Build(true, 1), second = Build(true, 2);
        foreach (Platform platform in new[] { first, second })
        {
            platform.PlatformBase.gameObject.layer = 10;
            platform.PlatformBase.gameObject.AddComponent<BoxCollider2D>();
        }
        var detector = Walker(Vector3.zero, out _, out _).GetComponent<PlatformDetector>();
        Host.Step();
        // Both bases are within reach, and the first one found becomes the current platform.
        Assert.Equal(first, detector.CurrentPlatform);

        first.PlatformBase.gameObject.SetActive(false);
        Host.Step();
        // While the second base is still detected, the current platform stays the first one, even
        // though its base is inactive.
        Assert.Equal(first, detector.CurrentPlatform);
        second.PlatformBase.gameObject.SetActive(false);
        Host.Step();
        Assert.False(detector.IsTouchingPlatform);
        Assert.Null(detector.CurrentPlatform);
    }
}
