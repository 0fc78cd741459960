/*
 * Keeps the first SoundEffectsManager that wakes as the static Instance and plays one-shot clips
 * by sound type on its AudioSource.
 */
using UnityEngine;

/// <summary>
/// Plays the clip set for each sound type through one AudioSource.
/// </summary>
public class SoundEffectsManager : MonoBehaviour
{
    public static SoundEffectsManager Instance;

    public enum SoundType
    {
        LastActionUndo,
        AllActionsUndo
    }

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip lastActionUndoClip;
    [SerializeField] private AudioClip allActionsUndoClip;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PlaySoundEffect(SoundType soundType)
    {
        // Any type other than LastActionUndo plays the all-actions clip.
        audioSource.PlayOneShot(soundType == SoundType.LastActionUndo ? lastActionUndoClip : allActionsUndoClip);
    }
}
