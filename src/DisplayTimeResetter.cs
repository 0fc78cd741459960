/*
 * Sets the saved "<scene>Timer" PlayerPrefs float for a scene back to zero.
 */
using UnityEngine;

public class DisplayTimeResetter : MonoBehaviour
{
    public void ResetTimer(string sceneName)
    {
        PlayerPrefs.SetFloat(sceneName + "Timer", 0);
    }
}
