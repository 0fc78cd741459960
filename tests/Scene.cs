using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and builds its scene as a scene file would: objects are
/// made inactive, given their components and field values, then switched on.
/// </summary>
public abstract class SceneTest
{
    protected readonly List<string> log = new List<string>();

    protected SceneTest()
    {
        Host.Reset();
    }

    protected UnityEvent Log(string entry)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => log.Add(entry));
        return unityEvent;
    }

    protected static GameObject Inactive(string name, Vector3 position = default(Vector3), Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        if (parent != null) gameObject.transform.SetParent(parent, false);
        gameObject.transform.position = position;
        return gameObject;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, "expected " + expected + " but was " + actual.x + ", " + actual.y + ", " + actual.z);
    }

    protected static Camera MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        return camera.AddComponent<Camera>();
    }
}
