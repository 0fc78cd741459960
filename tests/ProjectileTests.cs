/*
 * Checks that ProjectileShoot fires copies of an "Arrow" prefab at a target, either repeatedly or
 * as a single shot. It also checks that ProjectileMovement flies each arrow to its target and
 * removes it on DestroyArrow. Shoot builds the prefab, the shooter and the target, then starts
 * shooting. Arrow finds a spawned copy by its clone name, so the tests destroy an earlier arrow
 * before looking up a later one.
 */
using UnityEngine;
using Xunit;

public class ProjectileTests : SceneTest
{
    /// <summary>
    /// Kept as a field so a test can move the target after shooting has begun.
    /// </summary>
    Transform target;

    ProjectileShoot Shoot(bool repeating)
    {
        target = new GameObject("Target").transform;
        target.position = new Vector3(5, 0);
        var arrow = Host.Prefab("Arrow");
        arrow.transform.position = new Vector3(0, 2);
        arrow.AddComponent<BoxCollider2D>();
        arrow.AddComponent<ProjectileMovement>().projectileSpeed = 10;
        var shooter = Inactive("Shooter", new Vector3(1, 0));
        var shoot = shooter.AddComponent<ProjectileShoot>().Set("projectileObjectPrefab", arrow).Set("startPosition", shooter.transform)
            .Set("isRepeatinglyShooting", repeating).Set("shootingIntervalSeconds", 0.5f);
        shooter.SetActive(true);
        Host.Step();
        // Called after the first frame, with the target at (5, 0).
        shoot.ShootRepeating(target);
        return shoot;
    }

    static GameObject Arrow() { return GameObject.Find("Arrow(Clone)"); }

    [Fact]
    public void ShootRepeatingUntilStopped()
    {
        ProjectileShoot shoot = Shoot(true);
        // The first arrow exists at once and already sits at (1.2, 0). That is on the line from
        // the shooter at (1, 0) toward the target, not at the prefab's own (0, 2).
        Near(new Vector3(1.2f, 0), Arrow().transform.position);
        Host.Steps(24);
        target.position = new Vector3(1, 4);
        // Re-aims at the moved target. The arrow already in flight keeps its old destination.
        shoot.ShootRepeating(target);
        Host.Steps(2);
        shoot.StopShootingCoroutine();
        GameObject first = Arrow();
        // Once it arrives at (5, 0), the first arrow's collider is disabled.
        Near(new Vector3(5, 0), first.transform.position);
        Assert.False(first.GetComponent<BoxCollider2D>().enabled);
        // Destroyed first, so Arrow() then finds the later arrow aimed at (1, 4).
        first.GetComponent<ProjectileMovement>().DestroyArrow();
        Host.Steps(30);
        Near(target.position, Arrow().transform.position);
        Arrow().GetComponent<ProjectileMovement>().DestroyArrow();
        Host.Step();
        // Once stopped, no new arrow is fired, so after the last one is destroyed none remain.
        Assert.Null(Arrow());
    }

    [Fact]
    public void SingleShotIsTheShootersChild()
    {
        ProjectileShoot shoot = Shoot(false);
        Assert.Equal(shoot.transform, Arrow().transform.parent);
        // Six 0.1-second steps give the arrow time to cover the 4 units from the shooter to the
        // target.
        Host.Steps(6, 0.1f);
        Near(target.position, Arrow().transform.position);
    }
}
