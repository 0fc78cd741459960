using UnityEngine;

/// <summary>
/// The colour before a mix, and the mixer that made that mix.
/// </summary>
public class PreviousMix
{
    public Color PreviousColor;
    public ColorMixer ColorMixer;

    public PreviousMix(Color previousColor, ColorMixer colorMixer)
    {
        PreviousColor = previousColor;
        ColorMixer = colorMixer;
    }
}
