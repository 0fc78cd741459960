/*
 * Makes a Rigidbody2D chase the root object of the first collider in range whose tag is in the
 * list. It steers with a damped lerp and glides back to where it started once the target gets too
 * far away or following is stopped. Update does the scanning and steering. The return runs as a
 * coroutine, and its handle, returnCo, also works as a lock: while it is non-null, Update does
 * nothing, and that includes the cooldown wait after arrival. canFollow gates everything; Start
 * seeds it from startsWithFollowEnabled, and StopFollowing and EnableFollowing toggle it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
public class FollowTagWithinRange : MonoBehaviour
{
    [TooltipAttribute("This object will begin following if the tagged object is within this range")]
    [SerializeField] float range = 10, outOfRangeDistance = 10;
    [SerializeField] float followSpeed = 0.5F, returnSpeed = 2;
    [TooltipAttribute("The higher the value, the slower this object will change directions")]
    [SerializeField] float damping = 0.2F;
    [SerializeField] float cooldown = 2;
	[SerializeField] string[] tagsToFollow;
	[SerializeField] bool startsWithFollowEnabled = true, returnsToStart = true;
    bool canFollow = true;
    [SerializeField] UnityEvent onFollowStartUnityEvent, onReturnToPositionStartUnityEvent, onReturnToPositionEndUnityEvent;
    Rigidbody2D rigidB;
    Vector2 currentDirection;
    Transform objectToFollow;
    Vector2 originalPosition;
    Coroutine returnCo;
    /// <summary>
    /// Clears the target and blocks following until EnableFollowing is called. The return starts
    /// only while the object is active, because Unity cannot start a coroutine on an inactive
    /// object.
    /// </summary>
    public void StopFollowing()
    {
        objectToFollow = null;
        canFollow = false;
        rigidB.velocity = Vector2.zero;
        if (gameObject && gameObject.activeInHierarchy && returnsToStart)
            returnCo = StartCoroutine(MoveBackToPosition());
    }
	
	public void EnableFollowing()
    {
        canFollow = true;
    }
	
    void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
    }
    void Start()
    {
        // Taken in Start, so both the glide back and MoveBackImmediate use the placement the
        // object had when the scene started.
        originalPosition = transform.position;
        canFollow = startsWithFollowEnabled;
    }

    void OnDisable() 
    {
        // Clearing the handle matters because Update treats a non-null returnCo as a return in
        // progress and would stay idle after re-enabling.
        if(returnCo != null)
        {
           StopCoroutine(returnCo);
           returnCo = null;
        }
    }
    void Update()
    {
        if(returnCo != null || !canFollow)
            return; 
        if (objectToFollow == null)
        {
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, range);
            foreach (var hitCollider in hitColliders)
            {
                foreach(string tag in tagsToFollow)
                {
                    if (hitCollider.gameObject.CompareTag(tag))
                    {
                        // Takes the hierarchy root rather than the tagged collider, so a tagged
                        // child collider makes the whole object the target.
                        objectToFollow = hitCollider.transform.root;
                        onFollowStartUnityEvent.Invoke();
                        break;
                    }
                }
                if (objectToFollow != null)
                    break;
            }
        }
        else
        {
            Vector2 directionNormalized = (objectToFollow.position - transform.position).normalized;
            // With damping 0.2 and a 60 fps frame of about 0.0167 s, the fraction is about 0.083,
            // so the direction moves roughly 8% toward the target each frame. A fraction of 1 or
            // more snaps it there at once.
            currentDirection = Vector2.Lerp(currentDirection, directionNormalized, Time.deltaTime / damping);
            rigidB.velocity = currentDirection.normalized * followSpeed;
            if ((objectToFollow.position - transform.position).magnitude > outOfRangeDistance)
            {
                objectToFollow = null;
                if(returnsToStart)
                    returnCo = StartCoroutine(MoveBackToPosition());
            }
        }
    }
    IEnumerator MoveBackToPosition()
    {
        objectToFollow = null;
        rigidB.velocity = Vector2.zero;
        Vector2 startPosition = transform.position;
        onReturnToPositionStartUnityEvent.Invoke();
        float t = 0;
        // With returnSpeed 2 the glide takes about half a second. Lerp clamps t, so the step that
        // pushes t past 1 lands exactly on originalPosition.
        while (t <= 1)
        {
            t += Time.deltaTime * returnSpeed;
            transform.position = Vector2.Lerp(startPosition, originalPosition, t);
            yield return null;
        }
        onReturnToPositionEndUnityEvent.Invoke();
        // returnCo stays set during this wait, so Update stays idle for cooldown more seconds
        // after arrival.
        yield return new WaitForSeconds(cooldown);
        returnCo = null;
    }
    public void MoveBackImmediate()
    {
        transform.position = originalPosition;
    }
}
