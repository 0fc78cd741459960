/*
 * Fires the selected projectile prefab toward whatever the mouse ray hits when the left button is
 * pressed, unless the pointer is over a UI element. D or Right Arrow and A or Left Arrow move an
 * index through the prefab array, wrapping at both ends. Each change tells the button script found
 * at Start to refresh its names. A spawned instance is aimed at the hit point, pushed with a force
 * scaled by speed, and given the hit surface normal.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXFireProjectile : MonoBehaviour
    {
        RaycastHit hit;

        public GameObject[] projectiles;
        [HideInInspector]
        public int currentProjectile = 0;
        public Transform spawnPosition;
        public float speed = 1000f;
        ETFXButtonScript selectedProjectileButton;

        void Start()
        {
            // The script is looked up by object name once and cached, because nextEffect and
            // previousEffect both call into it.
            selectedProjectileButton = GameObject.Find("Button").GetComponent<ETFXButtonScript>();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
                nextEffect();
            if (Input.GetKeyDown(KeyCode.D))
                nextEffect();

            // The else means A and Left Arrow pressed in the same frame step back once, while D
            // and Right Arrow together step forward twice.
            if (Input.GetKeyDown(KeyCode.A))
                previousEffect();
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
                previousEffect();

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // A shot needs both a pointer off the UI and a collider within 100 units along the
                // camera ray through the mouse.
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f))
                {
                    GameObject effectInstance = GameObject.Instantiate(projectiles[currentProjectile], spawnPosition.position, Quaternion.identity);
                    // Aiming first matters because the force below is applied along the instance's
                    // forward axis.
                    effectInstance.transform.LookAt(hit.point);
                    Rigidbody effectInstanceRigidbody = effectInstance.GetComponent<Rigidbody>();
                    // This is a single Force-mode push, so the resulting velocity also depends on
                    // the rigidbody's mass and the physics step.
                    effectInstanceRigidbody.AddForce(effectInstance.transform.forward * speed, ForceMode.Force);

                    ETFXProjectileScript effectInstanceComponent = effectInstance.GetComponent<ETFXProjectileScript>();
                    effectInstanceComponent.impactNormal = hit.normal;
                }
            }

            // The debug ray is drawn every frame with the same 100-unit length as the raycast, so
            // it shows the reach of a shot.
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, Camera.main.ScreenPointToRay(Input.mousePosition).direction * 100, Color.yellow);
        }

        /// <summary>
        /// Next Effect.
        /// </summary>
        public void nextEffect()
        {
            currentProjectile++;
            // With 3 prefabs, index 2 becomes 3 and wraps to 0.
            if (currentProjectile >= projectiles.Length)
                currentProjectile = 0;

            selectedProjectileButton.getProjectileNames();
        }

        /// <summary>
        /// Previouses the effect.
        /// </summary>
        public void previousEffect()
        {
            currentProjectile--;
            // Index 0 becomes -1 and wraps to the last prefab.
            if (currentProjectile < 0)
                currentProjectile = projectiles.Length - 1;

            selectedProjectileButton.getProjectileNames();
        }

        /// <summary>
        /// Adjusts the speed of the projectile.
        /// </summary>
        /// <param name="newSpeed">New speed.</param>
        public void AdjustSpeed(float newSpeed)
        {
            // Only projectiles fired afterwards use the new value.
            speed = newSpeed;
        }
    }
}
