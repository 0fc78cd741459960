/*
 * Tests UnlockableObject tiers, timed unlocks and availability times, along with TimeStampUnlock's
 * checks. Unlockable builds one object with logging events and links a higher tier to it. When
 * timed, it also adds a build icon prefab, a layout group, a button and a countdown text. State
 * persists in PlayerPrefs under keys built from names, such as "WallKeepState" and
 * "WallUnlockTime". TimePasses writes a timestamp one second in the past so the next check finds
 * the time has elapsed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UnlockTests : SceneTest
{

    UnlockableObject Unlockable(string name, UnlockableObject higher = null, bool timed = false, bool availableAtStart = true)
    {
        var gameObject = Inactive(name);
        var unlockable = gameObject.AddComponent<UnlockableObject>().Set("higherTierUnlockable", higher)
            .Set("availableForUnlockAtStart", availableAtStart);
        foreach (string e in new[] { "onUnlockUnityEvent", "onNotAvailableUnityEvent", "onAvailableUnityEvent" })
            unlockable.Set(e, Log(name + " " + e));
        // Replaces the higher tier's lowerTierUnlockables with an array holding only this object.
        if (higher != null) higher.Set("lowerTierUnlockables", new[] { unlockable });
        if (timed)
        {
            gameObject.AddComponent<TimeStampUnlock>();
            var icon = Host.Prefab("BuildIcon");
            var fill = icon.AddComponent<ImageFill>();
            // One Image fills all three image fields.
            fill.buildIconImage = fill.buildIconBackground = fill.lockedIcon = icon.AddComponent<Image>();
            var group = new GameObject("Icons").AddComponent<VerticalLayoutGroup>();
            unlockable.Set("isTimeStampUnlocked", true).Set("addsBuildIcons", true).Set("buildIcon", icon)
                .Set("buildIconGroup", group).Set("unlockButton", new GameObject("Button").AddComponent<Button>())
                .Set("timeCountdownText", new GameObject("Countdown").AddComponent<Text>());
        }
        return unlockable;
    }

    static void Activate(params UnlockableObject[] unlockables)
    {
        foreach (UnlockableObject unlockable in unlockables) unlockable.gameObject.SetActive(true);
    }

    /// <summary>
    /// Written with the default DateTime.ToString format, the same format the tests pass to
    /// CheckIfTimeStampHasPassed.
    /// </summary>
    static void TimePasses(string key) { PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-1).ToString()); }

    [Fact]
    public void ATierUnlocksOnlyAfterItsLowerTiersAndTheStateIsReappliedOnEnable()
    {
        var keep = Unlockable("Keep");
        var wall = Unlockable("Wall", keep);
        Activate(keep, wall);
        // Keep is a higher tier, so it stays locked while its lower tier, Wall, is locked.
        Assert.False(keep.CheckUnlockedStatus());

        // Unlocking Wall also unlocks Keep, logging Wall first.
        wall.UnlockObject();
        Assert.True(keep.IsUnlocked);
        Assert.Equal("Unlocked", PlayerPrefs.GetString("WallKeepState"));
        Assert.Equal(new[] { "Wall onUnlockUnityEvent", "Keep onUnlockUnityEvent" }, log);

        // New objects with the same names read the saved state when they are enabled.
        var newKeep = Unlockable("Keep");
        var newWall = Unlockable("Wall", newKeep);
        Activate(newKeep, newWall);
        Assert.True(newKeep.IsUnlocked && newWall.IsUnlocked);
    }

    [Fact]
    public void ATimedUnlockCountsDownWithABuildIconAndUnlocksWhenTheTimePassesAfterAReenable()
    {
        var wall = Unlockable("Wall", timed: true);
        Activate(wall);
        // 3725 seconds is 62 minutes and 5 seconds. Minutes are not folded into hours, and a
        // second may elapse before the check, so "62:05" or "62:04" is accepted.
        wall.SetUnlockTimeStamp(DateTime.Now.AddSeconds(3725));
        Host.Step();
        var group = ((VerticalLayoutGroup)wall.Get("buildIconGroup")).transform;
        Assert.InRange(group.GetChild(0).GetComponent<ImageFill>().buildTime, 3724, 3725);
        Assert.Matches("^62:0[45]$", ((Text)wall.Get("timeCountdownText")).text);
        Assert.False(((Button)wall.Get("unlockButton")).interactable);

        wall.gameObject.SetActive(false);
        wall.gameObject.SetActive(true);
        // Re-enabling before the time has passed leaves the wall locked.
        Assert.False(wall.IsUnlocked);
        TimePasses("WallUnlockTime");
        // Once the stamp is in the past, the next frames unlock the wall and remove its build
        // icon.
        Host.Steps(2);
        Assert.True(wall.IsUnlocked);
        Assert.Equal(0, group.childCount);
    }

    [Fact]
    public void AnObjectNotAvailableAtStartWaitsForItsAvailableTime()
    {
        var tower = Unlockable("Tower", timed: true, availableAtStart: false);
        Activate(tower);
        tower.SetAvailableTimeStamp(DateTime.Now.AddMinutes(5));
        tower.gameObject.SetActive(false);
        tower.gameObject.SetActive(true);
        Host.Step();
        // onNotAvailable fires on the first activation and again on re-enable.
        Assert.Equal(new[] { "Tower onNotAvailableUnityEvent", "Tower onNotAvailableUnityEvent" }, log);

        TimePasses("TowerAvailableTime");
        Host.Step();
        // Reaching the available time does not unlock the tower; its state stays "Locked".
        Assert.Equal("Locked", PlayerPrefs.GetString("TowerState"));
        tower.gameObject.SetActive(false);
        tower.gameObject.SetActive(true);
        Assert.Equal(2, log.FindAll(e => e == "Tower onAvailableUnityEvent").Count);
        Assert.True(tower.CheckUnlockedStatus());
    }

    [Fact]
    public void TimeStampChecksTreatBlankAsNotPassed()
    {
        var check = new GameObject("Check").AddComponent<TimeStampUnlock>();
        // A blank stamp counts as not passed. For a stamp already passed, the time left is zero,
        // not negative.
        Assert.False(check.CheckIfTimeStampHasPassed(""));
        Assert.True(check.CheckIfTimeStampHasPassed(DateTime.Now.AddSeconds(-1).ToString()));
        Assert.False(check.CheckIfTimeStampHasPassed(DateTime.Now.AddMinutes(1).ToString()));
        Assert.Equal(TimeSpan.Zero, check.GetTimeSpanLeft(DateTime.Now.AddSeconds(-1).ToString()));
    }
}
