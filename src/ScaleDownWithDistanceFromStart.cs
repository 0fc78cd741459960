using UnityEngine;

/// <summary>
/// Scales an object down the further it gets from its starting position.
/// </summary>
public class ScaleDownWithDistanceFromStart : MonoBehaviour
{
    #region Properties
    [SerializeField]
    private float scaleSpeed = 1;
    #endregion

    #region Fields
    private Vector2 startingPosition;
    private Vector2 startingScale;
    #endregion

    #region Internal Methods
    void OnEnable()
    {
        // Re-enabling restarts from the current position and scale.
        startingPosition = transform.position;
        startingScale = transform.localScale;
    }

    void Update()
    {
        // Scale is divided by 1 + distance × scaleSpeed; 3 units away at speed 1 gives a quarter
        // of the starting scale.
        transform.localScale = startingScale / (1 + ((((Vector2)transform.position - startingPosition) * scaleSpeed).magnitude));
    }
    #endregion
}
