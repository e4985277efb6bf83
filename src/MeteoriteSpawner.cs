/*
 * Counts down a random number of simulated hours between simHoursToCrashMin and
 * simHoursToCrashMax, scaled by TimeController's rate. Each time the countdown runs out it
 * broadcasts Play Meteorite Crash Effect and draws a new delay.
 */
using UnityEngine;

public class MeteoriteSpawner : MonoBehaviour {
    public float simHoursToCrashMin = 24;
    public float simHoursToCrashMax = 48;

    public MeteoritePlanter planter;

    private float countdown = -1;

	// Use this for initialization
	void Start () {
        ResetCountdown();
	}
	
	// Update is called once per frame
	void Update () {
        countdown -= Time.deltaTime*TimeController.GetRate();
        if (countdown <= 0) {
            Crash();
            ResetCountdown();
        }
	}

    private void ResetCountdown() {
        // Hours become simulated seconds; for example, 24 gives 86400.
        countdown = 3600*Random.Range(simHoursToCrashMin, simHoursToCrashMax);
    }

    private void Crash() {
        PlayMakerFSM.BroadcastEvent("Play Meteorite Crash Effect");
    }
}
