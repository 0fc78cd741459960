using System.Collections;
using UnityEngine;

public class ProjectileMovement : MonoBehaviour
{
    public float projectileSpeed = 1f;
    private Vector3 endPosition;

    /// <summary>
    /// Moves toward a target captured now; later moves of the target are not followed.
    /// </summary>
    public void MoveToLocation(Vector3 endLoc)
    {
        endPosition = endLoc;
        StartCoroutine(MoveToLocationCo());
    }

    private IEnumerator MoveToLocationCo()
    {
        transform.right = endPosition - transform.position;

        // Compared in 2D, since the move below keeps z at 0.
        while((Vector2)transform.position != (Vector2)endPosition)
        {
            // Calculating the distance the projectile should move on each frame
            float step = Time.deltaTime * projectileSpeed;
            transform.position = Vector2.MoveTowards(transform.position, endPosition, step);
            yield return null;
        }
        // The collider is turned off on arrival so a landed projectile stops registering hits.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void DestroyArrow()
    {
        Destroy(this.gameObject);
    }
}
