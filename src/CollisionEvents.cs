/*
 * Raises onEnter and onExit UnityEvents on 2D collisions, optionally only for colliders whose
 * GameObject tag is listed in tagsToCheck and optionally at most once each.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEvents : MonoBehaviour
{
    // if anything enters the player trigger
    [SerializeField]
    private UnityEvent onEnter;
    [SerializeField]
    private UnityEvent onExit;

    [SerializeField]
    private bool tagCheck;
    [SerializeField] 
    private string[] tagsToCheck;

    [SerializeField]
    private bool collisionEnterOnlyOnce;
    [SerializeField]
    private bool collisionExitOnlyOnce;
    
    /// <summary>
    /// Entry and exit have separate flags, so a once-only exit still fires after a once-only entry
    /// has fired; both are set on every firing, even when once-only is off.
    /// </summary>
    private bool hasCollisionEntered;
    private bool hasCollisionExited;
    
    private void OnCollisionEnter2D(Collision2D other)
    {
        if(!tagCheck || (tagCheck && HasValidTag(other.gameObject.tag)))
        {
            if(!collisionEnterOnlyOnce || (collisionEnterOnlyOnce && !hasCollisionEntered))
            {
                hasCollisionEntered = true;
                onEnter.Invoke();
            }
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        
        if(!tagCheck || (tagCheck && HasValidTag(other.gameObject.tag)))
        {
            if(!collisionExitOnlyOnce || (collisionExitOnlyOnce && !hasCollisionExited))
            {
                hasCollisionExited = true;
                onExit.Invoke();
            }
        }
    }
    
    private bool HasValidTag(string tag)
    {
        // Exact, case-sensitive match; an empty tagsToCheck rejects every tag.
        foreach(string t in tagsToCheck)
        {
            if(t == tag)
            {
                return true;
            }
        }
        return false;
    }
}
