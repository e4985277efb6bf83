/*
 * Four facts check the game clock, the path-keyed global records and a job on a worker thread
 * against the simulated Host. Only the clock and job tests call Host.Reset. The records tests
 * write and read their own paths and expect nothing about others. The clock test puts the time
 * rate back to 288 when it ends, so tests that follow start from that rate.
 */
using System.Threading;
using UnityEngine;
using Xunit;

// Game classes that build on the engine core alone: the clock, the records library, the worker thread.
public class GameCoreTests
{
    [Fact]
    public void ClockAdvancesAtItsRate()
    {
        Host.Reset();
        TimeController.SetTimeRate(60f);
        TimeController.GetTime();
        System.DateTime start = new System.DateTime(2014, 5, 1, 6, 0, 0);
        TimeController.SetCurrentTime(start);

        Host.RunSeconds(1f);

        // At rate 60, one simulated second should advance the clock by 60 seconds; precision 0
        // rounds both values to whole seconds before comparing them.
        Assert.Equal(60.0, (TimeController.GetTime() - start).TotalSeconds, 0);
        TimeController.SetTimeRate(288f);
    }

    [Fact]
    public void RecordsAreSetAndReadByPath()
    {
        RecordsLibrary.GlobalSet("story/chapter/visits", 3);
        RecordsLibrary.GlobalSet("story/chapter/seen", true);

        Assert.Equal(3, RecordsLibrary.GlobalValueOfInt("story/chapter/visits"));
        Assert.True(RecordsLibrary.GlobalValueOfBool("story/chapter/seen"));
        // A path that was never set reads back as 0 and does not throw.
        Assert.Equal(0, RecordsLibrary.GlobalValueOfInt("story/chapter/never-set"));
    }

    [Fact]
    public void MissingRecordIsNotContainedEvenOnceRead()
    {
        RecordsLibrary.GlobalSet("story/chapter/visits", 3);

        Assert.True(RecordsLibrary.GlobalContains("story/chapter/visits"));
        Assert.False(RecordsLibrary.GlobalContains("story/chapter/unseen"));
        Assert.Equal(0, RecordsLibrary.GlobalValueOfInt("story/chapter/unseen"));
        // Reading an unset path must not create it, so Contains is still false after the read
        // returned 0.
        Assert.False(RecordsLibrary.GlobalContains("story/chapter/unseen"));
    }

    [Fact]
    public void JobRunsOnTheWorkerThreadUntilTheGameQuits()
    {
        Host.Reset();
        new GameObject("Tester").AddComponent<TestJobBehaviour>();

        // The job runs on another thread, so its log line does not arrive on a known frame. The
        // loop pumps frames with 10 ms sleeps and stops as soon as the line appears, giving up
        // after 500 tries.
        for (int i = 0; i < 500 && !Host.Log.Exists(l => l.StartsWith("My number is")); i++)
        {
            Host.Frame();
            Thread.Sleep(10);
        }
        // Quit comes before the assertion, so it runs whether or not the line was ever seen.
        Host.Quit();

        Assert.Contains(Host.Log, l => l.StartsWith("My number is"));
    }
}
