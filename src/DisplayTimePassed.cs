/*
 * Shows elapsed round time as minutes:seconds and saves it every frame under the active scene's
 * name plus "Timer", the same key TimeBasedStarScorer reads on enable. Counting runs between
 * RoundManager's round-start and round-finish events, or as set by SetTimerActive, and stops while
 * PauseController.IsGamePaused is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DisplayTimePassed : MonoBehaviour
{
    private Text timeText;
    
    private float secondsPassed;
    private bool canCount;

    public void SetTimerActive(bool isActive)
    {
        canCount = isActive;
    }

    private void ActivateTimer()
    {
        canCount = true;
    }
    private void DeactivateTimer()
    {
        canCount = false;
    }

    public void ResetTimer()
    {
        secondsPassed = 0;
        PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Timer", secondsPassed);
    }

    private void Awake()
    {
        timeText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Resumes from the saved value, so the time carries over when the object is enabled again
        // or the scene is reloaded.
        secondsPassed = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name + "Timer", 0f);
        
        RoundManager.OnRoundStart += ActivateTimer;
        RoundManager.OnRoundFinish += DeactivateTimer;
    }
    
    /// <summary>
    /// Unsubscribes so the static events do not keep calling a disabled object.
    /// </summary>
    private void OnDisable()
    {
        RoundManager.OnRoundStart -= ActivateTimer;
        RoundManager.OnRoundFinish -= DeactivateTimer;
    }
    
    
    private void Update()
    {
        if (canCount && !PauseController.IsGamePaused)
            secondsPassed += Time.deltaTime;

        PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Timer", secondsPassed);
        
        timeText.text = string.Format("{0:0}:{1:00}", (int)secondsPassed / 60, (int)secondsPassed % 60);
    }
}
