/*
 * Times a round and, when RoundManager reports it finished, turns the time into one to three
 * stars. While RoundManager.InGame is true it adds frame time, and separately adds the time during
 * which any collider on enemyLayerMask is within enemyDetectionRadius. CalculateScore subtracts a
 * percentage of that enemy time, compares the result with the two thresholds, then plays the star
 * events one by one and saves the count under the scene name plus "Score".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TimeBasedStarScorer : MonoBehaviour
{
    [TooltipAttribute("Need to meet or beat this time in seconds to get 3 stars")]
    [SerializeField]
    private float threeStarTime;
    
    [TooltipAttribute("Need to meet or beat this time in seconds to get 2 stars, anything over will be given 1 star")]
    [SerializeField]
    private float twoStarTime = 5f;
    
    [HeaderAttribute("Time Near Enemies")]
    [SerializeField]
    private bool accountsForTimeNearEnemies = true;
    [TooltipAttribute("How much of the time spent near enemies will be used to reduce total time")]
    [SerializeField]
    private float percentageReductionOfEnemies = 20f;
    [SerializeField]
    private LayerMask enemyLayerMask;
    [SerializeField]
    private float enemyDetectionRadius = 3f;

    [HeaderAttribute("Star Events")]
    [SerializeField]
    private UnityEvent[] starAchievedEvents;

    [SerializeField]
    private float delayBetweenEachStar = 0.3f;

    private float timer;
    private float timeNearEnemies;
    
    private void OnEnable()
    {
        RoundManager.OnRoundStart += ResetTimer;
        RoundManager.OnRoundFinish += CalculateScore;
        // Starts from the time DisplayTimePassed saved for this scene; the round-start event
        // resets it to zero.
        timer = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name + "Timer", 0f);
    }

    private void OnDisable()
    {
        RoundManager.OnRoundStart -= ResetTimer;
        RoundManager.OnRoundFinish -= CalculateScore;
    }

    private void ResetTimer()
    {
        timer = 0f;
        timeNearEnemies = 0f;
    }
    
    private void Update()
    {
        if (RoundManager.InGame)
        {
            timer += Time.deltaTime;

            if (accountsForTimeNearEnemies)
            {
                var enemiesInSight = Physics2D.OverlapCircleAll(transform.position, enemyDetectionRadius, enemyLayerMask);
                if (enemiesInSight.Length > 0)
                {
                    timeNearEnemies += Time.deltaTime;
                }
            }
        }
    }

    public void CalculateScore()
    {
        if (accountsForTimeNearEnemies)
        {
            // E.g. 60 s in total with 20 s near enemies at 20 percent gives 60 - 0.2 * 20 = 56 s.
            timer -= percentageReductionOfEnemies / 100 * timeNearEnemies;
        }
        
        // Meeting a threshold counts as beating it; if threeStarTime is not below twoStarTime, the
        // two-star branch can never be reached.
        if (timer <= threeStarTime)
        {
            // give 3 stars
            StartCoroutine(ActivateStars(3));
        }
        else if (timer <= twoStarTime)
        {
            // Give 2 stars
            StartCoroutine(ActivateStars(2));
        }
        else
        {
            // Give 1 star
            StartCoroutine(ActivateStars(1));
        }
    }

    public void GiveStars(int numberOfStars)
    {
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Score", numberOfStars);
    }

    /// <summary>
    /// starAchievedEvents needs at least numberOfStars entries. The score is saved only after the
    /// last delay; e.g. 3 stars with a 0.3 s delay are saved after 0.9 s of scaled time.
    /// </summary>
    private IEnumerator ActivateStars(int numberOfStars)
    {
        for(int i = 0; i < numberOfStars; i++)
        {
            starAchievedEvents[i].Invoke();
            yield return new WaitForSeconds(delayBetweenEachStar);
        }
        
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Score", numberOfStars);
    }
}
