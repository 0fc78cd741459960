/*
 * Checks that MoveBackAndForth starts left at speed 5, turns right after passing 1 unit from its
 * centre, and starts left again immediately after ResetMovement.
 */
using UnityEngine;
using Xunit;

public class MoveBackAndForthTests : SceneTest
{
    [Fact]
    public void TurnsBackOnEitherSideAndResetMovement()
    {
        var gameObject = Inactive("Mover");
        var body = gameObject.AddComponent<Rigidbody2D>();
        var mover = gameObject.AddComponent<MoveBackAndForth>().Set("distanceFromCenter", 1).Set("startsRight", false);
        gameObject.SetActive(true);
        Host.Step();
        Near(Vector3.left * 5, body.velocity);
        Host.Steps(10);
        Near(Vector3.right * 5, body.velocity);
        // Reset sets the leftward speed at once, without waiting for a physics step.
        mover.ResetMovement();
        Near(Vector3.left * 5, body.velocity);
        Host.Steps(25);
        Near(Vector3.left * 5, body.velocity);
    }
}
