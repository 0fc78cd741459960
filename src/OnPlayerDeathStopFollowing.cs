using UnityEngine;

public class OnPlayerDeathStopFollowing : MonoBehaviour
{
    private FollowTagWithinRange follow;

    //Subscribe our StopFollowing and EnableFollowing to our PlayerDeath and reset events
    private void OnEnable()
    {
        // The component is fetched again each time so the same one is unsubscribed in OnDisable.
        follow = GetComponent<FollowTagWithinRange>();

        PlayerDeath.OnDeath += follow.StopFollowing;
        PlayerDeath.OnReset += follow.EnableFollowing;
    }

    //Unsubscribe our StopFollowing and EnableFollowing to our PlayerDeath and reset events
    private void OnDisable()
    {
        PlayerDeath.OnDeath -= follow.StopFollowing;
        PlayerDeath.OnReset -= follow.EnableFollowing;
    }
}
