/*
 * Tests the EpicToonFX demo firing. Key presses cycle ETFXFireProjectile through two projectile
 * prefabs, a button text shows the current selection, and a mouse click launches the selected
 * prefab toward the point clicked. The constructor places a 3D box at (2, 1, 0) as the only target
 * and steps once so the components are running before each test.
 */
using EpicToonFX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectFiringTests : SceneTest
{
    readonly ETFXFireProjectile fire;
    readonly Text buttonText;

    public EffectFiringTests()
    {
        MainCamera();
        var target = new GameObject("Wall");
        target.transform.position = new Vector3(2, 1, 0);
        target.AddComponent<BoxCollider>();
        var projectiles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Fireball is the first prefab, so it stays selected until a key changes it.
            projectiles[i] = Host.Prefab(i == 0 ? "Fireball" : "Ice");
            projectiles[i].AddComponent<Rigidbody>();
            projectiles[i].AddComponent<ETFXProjectileScript>();
        }
        var fireObject = Inactive("Fire");
        fire = fireObject.AddComponent<ETFXFireProjectile>();
        fire.projectiles = projectiles;
        fire.spawnPosition = fireObject.transform;
        var button = Inactive("Button");
        buttonText = button.AddComponent<Text>();
        button.AddComponent<ETFXButtonScript>().effectScript = fire;
        button.SetActive(true);
        fireObject.SetActive(true);
        Host.Step();
    }

    static void Click()
    {
        Host.SetMousePosition(new Vector3(1176, 648));
        Host.PressKey(KeyCode.Mouse0);
        Host.Step();
    }

    [Fact]
    public void TheKeysCycleTheProjectilesAndAClickFiresTheSelectedOneAtTheHitPoint()
    {
        Host.PressKey(KeyCode.D);
        Host.Step();
        Assert.Equal("Ice", buttonText.text);
        Host.PressKey(KeyCode.RightArrow);
        Host.Step();
        // With two projectiles, moving right from Ice wraps back to Fireball, and moving left from
        // Fireball wraps to Ice.
        Assert.Equal("Fireball", buttonText.text);
        Host.PressKey(KeyCode.A);
        Host.Step();
        Assert.Equal("Ice", buttonText.text);

        fire.AdjustSpeed(500);
        Click();
        var shot = GameObject.Find("Ice(Clone)");
        // A default box is one unit wide, so its near face is at z -0.5. The shot heads from the
        // origin to (2, 1, -0.5), and after AdjustSpeed(500) the expected velocity is that
        // direction at length 10, with the impact normal facing back.
        Vector3 toHit = new Vector3(2, 1, -0.5f).normalized;
        Near(toHit * 10, shot.GetComponent<Rigidbody>().velocity);
        Near(Vector3.back, shot.GetComponent<ETFXProjectileScript>().impactNormal);
    }

    [Fact]
    public void AClickOverTheUiOrMissingEverythingFiresNothing()
    {
        var panel = new GameObject("Panel");
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        panel.transform.position = new Vector3(1176, 648);
        panel.AddComponent<Image>();
        // A UI Image under the cursor blocks the click.
        Click();
        Assert.Null(GameObject.Find("Fireball(Clone)"));

        panel.SetActive(false);
        Host.SetMousePosition(new Vector3(100, 100));
        Host.PressKey(KeyCode.Mouse0);
        Host.Step();
        // With the panel hidden, a click at (100, 100) misses everything and also fires nothing;
        // clicking at the earlier position then fires a fireball.
        Assert.Null(GameObject.Find("Fireball(Clone)"));
        Click();
        Assert.NotNull(GameObject.Find("Fireball(Clone)"));
    }
}
