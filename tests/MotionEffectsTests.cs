/*
 * Checks motion components on 2D bodies: facing the velocity, flipping scale, spinning, landing
 * upright, scaling with distance, playing particles by speed, and showing a path over climbable
 * ground. Some of them read the static move direction that InputManager sets from the axes. That
 * is why Press feeds axes through a fresh InputManager, and Dispose returns the direction to zero.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MotionEffectsTests : SceneTest, IDisposable
{
    /// <summary>
    /// Pressing nothing keeps the static move direction from carrying into the next test.
    /// </summary>
    public void Dispose() { Press(0, 0); }

    static void Press(float x, float y)
    {
        Host.SetAxis("Horizontal", x);
        Host.SetAxis("Vertical", y);
        // A new manager is created each time, since only HandlePCInput is needed to update the
        // static direction.
        new GameObject("Input").AddComponent<InputManager>().HandlePCInput();
    }

    /// <summary>
    /// Each component is added to an inactive object that already has a Rigidbody2D. Start
    /// activates it after the fields are set.
    /// </summary>
    static T Add<T>(Vector3 position = default) where T : Component
    {
        var gameObject = Inactive(typeof(T).Name, position);
        gameObject.AddComponent<Rigidbody2D>();
        return gameObject.AddComponent<T>();
    }

    static Rigidbody2D Start(Component component)
    {
        component.gameObject.SetActive(true);
        return component.GetComponent<Rigidbody2D>();
    }

    static float Angle(Component component) { return component.transform.eulerAngles.z; }

    [Fact]
    public void FaceDirectionOfVelocity()
    {
        var face = Add<FaceDirectionOfVelocity>();
        var body = Start(face.Set("transformToTurn", face.transform).Set("damping", 0.02f));
        body.velocity = Vector2.up;
        Host.Step();
        Assert.Equal(90, Angle(face), 3);
        body.velocity = Vector2.right;
        Press(-1, 0);
        Host.Step();
        // The body still moves right, but pressing left turns the object to 180 degrees. The input
        // direction wins over the velocity here.
        Assert.Equal(180, Angle(face), 3);
    }

    [Fact]
    public void FlipScaleWithVelocity()
    {
        // A ground normal of (-1,1) tilts the surface by 45 degrees. This is the angle the object
        // ends up with.
        GroundDetector.GroundHit = new RaycastHit2D { normal = new Vector2(-1, 1).normalized };
        var flip = Add<FlipScaleWithVelocity>();
        flip.transform.localScale = new Vector3(2, 2, 1);
        var body = Start(flip);
        body.velocity = Vector2.left;
        Host.Step();
        body.velocity = new Vector2(0.3f, 0);
        Host.Steps(100);
        // One step of leftward velocity flips the x scale to -2. The later slow rightward speed of
        // 0.3 does not flip it back.
        Assert.Equal(-2, flip.transform.localScale.x);
        Assert.Equal(45, Angle(flip), 1);
        flip.FaceRight();
        Assert.Equal(2, flip.transform.localScale.x);
        flip.FaceLeft();
        Assert.Equal(-2, flip.transform.localScale.x);
        flip.transform.localScale = Vector3.one;
        flip.RevertToOriginalLocalScale();
        // Reverting restores the scale recorded before the test changed it to one.
        Near(new Vector3(2, 2), flip.transform.localScale);
    }

    [Fact]
    public void RotateOverTime()
    {
        var spin = Add<RotateOverTime>().Set("rotateAboutZ", true);
        Start(spin);
        Host.Steps(10);
        Assert.Equal(10, Angle(spin), 3);
        Host.Steps(50);
        Assert.Equal(50, Angle(spin), 3);
    }

    [Fact]
    public void RotateToLandUpright()
    {
        GroundDetector.IsGrounded = false;
        var ground = new GameObject("Ground") { layer = 12 };
        ground.transform.position = new Vector3(2, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        int landed = 0;
        var onLand = new UnityEvent();
        onLand.AddListener(() => landed++);
        var land = Add<RotateToLandUpright>(new Vector3(0, 3));
        land.transform.eulerAngles = new Vector3(0, 0, 90);
        var body = Start(land.Set("detectionPoint", land.transform).Set("transformToRotate", land.transform)
            .Set("groundMask", 1 << 12).Set("detectionLength", 10).Set("onLandDetectedUnityEvent", onLand));
        land.SetRotateActive(true);
        Host.Steps(20);
        Assert.Equal(0, Angle(land), 3);
        Near(new Vector3(4, 4), body.velocity);
        land.transform.eulerAngles = new Vector3(0, 0, 90);
        Host.Steps(20);
        // After landing, turning the object back to 90 degrees stays as it is, and the land event
        // has fired only once.
        Assert.Equal(90, Angle(land), 3);
        Assert.Equal(1, landed);
    }

    [Fact]
    public void ScaleDownWithDistanceFromStart()
    {
        var scale = Add<ScaleDownWithDistanceFromStart>();
        scale.transform.localScale = new Vector3(2, 2, 1);
        Start(scale).transform.position = new Vector3(0, 3);
        Host.Step();
        // Moving 3 units from the start shrinks the starting scale of 2 to 0.5.
        Near(new Vector3(0.5f, 0.5f), scale.transform.localScale);
    }

    [Fact]
    public void PlayParticleOnVelocity()
    {
        var play = Add<PlayParticleOnVelocity>();
        var particle = play.gameObject.AddComponent<ParticleSystem>();
        var body = Start(play.Set("particle", particle));
        // A speed of 3 plays the particles and a speed of 1 stops them. Going back to 3 plays them
        // again.
        foreach (var (speed, playing) in new[] { (3, true), (1, false), (3, true) })
        {
            body.velocity = new Vector2(speed, 0);
            Host.Step();
            Assert.Equal(playing, particle.isPlaying);
        }
    }

    [Fact]
    public void PathableDetector()
    {
        // The vine is a unit box at the origin on layer 13, the layer the detector checks.
        new GameObject("Vine") { layer = 13 }.AddComponent<BoxCollider2D>();
        var path = Inactive("Path");
        var detector = Add<PathableDetector>();
        Start(detector.Set("pathToActivate", path).Set("groundLayerMask", 1 << 13).Set("groundDetectPoint", detector.transform));
        // The path shows only when up is pressed over the vine. Not pressing, or standing at x = 5
        // away from the vine, hides it.
        foreach (var (y, x, shown) in new[] { (1, 0, true), (0, 0, false), (1, 5, false) })
        {
            Press(0, y);
            detector.transform.position = new Vector3(x, 0);
            Host.Step();
            Assert.Equal(shown, path.activeSelf);
        }
    }
}
