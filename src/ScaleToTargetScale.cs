/*
 * Animates localScale toward a target with a coroutine whose progress grows by deltaTime times
 * currentScaleSpeed. Only one animation runs at a time; requests made while one is running, or
 * while the object is inactive, are dropped rather than queued. Targets whose magnitude exceeds
 * maxScale are replaced by maxScale. DoneScaling reports progress. Start sets the speed from
 * originalScaleSpeed, and SetScaleSpeed overrides it until ResetScaleSpeed is called.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Scales anything (UI or otherwise) by a given value over time.
/// </summary>
public class ScaleToTargetScale : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// False only while a scaling coroutine is running.
    /// </summary>
    public bool DoneScaling { get; private set; }

    [SerializeField]
    float originalScaleSpeed = 2;

    [SerializeField]
    Vector2 originalScale = Vector2.one;

    [SerializeField]
    Vector2 maxScale = new Vector2(1.5f, 1.5f);
    #endregion

    #region Instance Methods
    public void ScaleToTarget(float scaleMultiplier)
    {
        // A non-null scaleCo means an animation is still running, so this request is ignored.
        if (gameObject.activeInHierarchy && scaleCo == null)
        {
            scaleCo = StartCoroutine(ScaleToTargetCo(scaleMultiplier));
        }
    }

    public void ScaleToTarget(Vector2 targetScale)
    {
        if (gameObject.activeInHierarchy && scaleCo == null)
        {
            scaleCo = StartCoroutine(ScaleToTargetCo(targetScale));
        }
    }

    /// <summary>
    /// Goes through the same busy check and maxScale cap as any other target.
    /// </summary>
    public void RevertToOriginalScale()
    {
        ScaleToTarget(originalScale);
    }

    public void RevertToOriginalScaleImmediate()
    {
        transform.localScale = originalScale;
    }

    public void SetScaleSpeed(float newSpeed)
    {
        currentScaleSpeed = newSpeed;
    }

    /// <summary>
    /// Does not stop a running animation, which overwrites this scale on its next frame.
    /// </summary>
    public void SetScaleImmidiate(float scale)
    {
        transform.localScale = new Vector2(scale, scale);
    }

    public void ResetScaleSpeed()
    {
        currentScaleSpeed = originalScaleSpeed;
    }

    IEnumerator ResetCo(float delay)
    {
        yield return new WaitForSeconds(delay);

        ResetScaleSpeed();
    }
    #endregion

    #region Internal Methods
    void Start()
    {
        ResetScaleSpeed();
    }

    void OnEnable()
    {
        DoneScaling = true;
        // Clears any stale handle so requests are accepted again after re-enabling.
        scaleCo = null;
    }

    void OnDisable()
    {
        if (scaleCo != null)
        {
            StopCoroutine(scaleCo);
        }
        DoneScaling = true;
        scaleCo = null;
    }

    IEnumerator ScaleToTargetCo(float scaleMultiplier)
    {
        DoneScaling = false;

        Vector2 startScale = transform.localScale;
        // Starting at (1, 1) with a multiplier of 2 gives (2, 2). Its magnitude, about 2.83,
        // exceeds that of (1.5, 1.5), about 2.12, so the target becomes (1.5, 1.5).
        Vector2 targetScale = transform.localScale * scaleMultiplier;

        if (targetScale.magnitude > maxScale.magnitude)
        {
            targetScale = maxScale;
        }

        float t = 0;

        while (t < 1)
        {
            // With speed 2 and 0.02-second frames, t grows by 0.04 per frame, so the animation
            // takes 25 frames. Lerp clamps t, so the last frame lands exactly on the target.
            t += Time.deltaTime * currentScaleSpeed;
            transform.localScale = Vector2.Lerp(startScale, targetScale, t);
            yield return null;
        }

        DoneScaling = true;
        // Clearing the handle is what lets the next ScaleToTarget call start.
        scaleCo = null;
    }

    IEnumerator ScaleToTargetCo(Vector2 targetScale)
    {
        DoneScaling = false;

        Vector2 startScale = transform.localScale;

        if (targetScale.magnitude > maxScale.magnitude)
        {
            targetScale = maxScale;
        }

        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime * currentScaleSpeed;
            transform.localScale = Vector2.Lerp(startScale, targetScale, t);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }
    #endregion

    #region Fields
    float currentScaleSpeed;

    Coroutine scaleCo;
    #endregion
}
