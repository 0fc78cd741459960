/*
 * Builds a player, a following bat and a crate, each carrying PlayerDeath listener components,
 * then kills and respawns the player through PlayerDeath. It checks what Die does at once, what
 * holds while the player is dead, what InvokeReset restores, and the order of the four logged
 * events. The static GroundDetector.IsGrounded is reset first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class DeathTests : SceneTest
{

    [Fact]
    public void DieAndRespawn()
    {
        GroundDetector.IsGrounded = false;
        PhysicsMaterial2D low = new PhysicsMaterial2D(), high = new PhysicsMaterial2D();
        var player = Inactive("Player", new Vector3(2, 0));
        var body = player.AddComponent<Rigidbody2D>();
        var tail = Inactive("Tail", new Vector3(2, 0), player.transform);
        tail.tag = "Player";
        tail.AddComponent<BoxCollider2D>();
        tail.SetActive(true);
        player.AddComponent<PlatformerJump>();
        player.AddComponent<MovementParallelToSurface>().Set("lowFrictionMaterial", low).Set("highFrictionMaterial", high);
        player.AddComponent<OnPlayerDeathDisableMovement>();
        player.AddComponent<OnPlayerDeathInvokeEvent>().Set("unityEvent", Log("death"));
        player.AddComponent<OnPlayerRespawnInvokeEvent>().Set("unityEvent", Log("respawn"));
        var death = player.AddComponent<PlayerDeath>().Set("OnDieUnityEvent", Log("die")).Set("OnRespawnUnityEvent", Log("respawned"))
            .Set("objectsToResetAngles", new[] { player.transform });
        player.SetActive(true);
        var bat = Inactive("Bat");
        var batBody = bat.AddComponent<Rigidbody2D>();
        bat.AddComponent<FollowTagWithinRange>().Set("tagsToFollow", new[] { "Player" }).Set("cooldown", 0).Set("damping", 0.02f);
        bat.AddComponent<OnPlayerDeathStopFollowing>();
        bat.SetActive(true);
        var crate = Inactive("Crate", new Vector3(1, 1));
        crate.AddComponent<OnPlayerDeathDisable>();
        crate.AddComponent<OnPlayerDeathRemoveRotation>().Set("transforms", new[] { crate.transform });
        crate.AddComponent<OnPlayerDeathRevertToPosition>();
        crate.SetActive(true);
        Host.Steps(3);

        // The crate is moved to (4, 4), and both the crate and the player are turned 30 degrees,
        // so each reset below has something to undo.
        crate.transform.position = new Vector3(4, 4);
        crate.transform.eulerAngles = player.transform.eulerAngles = new Vector3(0, 0, 30);
        body.velocity = Vector2.one;
        death.Die(0);
        // Die clears the player's velocity and rotation at once, before any frame runs.
        Near(Vector3.zero, body.velocity);
        Near(Vector3.zero, player.transform.eulerAngles);
        Host.Steps(40);
        Assert.Equal(high, body.sharedMaterial);
        // During the forty dead frames, the movement uses the high-friction material and the bat
        // is still at (0, 0).
        Near(Vector3.zero, bat.transform.position);

        death.InvokeReset();
        // The death listener logs before PlayerDeath's own die event, and the respawn listener
        // logs before its respawned event.
        Assert.Equal(new[] { "death", "die", "respawn", "respawned" }, log);
        Assert.Equal(low, body.sharedMaterial);
        Assert.False(crate.activeSelf);
        Near(Vector3.zero, crate.transform.eulerAngles);
        // On reset the crate is disabled, its rotation is removed, and it returns to (1, 1), where
        // it started, rather than staying at (4, 4).
        Near(new Vector3(1, 1), crate.transform.position);
        Host.Steps(2);
        // Two frames after respawn the bat is moving again, at (0.5, 0).
        Near(new Vector3(0.5f, 0), batBody.velocity);
        PlayerDeath.ResetColliders();
        // ResetColliders is static and puts the tagged tail on layer 8.
        Assert.Equal(8, tail.layer);
    }
}
