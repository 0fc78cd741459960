/*
 * Checks FollowPath and FollowPathPatrol by logging events. Each point is an InvokeUnityEvent that
 * logs its own name when reached, and the path-end event logs the follower's rounded x. Tests then
 * step the host and compare the order of the log entries. Every field is set while the follower is
 * inactive, and the object is activated last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class FollowPathTests : SceneTest
{

    /// <summary>
    /// Each x becomes a point named P0, P1 and so on, in argument order, placed on the y = 0 line.
    /// </summary>
    List<InvokeUnityEvent> Points(params float[] xs)
    {
        var points = new List<InvokeUnityEvent>();
        foreach (float x in xs)
        {
            string name = "P" + points.Count;
            points.Add(new GameObject(name).AddComponent<InvokeUnityEvent>().Set("unityEvent", Log(name)));
            points[points.Count - 1].transform.position = new Vector3(x, 0);
        }
        return points;
    }

    T Follower<T>(List<InvokeUnityEvent> points, float x) where T : FollowPath
    {
        var follower = Inactive("Follower", new Vector3(x, 0));
        var onPathEnd = new UnityEvent();
        // Rounding the x lets the entry read "end at 2" even when the follower stops slightly off
        // the point.
        onPathEnd.AddListener(() => log.Add("end at " + System.Math.Round(follower.transform.position.x)));
        follower.AddComponent<SpriteRenderer>();
        follower.AddComponent<Animator>();
        var path = follower.AddComponent<T>().Set("transformToMove", follower.transform).Set("points", points)
            .Set("followSpeed", 10).Set("onPathEndInvokeDelay", 0.1f).Set("onPathEnd", onPathEnd);
        follower.SetActive(true);
        return path;
    }

    [Fact]
    public void TheFollowerFiresEachPointOnArrivalAndThePathEndOnce()
    {
        // The follower starts at x = 0 and the points are at 1 and 2, so the final "end at 2"
        // shows that it stopped on the last point.
        var path = Follower<FollowPath>(Points(1, 2), 0);
        path.SetFollowActiveDelayed(0.1f);
        Host.Steps(5);
        // Five steps into the 0.1 second activation delay, the follower has not moved yet.
        Near(Vector3.zero, path.transform.position);
        Host.Steps(40);
        Assert.Equal(new[] { "P0", "P1", "end at 2" }, log);

        // Moving back to the start and resetting the counter together let the same run repeat,
        // with both points and a single path end firing again.
        path.MoveToStartImmediate();
        path.ResetCounter();
        Host.Steps(40);
        Assert.Equal(new[] { "P0", "P1", "end at 2", "P0", "P1", "end at 2" }, log);
    }

    [Fact]
    public void APatrolSwappingItsEndsAtThePathEndGoesBackAndForth()
    {
        // The patrol starts on its first point at -2 and runs to 2. The extra listener swaps the
        // ends at each path end, so the ends logged alternate between 2 and -2.
        var patrol = Follower<FollowPathPatrol>(Points(-2, 2), -2);
        ((UnityEvent)patrol.Get("onPathEnd")).AddListener(() => patrol.SwapPositionsWithDelay());
        patrol.EnableFollowing();
        Host.Steps(90);
        Assert.Equal(new[] { "end at 2", "end at -2", "end at 2" }, log.FindAll(e => e.StartsWith("end")));

        // After the swaps, resetting the waypoints puts point 0 back at -2.
        patrol.ResetWaypointPositions();
        Near(new Vector3(-2, 0), ((List<InvokeUnityEvent>)patrol.Get("points"))[0].transform.position);
        var sprite = patrol.GetComponent<SpriteRenderer>();
        var player = new GameObject("Player").transform;
        player.position = new Vector3(-10, 0);
        // The player at -10 is behind the patrol, so the sprite flips. The player at 10 is in
        // front and leaves it unflipped.
        patrol.FlipSpriteIfBehind(player);
        Assert.True(sprite.flipX);
        // One step is enough for the delayed unflip and for the "Run" state that is checked at the
        // end.
        patrol.FlipSpriteAndPlayRunAnimationWithDelay();
        Host.Step();
        Assert.False(sprite.flipX);
        player.position = new Vector3(10, 0);
        patrol.FlipSpriteIfBehind(player);
        Assert.False(sprite.flipX);
        Assert.Equal("Run", patrol.GetComponent<Animator>().playedState);
    }
}
