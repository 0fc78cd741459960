/*
 * When enabled, reads the level's saved score and invokes that many star events from the start: a
 * score of 2 fires events 0 and 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class RecoverStarScore : MonoBehaviour
{
    [SerializeField] private string levelName = default;
    [SerializeField] private UnityEvent[] starEvents = default;

    private void OnEnable()
    {
        var score = PlayerPrefs.GetInt(levelName + "Score", 0);

        for(int i = 0; i < score; i++)
        {
            starEvents[i].Invoke();
        }
    }
}
