/*
 * Keeps a static simulated clock that advances rate seconds for every real second. The first
 * GetTime call creates the controller GameObject, which starts the clock at the system time if it
 * is still unset and starts the Update that advances it. The other static methods only read or
 * change the shared fields and create nothing, so until GetTime runs, frames do not move the
 * clock.
 */
using UnityEngine;
using System;


public class TimeController : MonoBehaviour
{
    const bool IS_CONSTANT_TIME = true;
    static TimeController staticTimeController;

	
	
	/// <summary>
	/// Simulated seconds per real second: at 288 and 60 fps, each frame adds about 4.8 simulated
	/// seconds.
	/// </summary>
	static float rate = 288;

	static DateTime time;

    private DateTime lastSimulatedTime;
    private DateTime lastCurrentTime;
    private float lastRate;

    
	private void ConfigureLocal ( )
	{
		// Seeds only an unset clock, so a time given earlier through SetCurrentTime is kept.
		if (time == DateTime.MinValue) time = System.DateTime.Now;

	}
	
	private void Update ( )
	{
	
		// Uses scaled deltaTime, so a time scale of 0 also freezes the simulated clock.
		float secondsPassed = Time.deltaTime*rate;
		
		time = time.AddSeconds(secondsPassed);
	}

    private void OnApplicationPause(bool isPaused)
    {
        
        
        
        if (isPaused == true)
        {
            // On pause, records the simulated time, the wall-clock time and the rate. A clock
            // never set is recorded as the current wall time.
            lastSimulatedTime = time;
            if (lastSimulatedTime == DateTime.MinValue)
            {
                //The time was never initialized.
                lastSimulatedTime = DateTime.Now;
                
            }
            lastCurrentTime = System.DateTime.Now;
            
           
            lastRate = rate;
            
        }
        else
        {
        }
    }


	private void TestValues () {
		
		Debug.Log(time);
		
	}
	
	
	/// <summary>
	/// Negative seconds move the clock back. DateTime.AddSeconds throws if the result leaves the
	/// DateTime range, as it can from MinValue.
	/// </summary>
	public static void Add( float numOfSeconds ) {
		
		time = time.AddSeconds(numOfSeconds);
		
		
	
	}

    
    public static void SetTimeRate(float timeRate)
    {
        
        // A negative rate falls back to 1, real time, with a warning. Zero is accepted and freezes
        // the clock.
        if (timeRate < 0)
        {
            Debug.LogWarning("The time rate cannot be negative because we have not figured out backwards time travel.");
            rate = 1;
            return;
        }
		
		rate = timeRate;
    }

    public static void SetCurrentTime(DateTime newTime)
    {

        time = newTime;
    }

    public static void MakeTimeCurrent()
    {
        time = System.DateTime.Now;
    }

	public static float SimulateTime ( DateTime timeStamp ) {
		
	
		// Positive when timeStamp is earlier than the clock: a clock at 12:00:30 and a stamp of
		// 12:00:00 give 30.
		float timeDif= (float)(time.Subtract(timeStamp)).TotalSeconds;
		
		

		
		return timeDif;
	}
	
	
	
	private static void EnsureInstance ( ) {
		
		
		if(staticTimeController==null) {
			
				
			GameObject timeController = new GameObject("The TIME CONTROLLER");

			staticTimeController = timeController.AddComponent<TimeController>();

			

			staticTimeController.ConfigureLocal();
		}
			
					

	}
	
	
	
	public static float GetRate ( ) {
		return rate;
	}

    public static DateTime GetTime()
    {
        EnsureInstance();

    

        return time;

    }


}
