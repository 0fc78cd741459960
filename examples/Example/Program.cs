/*
 * Builds a ground strip, a trigger coin and a player in code, then runs frames. First it runs
 * fifty frames with the horizontal axis held at 1 and prints the player's x, its grounded state
 * and the coin count kept in PlayerPrefs. Then it runs ten frames after a jump and prints the
 * velocity, the height and the round state.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the host's part: builds a small scene from src/'s components, as a scene file would, feeds
/// the keyboard, steps frames and prints what the scripts computed.
/// </summary>
public static class Example
{
    public static int Main()
    {
        Host.Reset();
        // Layer 9 is the single bit that the player's ground mask, 1 << 9 = 512, selects.
        var ground = new GameObject("Ground") { layer = 9 };
        ground.transform.position = new Vector3(0, -0.5f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        var coin = new GameObject("Coin");
        coin.transform.position = new Vector3(2, 0.5f);
        coin.AddComponent<BoxCollider2D>().isTrigger = true;
        var pickUp = coin.AddComponent<TriggerEvents>();
        ((UnityEngine.Events.UnityEvent)pickUp.Get("onEnter")).AddListener(() =>
        {
            CoinManager.AddCoins(1);
            coin.SetActive(false);
        });

        var player = new GameObject("Player");
        // The player is inactive while it is being built because the stub's AddComponent wakes a
        // component only on an active object. This lets the ground detector get its feet point and
        // mask before SetActive(true) wakes it.
        player.SetActive(false);
        player.transform.position = new Vector3(0, 0.5f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        var feet = new GameObject("Feet").transform;
        feet.SetParent(player.transform, false);
        feet.localPosition = new Vector3(0, -0.5f);
        var groundDetector = player.AddComponent<GroundDetector>();
        groundDetector.groundDetectPoint = feet;
        groundDetector.groundLayerMask = 1 << 9;
        var jump = player.AddComponent<PlatformerJump>();
        player.AddComponent<MovementParallelToSurface>().Set("moveSpeed", 4);
        player.SetActive(true);

        var input = new GameObject("Input").AddComponent<InputManager>();
        new GameObject("Round").AddComponent<RoundManager>();

        // The stub's Input keeps axes across frames, so this value holds for every pass of the
        // loop. HandlePCInput runs before each Step.
        Host.SetAxis("Horizontal", 1);
        for (int frame = 0; frame < 50; frame++)
        {
            input.HandlePCInput();
            Host.Step();
        }
        Console.WriteLine("after 1 s walking right: x = " + player.transform.position.x.ToString("F2")
            + ", grounded = " + GroundDetector.IsGrounded + ", coins = " + PlayerPrefs.GetInt("Coins"));

        Host.SetAxis("Horizontal", 0);
        input.HandlePCInput();
        jump.Jump();
        Host.Steps(10);
        Console.WriteLine("jumping: velocity = " + player.GetComponent<Rigidbody2D>().velocity + ", y = "
            + player.transform.position.y.ToString("F2") + ", in game = " + RoundManager.InGame);
        return 0;
    }
}
