using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ProjectileShoot : MonoBehaviour
{
    // The object that will be spawned after a shoot
    public GameObject projectileObjectPrefab;
    // Start-position: If a top-down approach (instead of a side view), 
    // then the offset vector between the enemy's transform position and the player sprite for a better positioning
    public Transform startPosition;
    public Transform transformToShootAt;
    public UnityEvent OnShootUnityEvent;
    public bool isRepeatinglyShooting;
    // Changes the frequency a shot is initiated (in seconds)
    [TooltipAttribute("The amount in seconds each shot will be fired. If set to 2 the enemy will shoot then wait 2 seconds to fire another")]
    public float shootingIntervalSeconds = 1f;
    private Coroutine shootCoroutine;
    // Start is called before the first frame update
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void InvokeOnShootUnityEvent()
    {
        OnShootUnityEvent.Invoke();
    }

    /// <summary>
    /// Each call stops the earlier shooting and starts a new coroutine, kept for StopShootingCoroutine.
    /// </summary>
    public void ShootRepeating(Transform player)
    {
        transformToShootAt = player;
        StopShootingCoroutine();
        shootCoroutine = StartCoroutine(ShootRepeatingCo());
    }

    public void StopShootingCoroutine()
    {
        Debug.Log("STOP");
        if(shootCoroutine != null)
            StopCoroutine(shootCoroutine);
    }

    private IEnumerator ShootRepeatingCo()
    {
        if (isRepeatinglyShooting)
        {
            while (true)
            {
                // The target's position is sampled at each shot, so projectiles aim where the
                // target was when fired.
                Vector3 targetLoc = transformToShootAt.position;
                var projectileInst = Instantiate(projectileObjectPrefab, startPosition.position, Quaternion.identity).GetComponent<ProjectileMovement>();
                projectileInst.MoveToLocation(targetLoc);
                yield return new WaitForSeconds(shootingIntervalSeconds);
            }
        }
        else
        {
            Vector3 targetLoc = transformToShootAt.position;
            // The single shot spawns as a child of this object at the prefab's world position, not
            // at startPosition.
            var projectileInst = Instantiate(projectileObjectPrefab, transform, true).GetComponent<ProjectileMovement>();
            projectileInst.MoveToLocation(targetLoc);
        }
    }
}
