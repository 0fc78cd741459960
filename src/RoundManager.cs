using UnityEngine;
using UnityEngine.Events;

public class RoundManager : MonoBehaviour
{
    public static bool InGame;

    //A round delegate	
    public delegate void Round();

    //Events for our rounds (some examples at finish and start round)
    public static event Round OnRoundStart;
    public static event Round OnRoundFinish;

    [SerializeField]
    private UnityEvent onRoundStartUnityEvent;
    [SerializeField]
    private UnityEvent onRoundFinishUnityEvent;

    //Start our round
    public void Start()
    {
        // A round starts as soon as the scene loads.
        StartRound();
    }

    //Publically available to start our round
    public void StartRound()
    {
        if (OnRoundStart != null)
            OnRoundStart();

        onRoundStartUnityEvent.Invoke();
        // Time scale is set back to 1 in case the game was paused.
        Time.timeScale = 1;
        InGame = true;
    }

    //Publically available to finish our round
    public void FinishRound()
    {
        if (OnRoundFinish != null)
            OnRoundFinish();
        onRoundFinishUnityEvent.Invoke();
        // FinishRound leaves the time scale as it is.
        InGame = false;
    }

}
