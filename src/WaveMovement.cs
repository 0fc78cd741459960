/*
 * Sets a swimmer's Rigidbody2D velocity each frame from a smoothed direction. In water the
 * direction steers toward the input, with a sine sway along the local up axis once the swimmer
 * moves fast enough. Out of water it drifts toward straight down. Speed is the water or air speed
 * times a burst multiplier, which the Burst coroutine raises for burstLength seconds. burstCo
 * keeps a single burst running, whether BurstSpeed or the Burst button started it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaveMovement : Movement
{
    [Header("Burst")]
    [SerializeField] private bool canBurst = default;
    [SerializeField] private UnityEvent OnBurstBegin = default;
    [SerializeField] private UnityEvent OnBurstEnd = default;

    private Vector2 targetDirection = default;
    private Coroutine burstCo = default;

    public float moveSpeedInWater = 10f;
    public float moveSpeedInAir = 20f;

    [SerializeField] private float minVelocityMagnitudeToApplyWave = 10f;

    [Tooltip("The magnitude of the wave")]
    [SerializeField] private float waveMagnitude = 1f;
    
    [Tooltip("The frequency of the wave")]
    [SerializeField] private float waveFrequency = 2f;

    [Tooltip("The higher the value, the slower the direction changes. Use 0 for instant direction change")]
    [SerializeField] private float dampingInWater = 0.1f;
    [SerializeField] private float dampingInAir = 5f;

    [SerializeField] private float burstSpeedMultiplier = 2f;
    [Tooltip("How long in seconds the burst lasts")]
    [SerializeField] private float burstLength = 1f;
    private float currentBurstSpeedMultiplier = 1f;

    public void BurstSpeed()
    {
        if(burstCo == null)
        {
            burstCo = StartCoroutine(Burst());
        }
    }

    public void AddToDownVelocity(float speed)
    {
        // The added velocity lasts only until the next controlled Update, which overwrites the
        // velocity.
        rigidB.velocity += (Vector2.down * speed);
    }

    private void Awake()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
        // The first frames blend from the object's right axis.
        currentDirection = transform.right;
    }

    private void Update()
    {
        if (!canControlMove)
            return;

        targetDirection = Vector2.zero;

        if (WaterDetector.IsInWater)
        {
            targetDirection += Vector2.right * InputManager.CurrentMoveDirection.x;
            targetDirection += Vector2.up * InputManager.CurrentMoveDirection.y;
        }

        if(targetDirection.magnitude != 0)
        {
            if(rigidB.velocity.magnitude > minVelocityMagnitudeToApplyWave)
            {
                // The sway applies only with input and above the speed limit. With the defaults
                // the offset swings between -1 and +1 along transform.up, one full cycle every pi
                // seconds, about 3.14.
                targetDirection += (Vector2)transform.up * waveMagnitude * Mathf.Sin(Time.time * waveFrequency);
            }
        }

        if (WaterDetector.IsInWater)
        {
            // The Lerp factor is deltaTime divided by damping and is capped at 1 by Lerp. Damping
            // 0.1 at 60 fps gives about 0.17 per frame, and damping 0 gives an infinite factor
            // that clamps to an instant change.
            currentDirection = Vector2.Lerp(currentDirection, targetDirection, Time.deltaTime / dampingInWater);
        }
        else if (!WaterDetector.IsInWater)
        {
            currentDirection = Vector2.Lerp(currentDirection, Vector2.down, Time.deltaTime / dampingInAir);
        }

        // Only an exactly zero direction takes this branch; pointing down keeps a burst from
        // scaling a zero vector.
        if (currentDirection.magnitude == 0 && currentBurstSpeedMultiplier > 1)
        {
            currentDirection = Vector2.down;
        }

        // The direction is not normalized, so its length scales the speed as well: input (1,1)
        // gives about 1.41 times the base speed.
        rigidB.velocity = currentDirection * (WaterDetector.IsInWater ? moveSpeedInWater : moveSpeedInAir) * currentBurstSpeedMultiplier;

        if(canBurst && Input.GetButtonDown("Burst") && burstCo == null)
        {
            burstCo = StartCoroutine(Burst());
        }
    }

    private IEnumerator Burst()
    {
        // Stays raised until the wait ends, or until OnDisable puts it back to 1.
        currentBurstSpeedMultiplier = burstSpeedMultiplier;
        OnBurstBegin.Invoke();
        yield return new WaitForSeconds(burstLength);
        OnBurstEnd.Invoke();
        currentBurstSpeedMultiplier = 1f;
        burstCo = null;
    }

    /// <summary>
    /// Stopping mid-burst also ends the burst, so a re-enabled swimmer moves at normal speed.
    /// </summary>
    private void OnDisable()
    {
        if (burstCo != null)
        {
            StopCoroutine(burstCo);
            burstCo = null;
            OnBurstEnd.Invoke();
            currentBurstSpeedMultiplier = 1f;
        }
    }
}
