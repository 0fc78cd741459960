/*
 * After a delay started by EnableDestroyAfterTime, destroys every frame each game object that has
 * a collider on the chosen layers inside a circle around this object. It raises onDestroy once per
 * collider found.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Destroys anything touching that is of a certain layer.
/// </summary>
public class DestroyObjectsWithinRange : MonoBehaviour
{
    #region Properties
    [SerializeField]
    private float detectionRadius = 0.5f;

    [SerializeField]
    private LayerMask layerToDetect;

    [SerializeField]
    private UnityEvent onDestroy;

    /// <summary>
    /// Stays false until the delay coroutine finishes, so Update does nothing before then.
    /// </summary>
    private bool canDestroy;
    #endregion

    #region Instance Methods
    void Update()
    {
        if (!canDestroy)
        {
            return;
        }

        Collider2D[] _detectedColliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);
        foreach (Collider2D collider in _detectedColliders) //Remove every detected trash from the scene
        {
            Destroy(collider.gameObject);
            // Fires once per collider, so an object with two overlapping colliders raises the
            // event twice.
            onDestroy.Invoke();
        }
    }

    public void EnableDestroyAfterTime(float startDelay)
    {
        StartCoroutine(EnableDestroyCo(startDelay));
    }

    IEnumerator EnableDestroyCo(float delay)
    {
        yield return new WaitForSeconds(delay);

        canDestroy = true;
    }
    #endregion
}
