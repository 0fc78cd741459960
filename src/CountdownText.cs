/*
 * Counts down from startTime on a Text once StartCountdown is called, shows minutes:seconds each
 * frame and raises onTimeEnd on reaching zero; each enable resets the time and waits for
 * StartCountdown again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CountdownText : MonoBehaviour
{
    [TooltipAttribute("Time in seconds")]
    [SerializeField]
    private float startTime;

    [SerializeField]
    private UnityEvent onTimeEnd;

    private Text timeText;

    private float currentTime;
    private bool canCountdown;

    public void StartCountdown()
    {
        canCountdown = true;
    }
    
    private void Awake()
    {
        timeText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        canCountdown = false;
        currentTime = startTime;
    }
    
    private void Update()
    {
        if(!canCountdown)
            return;

        currentTime -= Time.deltaTime;
        
        if(currentTime <= 0)
        {
            canCountdown = false;
            onTimeEnd.Invoke();
        }
        
        // Truncates to whole seconds: 125.7 shows "2:05", and a small overshoot below zero shows
        // "0:00".
        timeText.text = string.Format("{0:0}:{1:00}", (int)currentTime / 60, (int)currentTime % 60);
    }
}
