/*
 * Places TransformNode objects on a circle when enabled, then spins the container so that a
 * neighbouring node comes into view whenever InputManager reports an input threshold. OnEnable
 * lays out the nodes by repeatedly rotating a start direction. It then scales up and notifies the
 * focused node, turns the container and subscribes Rotate, and OnDisable undoes the subscription
 * and stops any spin. Rotate moves focus to a neighbour and starts one spin at a time. Every frame
 * onNoneFocused fires while no node reports focus. The public helpers reset scales or toggle the
 * active state of every node.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class RadialContainer : MonoBehaviour
{
    [SerializeField] private TransformNode[] transforms;
    [SerializeField] private bool enableAllTransformsOnEnable;

    [SerializeField] private TransformNode currrentFocusedNode;
    /// <summary>
    /// Target scale that the focused node's scaler grows toward, both on enable and on each focus
    /// change.
    /// </summary>
    [SerializeField] private Vector2 focusedScale;
    [Header("Focus")]
    [SerializeField] private UnityEvent onNoneFocused;

    [Tooltip("Angle to use if transforms are not spaced evenly")]
    [SerializeField] private float angleTheta = 20f;
    [SerializeField] private float radius = 500f;
    [SerializeField] private bool spaceTransformsEvenly = true;
    [SerializeField] private Vector2 directionToStartPopulating = Vector2.left;
    [Tooltip("After spreading out the rects, what direction should the parent transform face?")]
    [SerializeField] private Vector2 directionToFaceAfterPopulating = Vector2.left;

    [Header("Scaling")]
    [SerializeField] private bool scalesUpFocusedTransform = true;
    [Header("Rotating")]
    [SerializeField] private float minViewportYToRotate = 0.5f;
    [SerializeField] private float maxViewportYToRotate = 0.5f;
    [SerializeField] private float spinSpeed = 2f;

    private Coroutine spinCo;

    private void OnEnable()
    {
        // Clears any rotation left by an earlier spin before the layout below.
        transform.eulerAngles = Vector3.zero;

        if (enableAllTransformsOnEnable)
        {
            EnableAllTransforms();
        }

        Vector2 direction = directionToStartPopulating;
        foreach (TransformNode t in transforms)
        {
            t.transform.localPosition = direction.normalized * radius;
            // With 4 nodes spaced evenly the step is 90 degrees around the z axis. Otherwise the
            // 20-degree default puts 4 nodes across a 60-degree arc.
            direction = Quaternion.AngleAxis(spaceTransformsEvenly ? 360f / transforms.Length : angleTheta, Vector3.forward) * direction;
        }

        if (currrentFocusedNode)
        {
            currrentFocusedNode.Scaler.ScaleToTarget(focusedScale);
            currrentFocusedNode.InvokeOnBecameFocused();
        }

        transform.right = directionToFaceAfterPopulating;

        // OnDisable removes this handler, so enable and disable pairs keep at most one
        // subscription.
        InputManager.OnInputThresholdReached += Rotate;
    }

    void Update()
    {
        // Stays true unless the loop finds a node that reports IsFocused.
        bool invokedOnNoneFocused = true;
        foreach (TransformNode transform in transforms)
        {
            if (transform.IsFocused)
            {
                invokedOnNoneFocused = false;
                break;
            }
        }

        if (invokedOnNoneFocused)
        {
            onNoneFocused.Invoke();
        }
    }

    private void OnDisable()
    {
        InputManager.OnInputThresholdReached -= Rotate;
        if (spinCo != null)
        {
            StopCoroutine(spinCo);
            // Clearing the handle lets Rotate start a new spin after the container is enabled
            // again.
            spinCo = null;
        }
    }

    private void Rotate()
    {
        Rotate(InputManager.CurrentMoveDirection.x > 0);
    }

    private void Rotate(bool rotatingRight)
    {
        // Input is ignored while a spin is running or while the focused node's scaling is
        // unfinished. A focused node must already be set.
        if (spinCo != null || !currrentFocusedNode.Scaler.DoneScaling)
            return;

        currrentFocusedNode.Scaler.RevertToOriginalScale();
        // Rightward input moves focus to LeftTransform and other input to RightTransorm, and the
        // spin direction below follows the same flag.
        currrentFocusedNode = rotatingRight ? currrentFocusedNode.LeftTransform : currrentFocusedNode.RightTransorm;
        currrentFocusedNode.Scaler.ScaleToTarget(focusedScale);
        spinCo = StartCoroutine(SpinToTarget(currrentFocusedNode.transform, rotatingRight));
    }

    IEnumerator SpinToTarget(Transform targetToFocus, bool isSpinningRight)
    {
        Vector2 currentDirection = transform.right;
        // The spin continues until the target's viewport x is within 0.02 of the centre and its y
        // is at least 0.3. The target position is passed in as screen coordinates.
        while (Mathf.Abs(Camera.main.ScreenToViewportPoint(targetToFocus.position).x - 0.5f) > 0.02f || Camera.main.ScreenToViewportPoint(targetToFocus.position).y < 0.3f)
        {
            // The turn per frame is spinSpeed degrees per second, so at the default of 2 and 60
            // fps each frame turns about 0.033 degrees.
            currentDirection = Quaternion.AngleAxis(Time.deltaTime * spinSpeed, isSpinningRight ? Vector3.back : Vector3.forward) * currentDirection;
            transform.right = currentDirection;
            yield return null;
        }

        // The focus event is delayed until the spin ends, and clearing spinCo re-enables Rotate.
        currrentFocusedNode.InvokeOnBecameFocused();
        spinCo = null;
    }

    public void ResetTransformScaleSpeeds()
    {
        foreach (TransformNode node in transforms)
        {
            node.Scaler.ResetScaleSpeed();
        }
    }

    public void ResetTransformScales()
    {
        foreach (TransformNode node in transforms)
        {
            node.Scaler.RevertToOriginalScale();
        }
    }

    public void ResetTransformScalesImmediate()
    {
        foreach (TransformNode node in transforms)
        {
            node.Scaler.RevertToOriginalScaleImmediate();
        }
    }

    public void DisableTransformsExceptFocused()
    {
        foreach (TransformNode node in transforms)
        {
            // The comparison is by reference, so only the focused node stays active.
            if (node != currrentFocusedNode)
                node.gameObject.SetActive(false);
        }
    }

    public void EnableAllTransforms()
    {
        foreach (TransformNode node in transforms)
        {
            node.gameObject.SetActive(true);
        }
    }

    public void DisableAllTransforms()
    {
        foreach (TransformNode node in transforms)
        {
            node.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// A serializable group of values for a scale change: an enabled flag, a normal scale of 1, a
/// target scale of 1.2 and a time of 0.3.
/// </summary>
[System.Serializable]
public class ScaleItem
{
    public bool enabled;
    public float scaleNormal = 1;
    public float scaleTo = 1.2f;
    public float time = 0.3f;
}
