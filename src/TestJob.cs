/*
 * A test ThreadedJob that runs 100000 rounds of random vector math and logs the sum of the
 * results' squared magnitudes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestJob : ThreadedJob
{
    public TestJob(string name) : base(name)
    {

    }

    public TestJob() : base("Test Job")
    { 

    }

    public override void DoJob()
    {
        System.Random r = new System.Random();
        float f = 0f;

        List<Vector3> list = new List<Vector3>();

        for (int i = 0; i < 100000; i++ )
        {
            Vector3 a = new Vector3((float)r.NextDouble(), (float)r.NextDouble(), (float)r.NextDouble());
            Vector3 b = new Vector3((float)r.NextDouble(), (float)r.NextDouble(), (float)r.NextDouble());

            // Mathf.Lerp(0.1, 0.2, 0.5) is 0.15, so each element lies 15% of the way from the
            // cross product toward a; list[i] below is that element.
            list.Add(Vector3.Lerp(Vector3.Cross(a, b), a, Mathf.Lerp(0.1f, 0.2f, 0.5f)));

            f += list[i].sqrMagnitude;
        }

        Debug.Log("My number is... " + f); 
    }
}
