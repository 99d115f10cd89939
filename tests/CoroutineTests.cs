/*
 * Drives one CoroutineManager, on a new GameObject, by hand: each test starts coroutines, calls
 * updateAllCoroutines with a rising frame count and a chosen time, and checks the shared log after
 * each call. Steps logs its name before each yield and "name done" at its end, so the log's length
 * shows how far each coroutine has got.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>CoroutineManager's public calls, stepped with chosen frames and times.</summary>
public class CoroutineTests {
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own manager and an empty
    /// log.
    /// </summary>
    readonly CoroutineManager manager = new GameObject().AddComponent<CoroutineManager>();
    readonly List<string> log = new List<string>();

    IEnumerator Steps(string name, params object[] yields) {
        foreach (var value in yields) {
            log.Add(name);
            yield return value;
        }
        log.Add(name + " done");
    }

    /// <summary>
    /// Select is lazy, so the name is logged only when the manager walks the sequence, and each new
    /// walk logs it again.
    /// </summary>
    IEnumerable Source(string name) => new[] { 0 }.Select(_ => { log.Add(name); return (object)true; });

    [Fact]
    public void StartsFromAnEnumeratorOrAnEnumerableAndRunsThemToTheEnd() {
        var node = manager.startCoroutine(Steps("a", 1));
        manager.startCoroutine(Source("b"));
        Assert.True(manager.hasCoroutines());
        manager.updateAllCoroutines(1, 0);
        manager.updateAllCoroutines(2, 0);
        manager.updateAllCoroutines(3, 0);
        Assert.Equal(new[] { "b", "a", "a done" }, log);
        Assert.True(node.finished);
        Assert.False(manager.hasCoroutines());
    }

    [Fact]
    public void EachYieldWaitsForItsOwnThing() {
        var other = manager.startCoroutine(Steps("other", 1f));
        manager.startCoroutine(Steps("main", 2, 0.5f, true, other));
        float[] times = { 0, 0.25f, 0.25f, 0.5f, 0.75f, 0.75f, 0.75f, 1, 1 };
        // Counts after each update: both first steps log at frame 1; main's 2 clears at frame 3;
        // its 0.5f, yielded at time 0.25, clears at 0.75; true clears on the next update; other's
        // 1f, yielded at time 0, ends it at time 1; and main's wait on that node clears one update
        // later.
        int[] logged = { 2, 2, 3, 3, 4, 5, 5, 6, 7 };
        for (int i = 0; i < times.Length; i++) {
            manager.updateAllCoroutines(i + 1, times[i]);
            Assert.Equal(logged[i], log.Count);
        }
        Assert.Equal(new[] { "other done", "main done" }, log.Skip(5));
    }

    [Fact]
    public void PausedNodesWaitAndStoppedOnesNeverRun() {
        var node = manager.startCoroutine(Steps("p", true));
        manager.pauseCoroutine(node);
        manager.updateAllCoroutines(1, 0);
        Assert.Empty(log);
        manager.resumeCoroutine(node);
        manager.updateAllCoroutines(2, 0);
        Assert.Single(log);

        manager.stopAllCoroutines();
        Assert.False(manager.hasCoroutines());
        manager.updateAllCoroutines(3, 0);
        Assert.Single(log);
    }

    [Fact]
    public void ReplayReturnsTheNodeThatRuns() {
        var node = manager.startCoroutine(Source("r"));
        manager.updateAllCoroutines(1, 0);
        // Replay walks the enumerable afresh, which would log r again; the pause on the returned
        // node is what holds that back at update 2.
        var replay = manager.replayCoroutine(node);
        manager.pauseCoroutine(replay);
        manager.updateAllCoroutines(2, 0);
        Assert.Equal(new[] { "r" }, log);
        manager.resumeCoroutine(replay);
        manager.updateAllCoroutines(3, 0);
        Assert.Equal(new[] { "r", "r" }, log);
    }

    [Fact]
    public void ANodeStartedDuringAnUpdateRunsFromTheNextOne() {
        IEnumerator Starter() {
            manager.startCoroutine(Steps("child"));
            log.Add("starter");
            yield return true;
        }
        manager.startCoroutine(Starter());
        manager.updateAllCoroutines(1, 0);
        Assert.Equal(new[] { "starter" }, log);
        // The child has no yields, so the one update that first steps it also logs its end.
        manager.updateAllCoroutines(2, 0);
        Assert.Equal(new[] { "starter", "child done" }, log);
    }
}
