/*
 * Raises a serialized UnityEvent when this renderer stops being visible to every camera.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnBecameInvisibleEvent : MonoBehaviour
{
    #region Properties
    [SerializeField]
    UnityEvent onBecameInvisible;
    #endregion

    #region Internal Methods
    void OnBecameInvisible()
    {
        onBecameInvisible.Invoke();
    }
    #endregion
}
