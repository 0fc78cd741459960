/*
 * A focusable node that links to left and right neighbours and a scaler. The two invoke methods
 * set IsFocused before raising their events, and when staysUpright is set, its rotation is reset
 * every frame so its right axis points along world right.
 */
using UnityEngine;
using UnityEngine.Events;

public class TransformNode : MonoBehaviour
{
    #region Properties
    [SerializeField]
    UnityEvent onBecameFocused;
    [SerializeField]
    UnityEvent onNoLongerFocused;

    [SerializeField]
    bool staysUpright = true;
    #endregion

    public TransformNode LeftTransform;
    public TransformNode RightTransorm;

    public ScaleToTargetScale Scaler;

    public bool IsFocused { get; private set; }

    public void InvokeOnBecameFocused()
    {
        IsFocused = true;
        onBecameFocused.Invoke();
    }

    public void InvokeOnNoLongerFocused()
    {
        IsFocused = false;
        onNoLongerFocused.Invoke();
    }

    void Update()
    {
        if (staysUpright)
        {
            transform.right = Vector3.right;
        }
    }
}
