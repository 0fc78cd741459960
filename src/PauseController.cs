/*
 * Pauses and resumes play by setting Time.timeScale to 0 or 1, shows the optional pausePanel while
 * paused, and exposes the state in a static flag that DisplayTimePassed reads.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    [SerializeField]
    private GameObject pausePanel;
    public static bool IsGamePaused { get; private set; }

    void Start()
    {
        // The static flag outlives scene loads, so it is cleared when this component starts.
        IsGamePaused = false;
    }

    public void UnpauseGame()
    {
        IsGamePaused = false;
        Time.timeScale = 1;

        if(pausePanel)
            pausePanel.SetActive(IsGamePaused);
    }

    public void PauseGame()
    {
        IsGamePaused = true;
        Time.timeScale = 0;

        if(pausePanel)
            pausePanel.SetActive(IsGamePaused);
    }
}
