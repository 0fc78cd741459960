/*
 * Base for movement components. It holds the shared Rigidbody2D, speed, direction and the
 * canControlMove gate that subclasses check. The body is looked up on each enable, first on this
 * object and then on its parents.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    protected Rigidbody2D rigidB;
    [SerializeField] protected float moveSpeed = 5;
    protected float currentSpeed;
    protected Vector2 currentDirection;
    protected bool canControlMove = true;

    public virtual void EnableMovement()
    {
        canControlMove = true;
    }

    public virtual void DisableMovement()
    {
        canControlMove = false;
    }
    protected virtual void OnEnable()
    {
        rigidB = GetComponent<Rigidbody2D>();
        if (!rigidB)
            rigidB = GetComponentInParent<Rigidbody2D>();
    }
}
