/*
 * Exercises round scoring, the elapsed-time clock, the countdown, pausing and coin totals by
 * building small scenes and stepping the host frame by frame. Round wires a start hook, a
 * time-based star scorer and a round manager to logging events, so tests can check the order in
 * which events fire. Play runs one whole round and reads back the saved score. Shown pairs a Text
 * with a display component so its shown string can be asserted. The tests lean on shared static
 * state: PlayerPrefs, Time.timeScale and RoundManager.InGame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest
{

    /// <summary>
    /// Components are added while the object is inactive, so every field is set before activation;
    /// the single step after SetActive runs the first frame, by which the start hook and the round
    /// start have already been logged.
    /// </summary>
    RoundManager Round()
    {
        var round = Inactive("Round");
        round.AddComponent<OnRoundManagerStartInvokeEvent>().Set("unityEvent", Log("hook"));
        // The frame counts used by the tests are chosen to fall on either side of the 1 and 2
        // thresholds. The mask 1 << 12 (4096) selects layer 12, the layer of the enemy collider in
        // the second test. Each star earned logs "1", "2" or "3".
        round.AddComponent<TimeBasedStarScorer>().Set("threeStarTime", 1).Set("twoStarTime", 2).Set("enemyLayerMask", 1 << 12)
            .Set("percentageReductionOfEnemies", 50).Set("starAchievedEvents", new[] { Log("1"), Log("2"), Log("3") });
        var manager = round.AddComponent<RoundManager>().Set("onRoundStartUnityEvent", Log("start")).Set("onRoundFinishUnityEvent", Log("finish"));
        round.SetActive(true);
        Host.Step();
        return manager;
    }

    /// <summary>
    /// Waits 50 frames after FinishRound because stars are awarded over later frames, not all at
    /// the finish.
    /// </summary>
    static int Play(RoundManager round, int frames)
    {
        round.StartRound();
        Host.Steps(frames);
        round.FinishRound();
        Host.Steps(50);
        // The score under "SampleSceneScore" is overwritten by each round: consecutive calls
        // return 3 and then 1, so each call measures only its own round.
        return PlayerPrefs.GetInt("SampleSceneScore");
    }

    /// <summary>
    /// The object is left inactive so the caller can set fields and choose when to switch it on.
    /// The Text sits on the same object and is handed back through out.
    /// </summary>
    static T Shown<T>(out Text text) where T : MonoBehaviour
    {
        var shown = Inactive(typeof(T).Name);
        text = shown.AddComponent<Text>();
        return shown.AddComponent<T>();
    }

    [Fact]
    public void TheRoundStartsOnStartAndItsFinishAwardsStarsByTimeThatRecoverStarScoreReplays()
    {
        // Zeroed beforehand so the test can show that starting the round puts the time scale back
        // to 1.
        Time.timeScale = 0;
        RoundManager round = Round();
        Assert.Equal(new[] { "hook", "start" }, log);
        Assert.True(RoundManager.InGame);
        Assert.Equal(1, Time.timeScale);

        // A frame count between the 45 that earns three stars and the 150 that earns one gives a
        // score of 2.
        Host.Steps(74);
        round.FinishRound();
        Assert.False(RoundManager.InGame);
        Host.Steps(40);
        Assert.Equal(2, PlayerPrefs.GetInt("SampleSceneScore"));
        // RecoverStarScore reads the score saved for levelName "SampleScene" and fires one star
        // event per star: a score of 2 logs "a" and "b" but not "c".
        var recover = Inactive("Recover");
        recover.AddComponent<RecoverStarScore>().Set("levelName", "SampleScene").Set("starEvents", new[] { Log("a"), Log("b"), Log("c") });
        recover.SetActive(true);
        // Star "1" is logged before "finish" and "2" only after frames pass. Recovery fires on
        // activation, with no step needed.
        Assert.Equal(new[] { "hook", "start", "1", "finish", "2", "a", "b" }, log);
    }

    [Fact]
    public void FastRoundsGetThreeStarsSlowOnesOneAndTimeNearEnemiesCountsByItsShare()
    {
        RoundManager round = Round();
        Assert.Equal(3, Play(round, 45));
        Assert.Equal(1, Play(round, 150));
        // The enemy collider sits at the origin, the same place as the round object. With
        // percentageReductionOfEnemies at 50, time spent near it is discounted, which lifts the
        // same 150-frame round from 1 star to 2.
        new GameObject("Enemy") { layer = 12 }.AddComponent<BoxCollider2D>();
        Assert.Equal(2, Play(round, 150));
    }

    [Fact]
    public void TheClockCountsInMinutesAndSecondsStopsAtTheFinishAndKeepsItsTimeAcrossAReload()
    {
        var clock = Shown<DisplayTimePassed>(out Text text);
        clock.gameObject.SetActive(true);
        // Before any RoundManager exists, three one-second steps leave the clock at 0:00.
        Host.Steps(3, 1);
        Assert.Equal("0:00", text.text);
        var round = new GameObject("Round").AddComponent<RoundManager>();
        // 65 seconds are shown as 1 minute and 5 zero-padded seconds, "1:05".
        Host.Steps(65, 1);
        Assert.Equal("1:05", text.text);
        round.FinishRound();
        // After FinishRound, five more seconds leave the display unchanged.
        Host.Steps(5, 1);
        Assert.Equal("1:05", text.text);

        clock.gameObject.SetActive(false);
        // A fresh clock, as after a reload, picks up the kept 1:05 instead of starting from zero.
        var reloaded = Shown<DisplayTimePassed>(out Text again);
        reloaded.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("1:05", again.text);
        // The test activates the timer after resetting it and before counting again.
        reloaded.ResetTimer();
        reloaded.SetTimerActive(true);
        Host.Steps(3, 1);
        Assert.Equal("0:03", again.text);
        reloaded.gameObject.SetActive(false);
        // Resetting through DisplayTimeResetter for "SampleScene" clears the kept time, so the
        // first clock, switched back on, reads 0:00.
        new GameObject("Menu").AddComponent<DisplayTimeResetter>().ResetTimer("SampleScene");
        clock.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("0:00", text.text);
    }

    [Fact]
    public void TheCountdownRunsOnlyAfterStartCountdownAndFiresItsEndOnce()
    {
        var countdown = Shown<CountdownText>(out Text text).Set("startTime", 62).Set("onTimeEnd", Log("end"));
        countdown.gameObject.SetActive(true);
        // These five frames come before StartCountdown. The first reading after the start shows
        // they took nothing off.
        Host.Steps(5, 1);
        countdown.StartCountdown();
        Host.Step(1);
        // 62 - 1 = 61 seconds, shown as 1:01.
        Assert.Equal("1:01", text.text);
        Host.Steps(60, 1);
        Assert.Equal("0:01", text.text);
        Assert.Empty(log);
        // Five more seconds pass zero, yet "end" is logged only once, and the text stops at 0:00
        // rather than going negative.
        Host.Steps(5, 1);
        Assert.Equal(new[] { "end" }, log);
        Assert.Equal("0:00", text.text);
    }

    [Fact]
    public void PausingHoldsTimersAndWaitsAndShowsThePanelUntilUnpaused()
    {
        var panel = Inactive("Panel");
        var pause = Inactive("Pause").AddComponent<PauseController>().Set("pausePanel", panel);
        pause.gameObject.SetActive(true);
        var clock = Shown<DisplayTimePassed>(out Text text);
        clock.gameObject.SetActive(true);
        // The round is finished straight away, so its star awards are still pending when the game
        // is paused.
        Round().FinishRound();
        // Finishing the round stops the clock, so the timer is switched back on by hand.
        clock.SetTimerActive(true);
        pause.PauseGame();
        Host.Steps(100, 1);
        // While paused, 100 one-second steps advance neither the clock nor the star awards.
        Assert.Equal(0, Time.timeScale);
        Assert.True(panel.activeSelf);
        Assert.Equal("0:00", text.text);
        Assert.DoesNotContain("2", log);

        // After unpausing, 60 ordinary frames hide the panel, let the awards reach the third star
        // and bring the clock to one second.
        pause.UnpauseGame();
        Host.Steps(60);
        Assert.False(panel.activeSelf);
        Assert.Contains("3", log);
        Assert.Equal("0:01", text.text);
    }

    [Fact]
    public void CoinsAddToTheSavedTotalThatDisplayCoinsShows()
    {
        // The display is switched on before coins change and shows the running total after one
        // step. A negative amount subtracts, so 5 - 2 = 3, formatted as currency with no decimals
        // in the current culture.
        Shown<DisplayCoins>(out Text text).gameObject.SetActive(true);
        CoinManager.AddCoins(5);
        CoinManager.AddCoins(-2);
        Host.Step();
        Assert.Equal(3.ToString("C0"), text.text);
    }
}
