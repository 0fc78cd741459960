/*
 * Tracks whether one node of a tiered unlock chain is locked, waiting on a timestamp or unlocked,
 * and keeps that state in PlayerPrefs under keys prefixed by its name chain. Initialize runs on
 * every enable: it builds the prefix, applies availability and replays the saved state through the
 * lock and unlock events. For time-stamped nodes, Update polls the optional TimeStampUnlock
 * component, refreshes the countdown text and build icon, and advances the waiting states once
 * their time passes. Unlocking a node asks its higher tier to recheck, and that tier unlocks only
 * when all its lower tiers are unlocked, so unlocks cascade upward.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UnlockableObject : MonoBehaviour
{
    [TooltipAttribute("Unlockable directly above this object in the unlockable chain")]
    [SerializeField]
    private UnlockableObject higherTierUnlockable;
    [TooltipAttribute("All lower tiered objects that must be unlocked before this object is unlocked")]
    [SerializeField]
    private UnlockableObject[] lowerTierUnlockables;
    [HeaderAttribute("Time-based Unlock Info")]
    [SerializeField]
    private Text timeCountdownText;
    [SerializeField]
    private Button unlockButton;
    [SerializeField]
    private GameObject buildIcon;
    [SerializeField]
    private Sprite buildIconSprite;
    [SerializeField]
    private bool isTimeStampUnlocked;
    [SerializeField]
    private bool addsBuildIcons;
    [TooltipAttribute("UI Vertical layout group for fillable build icons on timestamp-unlocked objects")]
    [SerializeField]
    private VerticalLayoutGroup buildIconGroup;
    [HeaderAttribute("Unity Events")]
    [SerializeField]
    private UnityEvent onEnableUnityEvent;
    [SerializeField]
    private UnityEvent onNotAvailableUnityEvent;
    [SerializeField]
    private UnityEvent onAvailableTimeStampSetUnityEvent;
    [SerializeField]
    private UnityEvent onAvailableUnityEvent;
    [SerializeField]
    private UnityEvent onUnlockTimeStampSetUnityEvent;
    [SerializeField]
    private UnityEvent onUnlockUnityEvent;
    [SerializeField]
    private UnityEvent onLockUnityEvent;
    
    /// <summary>
    /// In-memory mirror of the saved state; higher tiers read it directly when checking their lower
    /// tiers.
    /// </summary>
    public bool IsUnlocked;
    
    public event Unlock OnUnlock;
    
    private TimeStampUnlock timeStampUnlock;
    /// <summary>
    /// Prefix of every PlayerPrefs key this object uses; Initialize sets it, so it is unset before
    /// the first enable.
    /// </summary>
    private string identifier;
    /// <summary>
    /// The single build icon shown while waiting; it is cleared on unlock or on becoming available,
    /// so a later wait can add a new one.
    /// </summary>
    private ImageFill currentFillImage;
    [SerializeField]
    private bool availableForUnlockAtStart = true;

    public UnlockableObject HigherTierUnlockable
    {
        get { return higherTierUnlockable; }
        set { higherTierUnlockable = value; }
    }
    public void UnlockObject()
    {
        // Set before notifying the higher tier, so that tier's check already sees this node as
        // unlocked.
        IsUnlocked = true;
        PlayerPrefs.SetString(identifier + "State", "Unlocked");
        onUnlockUnityEvent.Invoke();

        OnUnlock?.Invoke();
        // Propagates upward: the higher tier may unlock in turn and notify its own higher tier.
        if(HigherTierUnlockable)
            HigherTierUnlockable.CheckUnlockedStatus();

        if(currentFillImage)
        {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }
    }
    public void LockObject()
    {
        IsUnlocked = false;
        PlayerPrefs.SetString(identifier + "State", "Locked");
        onLockUnityEvent.Invoke();
    }
    public void SetUnlockTimeStamp(DateTime time)
    {
        // State must be written before GetSecondsLeft, which picks UnlockTime or AvailableTime by
        // reading State.
        PlayerPrefs.SetString(identifier + "UnlockTime", time.ToString());
        PlayerPrefs.SetString(identifier + "State", "WaitingToBeUnlocked");
        int seconds = GetSecondsLeft();
        if (addsBuildIcons)
        {
            AddToBuildIcons(buildIcon, seconds);
        }
        
        // unlockButton is used here without a null check, so it must be assigned for this call.
        unlockButton.interactable = false;
        onUnlockTimeStampSetUnityEvent.Invoke();
    }
    public void SetAvailableTimeStamp(DateTime time)
    {
        // Any state other than WaitingToBeUnlocked makes GetSecondsLeft read AvailableTime, which
        // is the key set here.
        PlayerPrefs.SetString(identifier + "AvailableTime", time.ToString());
        PlayerPrefs.SetString(identifier + "State", "WaitingToBeMadeAvailable");
        int seconds = GetSecondsLeft();
        if(addsBuildIcons)
        {
            AddToBuildIcons(buildIcon, seconds);
        }
        
        onAvailableTimeStampSetUnityEvent.Invoke();
    }

    public void AddToBuildIcons(GameObject newIcon, float seconds)
    {
        // Only one icon at a time; a second wait while an icon exists keeps the old icon and its
        // build time.
        if(currentFillImage != null)
            return;

        GameObject newObj = Instantiate(newIcon, buildIconGroup.transform);
        currentFillImage = newObj.GetComponent<ImageFill>();
        if(currentFillImage)
        {
            currentFillImage.SetImage(buildIconSprite);
            currentFillImage.buildTime = seconds;
        }
        // Marks the layout group dirty so the new child gets positioned.
        LayoutRebuilder.MarkLayoutForRebuild(buildIconGroup.transform as RectTransform);
    }

    public bool CheckUnlockedStatus()
    {
        // if this object is already unlocked, then nothing needs to be checked
        if(IsUnlocked)
        {
            return true;
        }
        
        // Unlocks from the saved state or from a passed unlock timestamp; timeStampUnlock is only
        // reached for time-stamped nodes saved as WaitingToBeUnlocked, so only those need the
        // component.
        if ((!IsUnlocked && PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked")
           || (isTimeStampUnlocked 
               && PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" 
               && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty))))
        {
            UnlockObject();
            return true;
        }
        // Assumes unlocked until a lower tier proves otherwise, so a node with no lower tiers
        // unlocks at once. E.g. with lower tiers A and B, A unlocking finds B locked and returns
        // false; B unlocking then finds both unlocked and unlocks this node.
        IsUnlocked = true;
        // Check all the lower tiered unlockables, if even one isn't unlocked then it can't be unlocked
        foreach (UnlockableObject lowerUnlockable in lowerTierUnlockables)
        {
            if (!lowerUnlockable.IsUnlocked)
            {
                IsUnlocked = false;
                return false;
            }
        }
        // No lower tiered unlockable is locked, so this unlockable can be unlocked as well
        if (IsUnlocked)
            UnlockObject();

        return true;
    }

    public void MakeAvailableForUnlock()
    {
        // Initialize reads this flag on later enables to decide whether a node that was not
        // available at start is shown as available.
        PlayerPrefs.SetString(identifier + "Available", "true");
        PlayerPrefs.SetString(identifier + "State", "Locked");

        if(currentFillImage)
        {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }
        onAvailableUnityEvent.Invoke();
    }

    void Update()
    {
        if(!isTimeStampUnlocked)
            return;

        // Nothing runs once unlocked; both waiting states refresh the countdown, and each one ends
        // on its own saved time key.
        if (!IsUnlocked)
        {
            // If the unlock is waiting to be unlocked, we want to start showing the time left in text 
            if (PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" 
                || PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                if(currentFillImage)
                {
                    currentFillImage.SetCurrentFill(GetSecondsLeft());
                }
                
                ShowTimeLeft();
            }
            
            // Reaching the unlock time unlocks the node; reaching the availability time makes it
            // available and resets State to Locked, which stops the countdown updates.
            if (PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" 
                && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty)))
            {
                UnlockObject();
            }
            else if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable"
                && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty)))
            {
                MakeAvailableForUnlock();
            }
        }
    }

    /// <summary>
    /// The whole remaining span in seconds; 1h 2m 5s gives 3725.
    /// </summary>
    private int GetSecondsLeft()
    {
        string targetTime;
        if (PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked")
            targetTime = PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty);
        else
            targetTime = PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty);

        TimeSpan timeLeft = timeStampUnlock.GetTimeSpanLeft(targetTime);
        // The cast truncates, so 3725.9 seconds gives 3725.
        return (int)timeLeft.TotalSeconds;
    }

    /// <summary>
    /// Displays as m:ss with all the minutes, e.g. 1 hour 2 minutes 5 seconds shows "62:05".
    /// </summary>
    private void ShowTimeLeft()
    {
        if(!timeCountdownText)
            return;
        
        string targetTime;
        if (PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked")
            targetTime = PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty);
        else
            targetTime = PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty);

        TimeSpan timeLeft = timeStampUnlock.GetTimeSpanLeft(targetTime);
        // TotalMinutes keeps the hours, while Seconds is only the 0 to 59 part of the span.
        timeCountdownText.text = string.Format("{0:0}:{1:00}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
    }
    private void OnEnable()
    {
        onEnableUnityEvent.Invoke();
        // Runs on every enable, so the identifier and the state are rebuilt each time the object
        // is enabled again.
        Initialize();
    }
    private void Initialize()
    {
        // TimeStampUnlock is optional; without it, the time-stamp paths must not be reached.
        if (GetComponent<TimeStampUnlock>())
        {
            timeStampUnlock = GetComponent<TimeStampUnlock>();
        }

        identifier = gameObject.name;
        
        UnlockableObject currentUnlockable = this;
        // Each ancestor's name is appended: Wall under Tower under Castle gives "WallTowerCastle".
        // The chain must not loop, and two nodes with identical name chains share saved state.
        while (currentUnlockable.HigherTierUnlockable != null)
        {
            currentUnlockable = currentUnlockable.HigherTierUnlockable;
            identifier += currentUnlockable.gameObject.name;
        }
        
        // While not yet available, only onNotAvailableUnityEvent fires, and none of the lock,
        // unlock, button or countdown handling below runs.
        if (!availableForUnlockAtStart && PlayerPrefs.GetString(identifier + "Available", "false") == "false")
        {
            onNotAvailableUnityEvent.Invoke();
            return;
        }

        if (!availableForUnlockAtStart && PlayerPrefs.GetString(identifier + "Available", "false") == "true")
        {
            // Once the node is made available, both availability events fire again on each enable
            // to restore the visuals.
            onAvailableTimeStampSetUnityEvent.Invoke();
            onAvailableUnityEvent.Invoke();
        }

        if(!IsUnlocked)
        {
            if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" 
               || PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                // Show how much time is left until unlock
                ShowTimeLeft();
                // The check avoids adding a second icon when the object is enabled again with one
                // still present.
                if(addsBuildIcons && !currentFillImage)
                {
                    AddToBuildIcons(buildIcon, GetSecondsLeft());
                }
            }
        }

        if(unlockButton)
        {
            if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" 
                || PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked" 
                || PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                // Any other saved state, such as Locked, leaves the button usable.
                unlockButton.interactable = false;
            }
        }

        if(timeCountdownText)
        {
            // If the unlock is unlocked or permanently locked, we don't want to show the time left (since time left doesn't make sense in those scenarios)
            if (PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked" 
                || PlayerPrefs.GetString(identifier + "State", "Locked") == "Locked")
            {
                timeCountdownText.gameObject.SetActive(false);
            }
        }
        
        // if state is unlocked, unlock on start
        string state = PlayerPrefs.GetString(identifier + "State", "Locked");
        // UnlockObject here writes the state again and makes the higher tier recheck.
        if (state == "Unlocked")
        {
            // Re-applies the saved state so events fire; any other state shows as locked.
            UnlockObject();
        }
        else
        {
            // LockObject writes "Locked" to the State key, which is why the value read above is
            // written back right after.
            LockObject();
            // A waiting state is kept, so its countdown goes on.
            PlayerPrefs.SetString(identifier + "State", state);
        }
    }

    /// <summary>
    /// Parameterless delegate type used by OnUnlock.
    /// </summary>
    public delegate void Unlock();
}
