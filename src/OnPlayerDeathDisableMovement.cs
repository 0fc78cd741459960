using UnityEngine;

public class OnPlayerDeathDisableMovement : MonoBehaviour
{
    private Movement[] movements;

    private void Awake()
    {
        // The children are collected once, so Movement components added later are never
        // subscribed.
        movements = GetComponentsInChildren<Movement>();
    }

    //Subscribes movement depending on if the player died or resetted
    private void OnEnable()
    {
        // Death stops every child's movement and reset restores it; the same pairs are removed in
        // OnDisable.
        foreach (Movement movement in movements)
        {
            PlayerDeath.OnDeath += movement.DisableMovement;
            PlayerDeath.OnReset += movement.EnableMovement;
        }
    }

    //Unsubscribes movement depending on if the player died or resetted
    private void OnDisable()
    {
        foreach (Movement movement in movements)
        {
            PlayerDeath.OnDeath -= movement.DisableMovement;
            PlayerDeath.OnReset -= movement.EnableMovement;
        }
    }

    //Methods for our UnityEvents for enabling or disabling our movement
    public void EnableAllMovement()
    {
        foreach (Movement movement in movements)
        {
            movement.EnableMovement();
        }
    }

    public void DisableAllMovement()
    {
        foreach (Movement movement in movements)
        {
            movement.DisableMovement();
        }
    }
}
