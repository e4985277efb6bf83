/*
 * Creates a TestJob at start and queues it with ThreadedJobManager through StartJob.
 */
using UnityEngine;

public class TestJobBehaviour : MonoBehaviour
{
    private ThreadedJob myJob;

    void Start()
    {
        myJob = new TestJob();
        this.myJob.StartJob();
    }

    void Update()
    {

    }
}
