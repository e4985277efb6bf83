/*
 * Runs queued ThreadedJob objects one at a time, first in first out, on one worker thread. AddJob
 * creates the manager GameObject on first use, and any thread may add jobs because the list is
 * guarded by syncRoot. Start launches the thread with the configured priority and background flag,
 * and jobs queued before then wait. The worker polls the queue and stops after its current job
 * once the application quits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

public class ThreadedJobManager : MonoBehaviour
{

    public System.Threading.ThreadPriority myPriority = System.Threading.ThreadPriority.Normal;

    /// <summary>
    /// Static handle to the manager; EnsureInstance creates a new one only while this is null.
    /// </summary>
    private static ThreadedJobManager myThreadedJobManager;

    List<ThreadedJob> jobList = new List<ThreadedJob>();
    object syncRoot = new object();

    public bool isBackground = false;

    Thread myThread;
    /// <summary>
    /// Volatile, so the worker thread sees the flag set by the main thread on quit.
    /// </summary>
    volatile bool shouldStop = false;

    Stopwatch myStopwatch = new Stopwatch();

    /// <summary>
    /// Written only by the worker: it holds the running job, or null when the queue was empty.
    /// </summary>
    ThreadedJob currentJob;

    //Public Functions

    public static void AddJob(ThreadedJob job) {

        //Check to see if the instance of the job manager has been created yet.
        EnsureInstance();
        //Add the job.
        myThreadedJobManager.AddJobInstance(job);
    }

    static void EnsureInstance() {

        if (myThreadedJobManager == null) {


            GameObject jobManager = new GameObject("X. Threaded Job Manager");

            myThreadedJobManager = jobManager.AddComponent<ThreadedJobManager>();
        }

    }

    public void AddJobInstance(ThreadedJob job) {
        lock (syncRoot) {
            jobList.Add(job);
        }
    }

    ThreadedJob GetNextJob() {

        lock (syncRoot) {
            ThreadedJob returnJob = null;
            
            if (jobList.Count != 0) {
                returnJob = jobList[0];
                // Taking index 0 and removing it keeps the order first in, first out.
                jobList.RemoveAt(0);
            }

            return returnJob;
        }
    }
    private void Start() {

        //Create a new thread.
        myThread = new Thread(this.DoThread);

        // Priority and background are read only here, so they must be set before Start runs.
        myThread.Priority = myPriority;

        myThread.IsBackground = isBackground;

        //Start it.
        myThread.Start();

    }

    private void OnApplicationQuit() {

        //Tell the thread to stop.
        shouldStop = true;


    }

    private void DoThread() {
        //Loop until told to stop.
        while (!shouldStop) {
            currentJob = GetNextJob();

            if (currentJob == null) {
                // The 1 ms sleep keeps the empty loop from spinning a core while it waits for
                // work.
                Thread.Sleep(1);
                continue;
            }
            //we have a job, work it
            myStopwatch.Reset();
            myStopwatch.Start();

            // The job runs outside the lock, so AddJob calls from other threads are not held up by
            // a long job.
            currentJob.DoJob();

            myStopwatch.Stop();

        }

    }

}
