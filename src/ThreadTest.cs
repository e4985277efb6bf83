/*
 * Times a busy worker thread against frames: the worker increments a counter until shouldStop is
 * set, Update counts frames until stopAfter seconds pass and then sets it, and both counts are
 * logged once the worker reports done.
 */
using UnityEngine;
using System.Threading;

public class ThreadTest : MonoBehaviour
{
    Thread myThread;
    /// <summary>
    /// These flags and the thread counter are volatile because both threads read and write them.
    /// </summary>
    volatile bool shouldStop = false;
    public float stopAfter = 6f;
    public ThreadPriority myPriority;
    public bool isBackground = false;
    int mainCount = 0;
    volatile int threadCount = 0;
    volatile bool threadDone = false;

    // Use this for initialization
    void Start ()
    {
        myThread = new Thread(TestThreadThingy);
        myThread.Priority = myPriority;
        myThread.IsBackground = isBackground;
        myThread.Start();
	}

    void OnApplicationQuit()
    {
        // Ends the worker's spin loop if the application quits before the timer runs out.
        shouldStop = true;
    }
	
	// Update is called once per frame
	void Update ()
	{
        if (shouldStop == false)
        {
            ++mainCount;
            stopAfter -= Time.deltaTime;
            if (stopAfter <= 0.0f)
            {
                shouldStop = true;
            }
        }
        else if (threadDone)
        {
            Debug.Log("Main " + mainCount + ", thread " + threadCount);
            // Cleared so that the counts are logged only once.
            threadDone = false;
        }
	}

    void TestThreadThingy()
    {
        Debug.Log("Test thread started. Buddy.");
        while (shouldStop == false)
        {
            ++threadCount;
        }
        Debug.Log("Test thread ended. Dawg.");
        threadDone = true;
        return;
    }
}
