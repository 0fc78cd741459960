using System.Collections.Generic;
using UnityEngine;

public class ClimbableObject : MonoBehaviour
{
    #region Properties
    public Transform[] waypoints;
    #endregion

    #region Fields
    List<Vector3> defaultPositions;
    #endregion

    #region Internal Methods
    /// <summary>
    /// Save the default positions of this object
    /// </summary>
	void Awake()
    {
        defaultPositions = new List<Vector3> ();
        foreach (Transform _t in waypoints)
        {
            // World positions are saved, since climbing moves the waypoints.
            defaultPositions.Add (_t.position);
        }
    }

    /// <summary>
    /// When disabling, reset the positions to their defaults.
    /// </summary>
    void OnDisable ()
    {
        // Waypoints are indexed by the saved count, so the array must not shrink after Awake.
        for (int i = 0; i < defaultPositions.Count; i++)
        {
            waypoints[i].position = defaultPositions[i];
        }
    }
    #endregion
}
