/*
 * Base for work queued with ThreadedJobManager by StartJob: a subclass puts its work in DoJob,
 * CompleteJob sets IsComplete, and SyncRoot is a shared lock object.
 */
using UnityEngine;

public abstract class ThreadedJob
{
    public object SyncRoot = new object();

    public bool IsComplete { get; private set; }
    public string Name { get; private set; }

    public ThreadedJob(string name)
    {
        this.Name = name;
    }

    public ThreadedJob()
    {
        this.Name = "Unnamed Threaded Job";
    }

    public void CompleteJob()
    {
        this.IsComplete = true;
    }

    public void StartJob()
    {
        ThreadedJobManager.AddJob(this);
    }

    public abstract void DoJob();
}
