using UnityEngine;
using UnityEngine.Events;

public class PlayerDeath : MonoBehaviour
{
    //A death delegate	
    public delegate void Death();
    public static PlayerDeath Instance;

    //The events the previous one subscribes to
    public static event Death OnReset;
    public static event Death OnDeath;

    [SerializeField]
    private UnityEvent OnDieUnityEvent;
    [SerializeField]
    private UnityEvent OnRespawnUnityEvent;

    //Objects in our screen carries when we die so we 
    //register those transforms to reset their Euler angles
    [SerializeField]
    private Transform[] objectsToResetAngles;

    /// <summary>
    /// These are static, so the last PlayerDeath to wake owns them, even when Instance keeps the
    /// first.
    /// </summary>
    private static Collider2D[] _colls;
    private static Rigidbody2D _rigidB;

    private void Awake()
    {
        _colls = GetComponentsInChildren<Collider2D>();
        _rigidB = GetComponent<Rigidbody2D>();

        if (Instance == null)
        {
            Instance = this;
        }
    }

    //Die sequence
    public void Die(float delay)
    {
        // Code listeners run first, then the inspector event, and only then is velocity zeroed.
        if (OnDeath != null)
            OnDeath();
        OnDieUnityEvent.Invoke();
            
        _rigidB.velocity = Vector2.zero;

        foreach (Transform _transform in objectsToResetAngles)
        {
            _transform.eulerAngles = Vector3.zero;
        }
    }

    //Called before particle animations
    public void InvokeDeathUnityEvent()
    {
        OnDieUnityEvent.Invoke();
    }

    //Reset sequence
    public void InvokeReset()
    {
        if (OnReset != null)
            OnReset();
        OnRespawnUnityEvent.Invoke();
    }

    //Reset our player's colliders
    public static void ResetColliders()
    {
        // Every child collider goes back to the layer named Player.
        foreach (Collider2D coll in _colls)
            coll.gameObject.layer = LayerMask.NameToLayer("Player");
    }
}
