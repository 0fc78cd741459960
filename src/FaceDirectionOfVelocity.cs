/*
 * Each LateUpdate, eases a stored heading toward the direction of the parent rigidbody's velocity
 * and points the target's right axis along it. It then keeps only the Z rotation, and adds 180
 * degrees when left input is strong and Z is exactly zero.
 */
using UnityEngine;

public class FaceDirectionOfVelocity : MonoBehaviour
{
    #region Properties
    [Tooltip("The higher the value, the smoother the turning")]
    [SerializeField]
    private float damping = 0.2f;

    [SerializeField]
    private Transform transformToTurn;
    #endregion

    #region Fields
    private Rigidbody2D rigidB;

    private Vector2 currentDirection;
    #endregion

    #region Internal Methods
    private void Awake ()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
    }

    /// <summary>
    /// Smoothly rotate the player based on the direction of their velocity
    /// </summary>
    private void LateUpdate()
    {
        // When the body is at rest the last heading is kept, so the target does not snap to a
        // default.
        if (rigidB.velocity.magnitude != 0)
        {
            // With deltaTime 0.02 and damping 0.2, the heading closes 10% of the remaining gap
            // each frame.
            currentDirection = Vector2.Lerp(currentDirection, rigidB.velocity.normalized, Time.deltaTime / damping);
        }
        transformToTurn.right = currentDirection;

        // Removes any yaw that setting right introduced, so the turn stays in the 2D plane.
        if (transformToTurn.eulerAngles.y != 0)
        {
            transformToTurn.eulerAngles = new Vector3 (0, 0, transformToTurn.eulerAngles.z);
        }

        if (InputManager.CurrentMoveDirection.x < -0.5f)
        {
            if (transformToTurn.eulerAngles.z == 0)
            {
                transformToTurn.eulerAngles = new Vector3 (0, 0, transformToTurn.eulerAngles.z + 180);
                
            }
        }
    }
    #endregion
}
