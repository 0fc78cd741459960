using UnityEngine;

public class OnPlayerDeathRevertToPosition : MonoBehaviour
{
    private Vector2 originalPosition;

    //Get our original position
    private void Start()
    {
        // The position is read in Start, so moves made during Awake or OnEnable count as the
        // origin.
        originalPosition = transform.position;
    }
    
    //Subscribe our ResetPosition method to our PlayerDeath events
    private void OnEnable()
    {
        PlayerDeath.OnReset += ResetPosition;
    }
    
    //Unsubscribe our ResetPosition method to our PlayerDeath events
    private void OnDisable()
    {
        PlayerDeath.OnReset -= ResetPosition;
    }
    
    //Set our position back to our original
    public void ResetPosition()
    {
        // Only X and Y are stored; resetting sets Z to 0.
        transform.position = originalPosition;
    }
}
