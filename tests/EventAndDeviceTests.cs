/*
 * Covers small event components: a key-press event with an optional once-only mode, an event fired
 * at start, an event repeating on a time interval, the static Timer.Schedule, a screen-sleep
 * setting and link opening. LogTest is the shared base that builds a component whose UnityEvent
 * writes into the log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public abstract class LogTest : SceneTest
{
    protected T Build<T>(string field, string entry, params (string, object)[] fields) where T : MonoBehaviour
    {
        // Every field is set while the object is inactive, and the object is activated last, so
        // the component already has its event and settings when it becomes active.
        var o = Inactive(typeof(T).Name);
        T c = o.AddComponent<T>().Set(field, Log(entry));
        foreach (var (name, value) in fields) c.Set(name, value);
        o.SetActive(true);
        return c;
    }
}

public class EventAndDeviceTests : LogTest
{
    AnyKeyEvent AnyKey(bool once) { return Build<AnyKeyEvent>("onKeyPress", "key", ("executeOnlyOnce", once)); }

    [Fact]
    public void EachKeyPressFiresTheEventThatActivatesTheMenu()
    {
        var menu = Inactive("Menu");
        AnyKeyEvent anyKey = AnyKey(false).Set("objectToActivate", menu);
        ((UnityEvent)anyKey.Get("onKeyPress")).AddListener(anyKey.Activate);
        Host.Step();
        Assert.False(menu.activeSelf);
        Host.PressKey(KeyCode.A);
        Host.Step();
        Assert.True(menu.activeSelf);
        Host.PressButton("Fire1");
        Host.Steps(2);
        // A key press and a Fire1 button press each log once; the extra frame after the button
        // adds nothing.
        Assert.Equal(2, log.Count);
    }

    [Fact]
    public void OnlyOnceIgnoresLaterPressesButNotInvoke()
    {
        AnyKeyEvent anyKey = AnyKey(true);
        Host.PressKey(KeyCode.A);
        Host.Step();
        Host.PressKey(KeyCode.D);
        Host.Step();
        anyKey.Invoke();
        // Pressing A logs, D is ignored once the event has fired, and calling Invoke directly
        // still logs.
        Assert.Equal(2, log.Count);
    }

    [Fact]
    public void StartFiresOnceAtTheFirstFrame()
    {
        var start = Build<OnStartInvokeUnityEvent>("unityEvent", "start");
        Assert.Empty(log);
        Host.Step();
        start.enabled = false;
        start.enabled = true;
        Host.Step();
        // Building logs nothing until the first frame, and disabling then re-enabling does not
        // fire the event again.
        Assert.Single(log);
    }

    [Fact]
    public void TheIncrementFiresEveryIntervalWhileEnabledAndRestartsOnEnable()
    {
        var every = Build<InvokeUnityEveryTimeIncrement>("unityEvent", "tick", ("timeIncrement", 0.5f));
        Host.Steps(60);
        // At 0.5 s intervals, sixty frames give two ticks.
        Assert.Equal(2, log.Count);
        every.enabled = false;
        Host.Steps(60);
        every.enabled = true;
        Host.Steps(20);
        Assert.Equal(2, log.Count);
        Host.Steps(10);
        // Nothing fires while disabled. After re-enabling, the interval starts again from zero, so
        // 20 frames are too few and 30 reach the third tick.
        Assert.Equal(3, log.Count);
    }

    [Fact]
    public void ScheduleRunsTheTaskAfterTheDelay()
    {
        // LinkOpener serves here only as a MonoBehaviour host for the scheduled task.
        var owner = new GameObject("Owner").AddComponent<LinkOpener>();
        Timer.Schedule(owner, 0.5f, () => log.Add("task"));
        Host.Steps(20);
        Assert.Empty(log);
        Host.Steps(10);
        Assert.Single(log);
    }

    [Fact]
    public void TheScreenNeverSleepsAndTheLinkOpens()
    {
        new GameObject("Screen").AddComponent<NeverSleepScreen>();
        Host.Step();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        new GameObject("Link").AddComponent<LinkOpener>().OpenLink("https://example.com");
        // The host records the address that OpenLink opened.
        Assert.Equal("https://example.com", Host.OpenedUrl);
    }
}
