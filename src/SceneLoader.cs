/*
 * Loads scenes through SceneManager and records the last requested scene in PlayerPrefs, so that
 * LoadLastScene can reopen it later. The PlayerPrefs key and the fallback scene name are the same
 * string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private string targetSceneName;
    
    private string lastSceneString = "TheKnot";
    private string firstSceneString = "TheKnot";

    public void SetTargetScene(string name)
    {
        // Remember the scene we need to go to after the loading screen
        PlayerPrefs.SetString(lastSceneString, name);
        targetSceneName = name;
    }
    
    public void LoadTargetScene()
    {
        // targetSceneName lives only in this instance and is not read back from PlayerPrefs, so
        // SetTargetScene must have been called on this same object first.
        if (!string.IsNullOrEmpty(targetSceneName))
        {
            SceneManager.LoadScene(targetSceneName);
        }
    }
    public void ResetStartingScene()
    {
        PlayerPrefs.SetString(lastSceneString, firstSceneString);
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadScene(string sceneName)
    {
        PlayerPrefs.SetString(lastSceneString, sceneName);
        SceneManager.LoadScene(sceneName);
    }

    public void LoadLastScene()
    {
        print(PlayerPrefs.GetString(lastSceneString, firstSceneString));
        SceneManager.LoadScene(PlayerPrefs.GetString(lastSceneString, firstSceneString));
    }
}
