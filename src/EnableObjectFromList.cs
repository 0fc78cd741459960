using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnableObjectFromList : MonoBehaviour
{
    //A delegate for our switch method
    public delegate void Switch();

    //Before switch event to save our rotations
    public static event Switch OnBeforeSwitch;

    public static EnableObjectFromList Instance;

    //The image we change to see what is currently active
    [SerializeField]
    private Image currentActiveImage;
    
    [SerializeField]
    private ObjectTarget currentActive;
    public ObjectTarget CurrentActive
    {
        get { return currentActive; }
        set { currentActive = value; }
    }

    [SerializeField]
    private ObjectTarget currentTarget;
    public ObjectTarget CurrentTarget
    {
        get { return currentTarget; }
        set { currentTarget = value; }
    }

    [SerializeField]
    private List<GameObject> gameObjects;

    [SerializeField]
    private ObjectTarget defaultObject;

    //Event to be invoked when a new object is registered
    [SerializeField]
    private UnityEvent onNewActiveUnityEvent;
    [SerializeField]
    private UnityEvent onActivationAttemptEvent;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    
    //At the start invoke our first event and set the target to default
    private void Start()
    {
        // The target is set before DisableAllExcept, which reads CurrentTarget and not its
        // argument.
        CurrentTarget = defaultObject;
        CurrentActive = defaultObject;
        DisableAllExcept(CurrentTarget.Object);
    }
    
    //Set the target for dynamically adding objects
    public void SetTarget(ObjectTarget newTarget)
    {
        CurrentTarget = newTarget;
    }

    //Nulls our target (used when out dynamic socket is not tweened)
    public void NullTarget()
    {
        CurrentTarget = null;
    }

    //Invoke an event when we try to activate an object
    public void HandleActivationAttempt()
    {
        // The event fires only for a target that is not already active; a null target counts as
        // different.
        if(CurrentTarget != CurrentActive)
            onActivationAttemptEvent.Invoke();
    }

    //Set our target to active
    public void ActivateTarget()
    {
        // A null or already-active target does nothing.
        if (CurrentTarget == null || CurrentTarget == CurrentActive)
            return;
        // The target is turned on before the others are turned off, so only it is left active.
        CurrentTarget.Object.SetActive(true);
        DisableAllExcept(CurrentTarget.Object);

        //Invoke our event
        if (OnBeforeSwitch != null)
            OnBeforeSwitch();

        // The image is updated after the switch events have run.
        CurrentActive = CurrentTarget;
        currentActiveImage.sprite = CurrentActive.Sprite;

        onNewActiveUnityEvent.Invoke();
    }

    //Disable all objects except for 1 specified
    private void DisableAllExcept(GameObject o)
    {
        foreach (GameObject go in gameObjects)
        {
            // Compares with CurrentTarget.Object, so a null CurrentTarget throws here.
            if (go != CurrentTarget.Object)
            {
                go.SetActive(false);
            }
        }
    }
}
