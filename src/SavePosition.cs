/*
 * Keeps this object's 2D position as JSON in PlayerPrefs, under scene name plus object name plus
 * "Position". The position is restored in Awake and rewritten every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavePosition : MonoBehaviour
{
    string positionString = "Position";

    private void Awake()
    {
        SetPosition();
    }

    void SetPosition()
    {
        string json = PlayerPrefs.GetString(SceneManager.GetActiveScene().name + gameObject.name + positionString, string.Empty);

        // With no saved entry, the object keeps the position it was placed at.
        if (!string.IsNullOrEmpty(json))
        {
            Vector2 position = JsonUtility.FromJson<Vector2>(json);
            transform.position = position;
        }
    }

    private void Update()
    {
        UpdateJson();
    }

    void UpdateJson()
    {
        // Converting to Vector2 drops z, so a restored position has z 0.
        Vector2 position = transform.position;
        string json = JsonUtility.ToJson(position);
        PlayerPrefs.SetString(SceneManager.GetActiveScene().name + gameObject.name + positionString, json);
    }
}
