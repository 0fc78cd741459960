/*
 * Exercises ColorMixer, which blends colours onto a shared canvas Image, keeps a static stack of
 * previous mixes and shows each mixer's share in a child Text. SoundEffectsManager plays the undo
 * clips. The constructor clears the stack, wires the sound manager to two distinct clips and makes
 * a red and a blue mixer. The tests then add, undo and clear mixes and compare the canvas colour,
 * the ratio texts and the clips played.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ColorMixerTests : SceneTest
{
    readonly AudioSource audio;
    readonly AudioClip undoOne = new AudioClip(), undoAll = new AudioClip();
    readonly Image canvas;
    readonly ColorMixer red, blue;

    public ColorMixerTests()
    {
        // The mix stack is static and outlives a test instance, so it is emptied before each test.
        ColorMixer.ClearPreviousMixesFromStack();
        var sounds = Inactive("Sounds");
        audio = sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundEffectsManager>().Set("audioSource", audio).Set("lastActionUndoClip", undoOne)
            .Set("allActionsUndoClip", undoAll);
        sounds.SetActive(true);
        canvas = new GameObject("Canvas").AddComponent<Image>();
        red = Mixer(new Color(1, 0, 0));
        blue = Mixer(new Color(0, 0, 1));
    }

    static ColorMixer Mixer(Color color)
    {
        var mixer = Inactive("Mixer");
        mixer.AddComponent<Image>().color = color;
        Inactive("Ratio", default, mixer.transform).AddComponent<Text>().gameObject.SetActive(true);
        mixer.AddComponent<ColorMixer>();
        mixer.SetActive(true);
        return mixer.GetComponent<ColorMixer>();
    }

    static string Ratio(ColorMixer mixer) { return mixer.GetComponentInChildren<Text>().text; }

    [Fact]
    public void MixesBlendByTheirCountAndUndoRestoresThePreviousColour()
    {
        red.AddColor(canvas);
        Assert.Equal(new Color(1, 0, 0), canvas.color);
        blue.AddColor(canvas);
        // Red then blue averages by count: (1, 0, 0) and (0, 0, 1) give (0.5, 0, 0.5), and each
        // mixer shows 50.0%.
        Assert.Equal(new Color(0.5f, 0, 0.5f), canvas.color);
        Assert.Equal("50.0%", Ratio(red));
        Assert.Equal("50.0%", Ratio(blue));

        red.UndoLastMix();
        Assert.Equal(new Color(1, 0, 0), canvas.color);
        Assert.Equal(new[] { undoOne }, audio.playedClips);
        Assert.Equal("100.0%", Ratio(red));
        // After the blue mix is undone, red holds the whole mix; a mixer with no share shows "0%"
        // without a decimal.
        Assert.Equal("0%", Ratio(blue));
        blue.AddColor(canvas);
        Assert.Equal(new Color(0.5f, 0, 0.5f), canvas.color);
    }

    [Fact]
    public void UndoAllEmptiesTheStackAndClearingStartsANewFirstMix()
    {
        red.AddColor(canvas);
        blue.AddColor(canvas);
        red.UndoAllMixes();
        Host.Steps(3);
        Assert.Equal(new[] { undoAll }, audio.playedClips);
        // Undoing every mix returns the canvas to white, its colour before the first mix. Undoing
        // again on the empty stack leaves it white.
        Assert.Equal(Color.white, canvas.color);
        red.UndoLastMix();
        red.UndoAllMixes();
        Assert.Equal(Color.white, canvas.color);

        blue.AddColor(canvas);
        red.AddColor(canvas);
        ColorMixer.ClearPreviousMixesFromStack();
        Assert.Equal("0%", Ratio(red));
        red.AddColor(canvas);
        Assert.Equal(new Color(1, 0, 0), canvas.color);
        red.UndoAllMixes();
        Host.Steps(2);
        // Clearing only starts a new first mix and undoes nothing. After blue and red leave
        // purple, the clear, one red mix and undo-all bring the canvas back to that purple rather
        // than to white.
        Assert.Equal(new Color(0.5f, 0, 0.5f), canvas.color);
    }
}
