using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorMixer : MonoBehaviour
{
    [SerializeField][Tooltip("Amount to mix in with the current canvas color. A value of 1 would turn the canvas this color. A value of .5 would mix this color with the current canvas color at a ratio of 1 to 1")]
    [Range(.01f, 1f)] private float mixStrength = .2f;

    //Mix delegates for updating SFX and TXT
    private delegate void Mix();
    private static event Mix OnNewMix;
    private static event Mix OnMixClear;

    //A stack representing our previous colors
    private static Stack<PreviousMix> PreviousColors = new Stack<PreviousMix>();

    //The number of mixes
    private static int numberOfMixes = 0;

    //The amount in percentage added by all ColorMixers combined
    private static float globalAmountAdded = 0;

    //The UI image being dynamically changed
    private static Image dynamicImage;

    //If there has been a first mix, for setting the first mix color
    private static bool hasDoneFirstMix = false;

    private float amountAdded = 0;
    private float currentRatio = 0;
    private Text ratioText;
    private Color myColor;
    private Coroutine undoAllMixCo;


    //Clear up and reset the mixing palette for the next turn
    public static void ClearPreviousMixesFromStack()
    {
        // Emptying the stack means undo cannot return to colours from the previous turn.
        while (PreviousColors.Count > 0)
        {
            PreviousColors.Pop();
        }

        hasDoneFirstMix = false;
        numberOfMixes = 0;

        if(OnMixClear != null)
            OnMixClear();

    }

    //Reset the palette without clearing up
    public static void ResetMixingPalette()
    {
        if(OnMixClear != null)
            OnMixClear();
    }


    //Add a color to the dynamic image
    public void AddColor(Image imageToEdit)
    {
        numberOfMixes += 1;

        if (!dynamicImage)
        {
            dynamicImage = imageToEdit;
        }

        // The colour is pushed before it changes, so popping restores the look from before this
        // mix, along with the mixer that made it.
        PreviousColors.Push(new PreviousMix(dynamicImage.color, this));

        // The first mix replaces the colour outright instead of blending with whatever the canvas
        // held before.
        if (!hasDoneFirstMix)
        {
            dynamicImage.color = myColor;
            hasDoneFirstMix = true;
        }
        else
            dynamicImage.color = Color.Lerp(dynamicImage.color, myColor, (1f/numberOfMixes));

        UpdateRatio(mixStrength);

        if(OnNewMix != null)
            OnNewMix();
    }

    //Revert back our image one mix
    public void UndoLastMix()
    {

        if (undoAllMixCo == null && InputManager.CanSwipe)
            SoundEffectsManager.Instance.PlaySoundEffect(SoundEffectsManager.SoundType.LastActionUndo);

        // Mixers that are inactive in the hierarchy leave the stack alone, and an empty stack
        // makes undo do nothing.
        if (PreviousColors.Count == 0 || !gameObject.activeInHierarchy) return;

        PreviousMix previousColor = PreviousColors.Pop();
        numberOfMixes -= 1;
        
        if (dynamicImage)
        {
            dynamicImage.color = previousColor.PreviousColor;
        }

        // The ratio is taken back from the mixer that made the popped mix, which may not be this
        // one.
        previousColor.ColorMixer.UpdateRatio(-previousColor.ColorMixer.mixStrength);

        if(OnNewMix != null)
            OnNewMix();

        // When the stack is empty the Lerp count restarts, so the next mix gets full weight again.
        if(PreviousColors.Count == 0)
            numberOfMixes = 0;
    }

    //Undo all our mixes
    public void UndoAllMixes()
    {
        // Only one undo-all coroutine runs at a time; the sound in UndoLastMix is muted while it
        // runs.
        if (gameObject.activeInHierarchy && undoAllMixCo==null)
            undoAllMixCo = StartCoroutine(UndoAllMixesCo());
    }

    private void Awake()
    {
        myColor = GetComponent<Image>().color;
        currentRatio = 0;
        ratioText = GetComponentInChildren<Text>();
        ratioText.text = currentRatio.ToString("F1") + "%";
    }

    private void OnEnable()
    {
        // Each subscription here is removed in OnDisable, so the static events never keep disabled
        // mixers.
        OnNewMix += UpdateRatioText;
        OnMixClear += ClearRatio;
        ClearRatio();
    }

    //Coroutine to undo all our mixes by an amount every second
    private IEnumerator UndoAllMixesCo()
    {
        SoundEffectsManager.Instance.PlaySoundEffect(SoundEffectsManager.SoundType.AllActionsUndo);
        // The loop ends once every static entry is popped, whichever mixer pushed it.
        while (PreviousColors.Count > 0)
        {
            // Waits first, so undoAllMixCo is set (and the single-undo sound muted) by the first pop.
            yield return new WaitForSeconds(.01f);
            UndoLastMix();
        }
        hasDoneFirstMix = false;

        numberOfMixes = 0;
        undoAllMixCo = null;
    }

    //Set our ratio to 0 (used when we mix or rest)
    private void ClearRatio()
    {
        globalAmountAdded = 0;
        amountAdded = 0;
        UpdateRatioText();
    }

    //Update our ratio by an amount
    private void UpdateRatio(float amount)
    {
        globalAmountAdded += amount;
        amountAdded += amount;
        UpdateRatioText();
    }

    //Show this color's share of the whole mix in percent
    private void UpdateRatioText()
    {
        // Totals at or below .001 count as zero so float leftovers after undo do not show tiny
        // percentages; a total that went below zero is clamped.
        if (amountAdded <= .001 || globalAmountAdded <= .001)
        {
            currentRatio = 0;
            if (globalAmountAdded < 0)
                globalAmountAdded = 0;
        }
        else
            currentRatio = amountAdded / globalAmountAdded * 100f;

        if (currentRatio > 0)
            ratioText.text = currentRatio.ToString("F1") + "%";
        else
            ratioText.text = "0%";
    }

    private void OnDisable()
    {
        OnNewMix -= UpdateRatioText;
        OnMixClear -= ClearRatio;
    }
}
