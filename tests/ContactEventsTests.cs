/*
 * Builds trigger and collision walls that log "name+" on enter and "name-" on exit, then sends a
 * box body through them and back and compares the joined log. The body is tagged Player only for
 * the return pass, which separates the tag-checked walls from the once-only ones.
 */
using UnityEngine;
using Xunit;

public class ContactEventsTests : LogTest
{
    void Wall(string name, bool trigger, bool tagCheck = false, bool once = false)
    {
        var wall = Inactive(name);
        wall.AddComponent<BoxCollider2D>().isTrigger = trigger;
        string kind = trigger ? "trigger" : "collision";
        var events = trigger ? (MonoBehaviour)wall.AddComponent<TriggerEvents>() : wall.AddComponent<CollisionEvents>();
        events.Set("onEnter", Log(name + "+")).Set("onExit", Log(name + "-")).Set("tagCheck", tagCheck)
            .Set("tagsToCheck", new[] { "Player" }).Set(kind + "EnterOnlyOnce", once).Set(kind + "ExitOnlyOnce", once);
        wall.SetActive(true);
    }

    void PassThroughAndBack()
    {
        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(-2, 0);
        ball.AddComponent<BoxCollider2D>();
        var body = ball.AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(10, 0);
        Host.Steps(30);
        // The tag changes only between passes, so the first pass is untagged and the return pass
        // is tagged Player.
        ball.tag = "Player";
        body.velocity = new Vector2(-10, 0);
        Host.Steps(30);
    }

    [Fact]
    public void ABodyMovingThroughWallsFiresEnterAndExitEachTime()
    {
        Wall("C", false);
        Wall("T", true);
        PassThroughAndBack();
        Assert.Equal("C+ T+ C- T- C+ T+ C- T-", string.Join(" ", log));
    }

    [Fact]
    public void TheTagCheckLetsOnlyListedTagsThroughAndOnceOnlyFiresOnce()
    {
        Wall("c", false, true);
        Wall("t", true, true);
        Wall("C", false, false, true);
        Wall("T", true, false, true);
        PassThroughAndBack();
        // Once-only walls fire only on the first pass and tag-checked walls only on the tagged
        // return pass, so the capitals come first and the lower case last.
        Assert.Equal("C+ T+ C- T- c+ t+ c- t-", string.Join(" ", log));
    }
}
