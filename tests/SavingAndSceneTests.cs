/*
 * Tests position saving per scene and object name, PlayerPrefs-backed booleans, counting of
 * decision choices, and which scene SceneLoader loads. Saved creates an object with SavePosition
 * and returns its position right after activation, so any restore on Awake shows up in the result.
 * Scene reads the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SavingAndSceneTests : LogTest
{
    static Vector3 Saved(string name, Vector3 position)
    {
        var o = Inactive(name, position);
        o.AddComponent<SavePosition>();
        o.SetActive(true);
        return o.transform.position;
    }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void ThePositionSavedEachFrameIsRestoredOnAwake()
    {
        // A step is needed for the position to be saved, since saving happens each frame.
        Saved("Hero", new Vector3(1, 2, 5));
        Host.Step();
        GameObject.Find("Hero").transform.position = new Vector3(3, 4, 5);
        Host.Step();
        // Only x and y come back. The expected z is 0, neither the 5 the object was moved at nor
        // the 1 the new object was created with.
        Near(new Vector3(3, 4), Saved("Hero", Vector3.one));
    }

    [Fact]
    public void ASavedPositionBelongsToItsSceneAndName()
    {
        Saved("Hero", new Vector3(1, 2));
        Host.Step();
        // A different name in the same scene restores nothing.
        Near(Vector3.one, Saved("Other", Vector3.one));
        SceneManager.LoadScene("Cave");
        // The same name in another scene restores nothing either.
        Near(Vector3.one, Saved("Hero", Vector3.one));
    }

    [Fact]
    public void CheckFiresTheEventForTheSavedBoolAndAMissingOneIsFalse()
    {
        var bools = Build<PlayerPrefBoolManager>("onBoolTrueWhenChecked", "true", ("onBoolFalseWhenChecked", Log("false")));
        // A key that was never set counts as false, so the first check logs "false".
        bools.CheckPlayerPref("door");
        bools.SetPlayerPrefToTrue("door");
        bools.CheckPlayerPref("door");
        bools.SetPlayerPrefToFalse("door");
        bools.CheckPlayerPref("door");
        Assert.Equal(new[] { "false", "true", "false" }, log);
    }

    [Fact]
    public void ChoicesAreCountedTheMostUsedWinsTiesGoEarlierAndClearingWipesAll()
    {
        var saver = new GameObject("Saver").AddComponent<DecisionChoiceSaver>();
        saver.SetName("Ann");
        saver.IncrementBad();
        // With counts Good 0, Neutral 1 and Bad 1, the tie goes to Neutral, the earlier of the
        // two.
        Assert.Equal("Bad", saver.GetMostUsed());
        saver.IncrementNeutral();
        Assert.Equal("Neutral", saver.GetMostUsed());
        saver.IncrementGood();
        saver.IncrementBad();
        Assert.Equal("Bad", saver.GetMostUsed());
        saver.IncrementNeutral();
        Assert.Equal("Neutral", saver.GetMostUsed());
        Assert.Equal("Ann", saver.GetName());
        // Counts are stored under plain keys such as "Good".
        Assert.Equal(1, PlayerPrefs.GetInt("Good"));

        saver.gameObject.AddComponent<ClearPlayerPrefs>().ResetPlayerPrefs();
        Assert.Equal("", saver.GetName());
        // After every key is wiped, GetMostUsed returns "" because all counts are zero.
        Assert.Equal("", saver.GetMostUsed());
    }

    [Fact]
    public void TheTargetSceneLoadsOnlyOnceSet()
    {
        var loader = new GameObject("Loader").AddComponent<SceneLoader>();
        // With no target set, loading does nothing and the scene stays SampleScene.
        loader.LoadTargetScene();
        Assert.Equal("SampleScene", Scene);
        loader.SetTargetScene("Forest");
        Assert.Equal("SampleScene", Scene);
        loader.LoadTargetScene();
        Assert.Equal("Forest", Scene);
    }

    [Fact]
    public void TheLastSceneIsRememberedRestartedAndResetToTheFirst()
    {
        var loader = new GameObject("Loader").AddComponent<SceneLoader>();
        loader.LoadLastScene();
        // With nothing remembered, the last scene is "TheKnot".
        Assert.Equal("TheKnot", Scene);
        loader.SetTargetScene("Forest");
        // LoadScene remembers "Cave" as the last scene, whatever target was set.
        loader.LoadScene("Cave");
        SceneManager.LoadScene("Menu");
        // RestartScene reloads the active scene, "Menu", not the remembered one.
        loader.RestartScene();
        Assert.Equal("Menu", Scene);
        loader.LoadLastScene();
        Assert.Equal("Cave", Scene);
        // Resetting makes the last scene "TheKnot" again.
        loader.ResetStartingScene();
        loader.LoadLastScene();
        Assert.Equal("TheKnot", Scene);
    }
}
