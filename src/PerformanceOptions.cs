using UnityEngine;

public class PerformanceOptions : MonoBehaviour
{
    public int targetFPS = 60;
    public bool preventDimming = true;

	// Use this for initialization
	void Start ()
    {
        Application.targetFrameRate = targetFPS;

        // The screen stays awake no matter how preventDimming is set.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    
}
