using UnityEngine;

/// <summary>
/// Chceks if a given timestamp string has passed or not. 
/// If the timestamp is blank, it will always return false, which is bad behaviour
/// </summary>
public class TimeStampUnlock : MonoBehaviour
{
    public bool CheckIfTimeStampHasPassed(string unlockTimeStampString)
    {
        // A null string throws here, because Length is read before any null check.
        if (unlockTimeStampString.Length == 0)
        {
            return false;
        }

        // Parsing uses the current culture, and a malformed string throws FormatException.
        var unlockTime = System.Convert.ToDateTime(unlockTimeStampString);

        // Compared against local time, so a timestamp is read as local time.
        if (System.DateTime.Now >= unlockTime)
            return true;
        else
            return false;
    }

    public System.TimeSpan GetTimeSpanLeft(string unlockTimeStampString)
    {
        var unlockTime = System.Convert.ToDateTime(unlockTimeStampString);
        var timeSpanToUnlock = unlockTime - System.DateTime.Now;

        // Clamped so it never returns a negative span once the unlock time has passed.
        return timeSpanToUnlock > System.TimeSpan.Zero ? timeSpanToUnlock : System.TimeSpan.Zero;
    }
}
