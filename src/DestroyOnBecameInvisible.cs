/*
 * Raises OnDestroy when this renderer is no longer visible to any camera; it destroys nothing
 * itself.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour
{
    public delegate void Destroy();
    public event Destroy OnDestroy;

    public void OnBecameInvisible()
    {
        if (OnDestroy != null)
        {
            OnDestroy();
        }
    }
}
