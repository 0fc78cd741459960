/*
 * Patrols a Rigidbody2D horizontally around its start position. Start sets an initial velocity,
 * and Update sets the velocity back toward the start whenever the object is more than
 * distanceFromCenter away from it.
 */
using UnityEngine;

public class MoveBackAndForth : Movement 
{
    [TooltipAttribute("Amount to move from the center")]
    [SerializeField] float distanceFromCenter = 4;
    [SerializeField] bool startsRight = true;
    [SerializeField] float flipCooldown = 0.5f;
    Vector2 originalPosition;
    void Start()
    {
        originalPosition = transform.position;
        rigidB.velocity = (!startsRight ? Vector2.left : Vector2.right) * moveSpeed;
    }

    void Update()
    {
        Vector2 direction = transform.position - (Vector3)originalPosition;
        // This is the full 2D distance, so vertical drift also counts toward the limit.
        if (direction.magnitude > distanceFromCenter)
        {
            if ((transform.position - (Vector3)originalPosition).x > 0) 
                rigidB.velocity = Vector2.left * moveSpeed;
            else
            {
                rigidB.velocity = Vector2.right * moveSpeed;
            }
        }
    }

    public void ResetMovement()
    {
        rigidB.velocity = (!startsRight ? Vector2.left : Vector2.right) * moveSpeed;
    }
}
