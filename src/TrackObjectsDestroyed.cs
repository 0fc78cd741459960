using UnityEngine;

public class TrackObjectsDestroyed : MonoBehaviour
{
    #region Properties
    [SerializeField]
    GameObject objectsToDestroy;
    [SerializeField]
    float maxObjects = 60;
    #endregion

    #region Fields
    float currentNumberDestroyed;
    GameObject currentObjects;

    public delegate void Round(float percentage);
    public event Round OnRoundFinish;
    #endregion

    #region Instance Methods
    public void AddToNumberDestroyed()
    {
        currentNumberDestroyed += 1;
    }
    #endregion

    #region Internal Methods
    void OnEnable()
    {
        currentNumberDestroyed = 0;
        // Each enable spawns a fresh copy and restarts the count; OnDisable destroys that copy.
        currentObjects = Instantiate(objectsToDestroy, transform.position, objectsToDestroy.transform.rotation);
    }

    void OnDisable()
    {
        Destroy(currentObjects);
    }

    /// <summary>
    /// Takes the amount of scene objects currently destroyed, and divides that by the maximum amount in that scene, then broadcasts it.
    /// </summary>
    public void CalculatePercentageDestroyed()
    {
        // Both operands are floats, so fractions survive: 45 destroyed out of 60 gives 75.
        float _percentage = (currentNumberDestroyed / maxObjects) * 100;//Calculate percentage of scene cleaned up

        // Null when nothing has subscribed.
        if (OnRoundFinish != null)
        {
            OnRoundFinish(_percentage);//Broadcast to counter classes
        }

        print("PERCENTAGE CLEANED: " + _percentage);
    }
    #endregion
}
