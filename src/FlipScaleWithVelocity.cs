using UnityEngine;

public class FlipScaleWithVelocity : MonoBehaviour
{
    #region Properties
    Vector2 originalScale;
    Rigidbody2D rigidB;

    [SerializeField]
    private float magnitudeThresholdToFlip = 0.5f;
    #endregion

    #region Instance Methods
    /// <summary>
    /// Make the player always face the way they are moving
    /// </summary>
    private void Update()
    {
        // Tween rotation so we make sure the player (while on moving platforms) has their rotation repaired
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.FromToRotation(Vector2.up, GroundDetector.GroundHit.normal), Time.deltaTime * 5);
        // Speeds between -threshold and +threshold leave the facing unchanged, so it does not flip
        // back and forth near rest.
        if(rigidB.velocity.x > magnitudeThresholdToFlip) // If moving right, face the right
        {
            transform.localScale = originalScale;
        }
        else if(rigidB.velocity.x < -magnitudeThresholdToFlip) // If moving left, face the left
        {
            transform.localScale = new Vector2 (-originalScale.x, originalScale.y);
        }
    }

    /// <summary>
    /// Method to input player movement right
    /// </summary>
    public void FaceRight()
    {
        // Keeps the current size and only sets the sign, unlike Update, which restores
        // originalScale.
        transform.localScale = new Vector2 (Mathf.Abs(transform.localScale.x), transform.localScale.y);
    }

    /// <summary>
    /// Method to input player movement left
    /// </summary>
    public void FaceLeft ()
    {
        transform.localScale = new Vector2 (-Mathf.Abs(transform.localScale.x), transform.localScale.y);
    }

    /// <summary>
    /// Reverts back to local scale value
    /// </summary>
    public void RevertToOriginalLocalScale ()
    {
        transform.localScale = originalScale;
    }

    private void Awake()
    {
        // Captured in Awake; Update treats this size as facing right.
        originalScale = transform.localScale;
        rigidB = GetComponent <Rigidbody2D>();
    }
    #endregion
}
