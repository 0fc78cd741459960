/*
 * Each frame, adds rotationMultiplier times deltaTime degrees to each selected Euler axis and
 * clamps the result between minRotation and maxRotation. Axes that are not selected are written
 * back unchanged.
 */
using UnityEngine;

/// <summary>
/// Rotates an object about the X,Y, or Z axis over time.
/// </summary>
public class RotateOverTime : MonoBehaviour
{
    #region Properties
    [Tooltip("The amount to mulitply Time.DeltaTime by to get rotation")]
    [SerializeField]
    private float rotationMultiplier = 50;

    [SerializeField]
    private float minRotation = -180;

    [SerializeField]
    private float maxRotation = 50;

    [SerializeField]
    private bool rotateAboutX;

    [SerializeField]
    private bool rotateAboutY;

    [SerializeField]
    private bool rotateAboutZ;
    #endregion

    #region Internal Methods
    void Update()
    {
        // With a multiplier of 50 and deltaTime 0.02, a selected axis gains 1 degree per frame.
        // Once it reaches maxRotation it stays there.
        transform.eulerAngles = new Vector3
        (
            rotateAboutX ? Mathf.Clamp(transform.eulerAngles.x + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.x,
            rotateAboutY ? Mathf.Clamp(transform.eulerAngles.y + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.y,
            rotateAboutZ ? Mathf.Clamp(transform.eulerAngles.z + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.z
        );
    }
    #endregion
}
