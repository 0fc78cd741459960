/*
 * Jumps by lerping the Rigidbody2D velocity from its current value to a target over
 * 1/jumpLerpSpeed seconds, and clears IsJumping when GroundDetector reports ground again. Jump
 * needs ground and won't start while a jump coroutine runs. JumpEvenIfNotGrounded skips the ground
 * check and restarts any running jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformerJump : MonoBehaviour
{
    [SerializeField] float jumpSpeed = 3F, jumpLerpSpeed = 1;

    [TooltipAttribute("A jump will be executed when this input threshold is reached")]
    [SerializeField] float minYValueForJump = 0.5f;
    public bool IsJumping { get; private set; }
    Rigidbody2D rigidB;
    Coroutine jumpCo;
    void OnEnable()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
    }
    void Update()
    {
        if (GroundDetector.IsGrounded && IsJumping)
        {
            IsJumping = false;
        }
    }
    public void JumpEvenIfNotGrounded(float multi = 1)
    {
        IsJumping = true;
        // When the normalized input y is above minYValueForJump, the jump follows the input at
        // jumpSpeed and multi is ignored; otherwise it goes straight up at jumpSpeed times multi.
        Vector2 jumpVelocity = InputManager.CurrentMoveDirection.normalized.y > minYValueForJump ? InputManager.CurrentMoveDirection.normalized * jumpSpeed : Vector2.up * jumpSpeed * multi;
        if (jumpCo != null)
        {
            StopCoroutine(jumpCo);
            jumpCo = null;
        }
        jumpCo = StartCoroutine(JumpCo(jumpVelocity));
    }
    public void Jump(float multi = 1)
    {
        if (!GroundDetector.IsGrounded)
            return;
        IsJumping = true;
        Vector2 jumpVelocity = InputManager.CurrentMoveDirection.normalized.y > minYValueForJump ? InputManager.CurrentMoveDirection.normalized * jumpSpeed : Vector2.up * jumpSpeed * multi;
        if (gameObject.activeInHierarchy && jumpCo == null)
        {
            jumpCo = StartCoroutine(JumpCo(jumpVelocity));
        }
    }
    IEnumerator JumpCo(Vector2 jumpVelocity)
    {
        Vector2 startVelocity = rigidB.velocity;
        // Drops any downward speed, so a falling body's jump starts from zero vertical speed.
        if (startVelocity.y < 0)
        {
            startVelocity = new Vector2(startVelocity.x, 0);
        }
        Vector2 targetVelocity = startVelocity + jumpVelocity;
        if (targetVelocity.normalized.y < minYValueForJump)
        {
            // Example: a target of (5, 1) has a normalized y of about 0.196, below 0.5, so it
            // becomes (5, 0.5) normalized times jumpSpeed 3, about (2.99, 0.30).
            targetVelocity = new Vector2(targetVelocity.x, minYValueForJump).normalized * jumpSpeed;
        }
        float timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime * jumpLerpSpeed;
            rigidB.velocity = Vector2.Lerp(startVelocity, targetVelocity, timer);
            yield return null;
        }
        jumpCo = null;
    }
}
