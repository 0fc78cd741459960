/*
 * Checks that EnableObjectFromList switches its active object and its image sprite only when a new
 * target is activated, and counts the switch, activation and attempt notifications. Each object
 * carries an ObjectTarget pointing at itself. A target is chosen with SetListTarget, and the
 * chooser is reached through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class EnableObjectFromListTests : SceneTest
{
    /// <summary>
    /// The counters start at zero because xUnit builds a new class instance for each test.
    /// </summary>
    int switches, activations, attempts;

    void Count() { switches++; }

    [Fact]
    public void ActivatingATargetSwitchesTheActiveObjectAndImageOnce()
    {
        var objects = new List<GameObject> { new GameObject("A"), new GameObject("B") };
        var targets = objects.ConvertAll(o =>
        {
            var target = o.AddComponent<ObjectTarget>();
            target.Object = o;
            target.Sprite = new Sprite();
            return target;
        });
        var onNewActive = new UnityEvent();
        onNewActive.AddListener(() => activations++);
        var onAttempt = new UnityEvent();
        onAttempt.AddListener(() => attempts++);
        var list = Inactive("List");
        var image = list.AddComponent<Image>();
        list.AddComponent<EnableObjectFromList>().Set("currentActiveImage", image).Set("gameObjects", objects)
            .Set("defaultObject", targets[0]).Set("onNewActiveUnityEvent", onNewActive).Set("onActivationAttemptEvent", onAttempt);
        list.SetActive(true);
        Host.Step();
        // After the first frame only the default object A is active.
        Assert.False(objects[1].activeSelf);

        // The switch event is static, so the handler is removed in finally even if an assertion
        // fails; otherwise it would keep counting in other tests.
        EnableObjectFromList.OnBeforeSwitch += Count;
        try
        {
            var chooser = EnableObjectFromList.Instance;
            targets[1].SetListTarget();
            chooser.HandleActivationAttempt();
            chooser.ActivateTarget();
            Assert.True(objects[1].activeSelf && !objects[0].activeSelf);
            Assert.Equal(targets[1].Sprite, image.sprite);
            // One switch, one new-active event and one attempt.
            Assert.Equal((1, 1, 1), (switches, activations, attempts));

            chooser.HandleActivationAttempt();
            chooser.ActivateTarget();
            chooser.NullTarget();
            chooser.HandleActivationAttempt();
            chooser.ActivateTarget();
            // Activating B again while it is active adds an attempt but no switch or activation.
            // After NullTarget the attempt is not counted at all, which gives (1, 1, 2).
            Assert.Equal((1, 1, 2), (switches, activations, attempts));
        }
        finally
        {
            EnableObjectFromList.OnBeforeSwitch -= Count;
        }
    }
}
