/*
 * Checks FollowTagWithinRange on a "Bat" body following a Player-tagged "Fox". The follower's
 * three Unity events each log their own name, so comparing the log with the events array checks
 * their order. The tests move the target in and out of range, or call the stop and enable methods,
 * and count the log entries after set numbers of steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class FollowTagTests : SceneTest
{
    static readonly string[] events = { "onFollowStartUnityEvent", "onReturnToPositionStartUnityEvent", "onReturnToPositionEndUnityEvent" };
    readonly FollowTagWithinRange follower;
    readonly Transform target;

    public FollowTagTests()
    {
        target = new GameObject("Fox") { tag = "Player" }.transform;
        target.position = new Vector3(2, 0);
        target.gameObject.AddComponent<BoxCollider2D>();
        var bat = Inactive("Bat");
        bat.AddComponent<Rigidbody2D>();
        // Range 3 starts a follow, and a distance past 5 counts as out of range. The cooldown of
        // 0.5 delays following again after a return.
        follower = bat.AddComponent<FollowTagWithinRange>().Set("range", 3).Set("outOfRangeDistance", 5).Set("followSpeed", 2)
            .Set("damping", 0.02f).Set("cooldown", 0.5f).Set("tagsToFollow", new[] { "Enemy", "Player" });
        bat.SetActive(true);
        // Each listener logs the event name it was attached to.
        foreach (string name in events) ((UnityEvent)follower.Get(name)).AddListener(() => log.Add(name));
    }

    [Fact]
    public void FollowsAndReturnsOutOfRangeAfterCooldown()
    {
        Host.Steps(2);
        // The target is 2 units to the right, within range 3, so the body moves right at the
        // follow speed of 2.
        Near(new Vector3(2, 0), follower.GetComponent<Rigidbody2D>().velocity);
        // At x = 20 the target is past the out-of-range distance of 5. This sends the bat back to
        // its start, and all three events fire in order.
        target.position = new Vector3(20, 0);
        Host.Steps(30);
        Assert.Equal(events, log);
        Near(Vector3.zero, follower.transform.position);
        target.position = new Vector3(2, 0);
        // After 20 steps the cooldown still blocks a new follow. After 10 more steps a fourth
        // event appears.
        Host.Steps(20);
        Assert.Equal(3, log.Count);
        Host.Steps(10);
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void IgnoresUntaggedStopEnableAndMoveBack()
    {
        target.position = new Vector3(10, 0);
        // An untagged collider at the bat's own position must not start a follow. Only the tags
        // Enemy and Player count.
        new GameObject("Stone").AddComponent<BoxCollider2D>();
        Host.Steps(2);
        Assert.Empty(log);
        target.position = new Vector3(2, 0);
        Host.Steps(5);
        // Stopping partway through a follow still runs the full return sequence back to the
        // origin.
        follower.StopFollowing();
        Host.Steps(60);
        Assert.Equal(events, log);
        Near(Vector3.zero, follower.transform.position);
        follower.EnableFollowing();
        Host.Steps(10);
        Assert.Equal(4, log.Count);
        follower.MoveBackImmediate();
        Near(Vector3.zero, follower.transform.position);
    }
}
