/*
 * Plays a particle system when the parent Rigidbody2D's speed rises above a threshold and stops it
 * when the speed falls below. hasTriggeredPlay makes each Play or Stop happen once per crossing.
 */
using UnityEngine;

public class PlayParticleOnVelocity : MonoBehaviour
{
    [SerializeField] private ParticleSystem particle = default;

    private Rigidbody2D rigidB = default;

    private bool hasTriggeredPlay = false;

    [SerializeField] private float magnitudeThreshold = 2f;

    private void Awake()
    {
        if(GetComponentInParent<Rigidbody2D>())
        {
            rigidB = GetComponentInParent<Rigidbody2D>();
        }
    }

    private void Update()
    {
        // A speed exactly at the threshold matches neither branch, so the current state holds.
        if(rigidB.velocity.magnitude > magnitudeThreshold && !hasTriggeredPlay)
        {
            particle.Play();
            hasTriggeredPlay = true;
        }
        else if(rigidB.velocity.magnitude < magnitudeThreshold && hasTriggeredPlay)
        {
            particle.Stop();
            hasTriggeredPlay = false;
        }
    }
}
