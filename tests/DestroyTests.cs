/*
 * Checks two ways objects leave the scene. In the first, components react when a renderer leaves
 * the main camera's view. In the second, DestroyObjectsWithinRange removes colliders on one layer
 * around a point after a delay, and its onDestroy handler adds each removal to
 * TrackObjectsDestroyed, which spawned the objects as a copy of a four-child prefab.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class DestroyTests : SceneTest
{
    [Fact]
    public void RenderersLeavingTheCameraViewFireTheirEvents()
    {
        MainCamera();
        int invisible = 0, destroyed = 0;
        var onInvisible = new UnityEvent();
        onInvisible.AddListener(() => invisible++);
        var events = Inactive("Events");
        events.AddComponent<SpriteRenderer>();
        events.AddComponent<OnBecameInvisibleEvent>().Set("onBecameInvisible", onInvisible);
        events.SetActive(true);
        var destroyer = Inactive("Destroyer");
        destroyer.AddComponent<SpriteRenderer>();
        destroyer.AddComponent<DestroyOnBecameInvisible>().OnDestroy += () => destroyed++;
        destroyer.SetActive(true);
        Host.Step();

        events.transform.position = new Vector3(9, 0);
        Host.Steps(2);
        // Moving to (9, 0) takes the first renderer out of view, and only its invisible event
        // fires.
        Assert.Equal((1, 0), (invisible, destroyed));
        destroyer.transform.position = new Vector3(0, -6);
        Host.Steps(2);
        Assert.Equal((1, 1), (invisible, destroyed));
        // The destroy event has fired, yet the object still exists two frames later.
        Assert.True(destroyer);
    }

    [Fact]
    public void AfterTheDelayObjectsOnTheLayerInRangeAreDestroyedAndTheTrackerCountsThem()
    {
        var set = Host.Prefab("Trash");
        // The children at local (0.5, 0.4) and (-0.5, 0.4) on layer 12 lie about 0.64 from the
        // copy's centre, inside radius 1. The one at (3, 0.4) is out of range and the one on layer
        // 13 is outside the mask, so two of the four are destroyed.
        foreach (var (x, layer) in new[] { (0.5f, 12), (-0.5f, 12), (3f, 12), (0f, 13) })
        {
            var trash = new GameObject("Trash") { layer = layer };
            trash.AddComponent<BoxCollider2D>();
            trash.transform.SetParent(set.transform);
            trash.transform.localPosition = new Vector3(x, 0.4f);
        }
        var tracker = Inactive("Tracker", new Vector3(5, 5)).AddComponent<TrackObjectsDestroyed>().Set("objectsToDestroy", set).Set("maxObjects", 4);
        tracker.gameObject.SetActive(true);
        float percentage = 0;
        tracker.OnRoundFinish += p => percentage = p;
        var range = Inactive("Range", new Vector3(5, 5));
        var onDestroy = new UnityEvent();
        onDestroy.AddListener(tracker.AddToNumberDestroyed);
        range.AddComponent<DestroyObjectsWithinRange>().Set("detectionRadius", 1).Set("layerToDetect", 1 << 12).Set("onDestroy", onDestroy);
        range.SetActive(true);
        Transform spawned = GameObject.Find("Trash(Clone)").transform;
        // The tracker spawned the prefab copy at its own position, which is also the centre of the
        // range.
        Near(new Vector3(5, 5), spawned.position);

        range.GetComponent<DestroyObjectsWithinRange>().EnableDestroyAfterTime(0.5f);
        Host.Steps(20);
        Assert.Equal(4, spawned.childCount);
        Host.Steps(10);
        // Nothing is removed in the first 20 frames of the 0.5 s delay; by frame 30 two children
        // are gone.
        Assert.Equal(2, spawned.childCount);
        tracker.CalculatePercentageDestroyed();
        // Two destroyed out of maxObjects 4 gives 50 percent.
        Assert.Equal(50, percentage);
        tracker.enabled = false;
        Host.Step();
        // Disabling the tracker removes the spawned copy one frame later.
        Assert.False(spawned);
    }
}
