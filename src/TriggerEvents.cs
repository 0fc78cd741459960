/*
 * Raises onEnter and onExit UnityEvents when a 2D trigger is entered or left, optionally filtered
 * by the other collider's tag and optionally limited to one firing each.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvents : MonoBehaviour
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
    private bool triggerEnterOnlyOnce;
    [SerializeField]
    private bool triggerExitOnlyOnce;
    
    /// <summary>
    /// Kept per direction, so once-only entry and once-only exit fire independently; nothing resets
    /// either flag while this component lives.
    /// </summary>
    private bool hasTriggerEntered;
    private bool hasTriggerExited;
    
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!tagCheck || (tagCheck && HasValidTag(other.tag)))
        {
            if(!triggerEnterOnlyOnce || (triggerEnterOnlyOnce && !hasTriggerEntered))
            {
                hasTriggerEntered = true;
                onEnter.Invoke();
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if(!tagCheck || (tagCheck && HasValidTag(other.tag)))
        {
            if(!triggerExitOnlyOnce || (triggerExitOnlyOnce && !hasTriggerExited))
            {
                hasTriggerExited = true;
                onExit.Invoke();
            }
        }
    }
    
    private bool HasValidTag(string tag)
    {
        // Exact string match against each listed tag; an empty list matches nothing.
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
