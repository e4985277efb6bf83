/*
 * Gives the Shu a timed meteorite power. GrantPowers picks bigness, bounciness or speediness,
 * records the world start time, overwrites fields of myShu.Properties and broadcasts a matching
 * event. Update watches the shared GameState.shuCurrentPower, sends ShuPowerDown to this object's
 * FSM once durationWorldHours of world time have passed, and retunes gravity every frame for
 * speediness. ResetProperties clears the power.
 */
using UnityEngine;

public class MeteoritePowersForShu : MonoBehaviour {
	public Shu myShu;
    public float durationWorldHours = 6;
    public float maxSpeedyGravityAtThisVelocity = 40;
    public int testPower = 0;

    private int randNum;
    /// <summary>
    /// Starts at -1 so the first pick is never bumped.
    /// </summary>
    private int lastRandNum = -1;
    private System.DateTime startTime;
    private PlayMakerFSM fsm;

	// Use this for initialization
	void Start () {
        fsm = GetComponent<PlayMakerFSM>();
	}
	
	// Update is called once per frame
	void Update () {
        if (GameState.shuCurrentPower != GameState.ShuCurrentPower.None) {
            // This event is sent every frame once time is up, until something sets the power back
            // to None.
            if ((float)(TimeController.GetTime() - startTime).TotalHours >= durationWorldHours) {
                fsm.SendEvent("ShuPowerDown");
            }

            if (GameState.shuCurrentPower == GameState.ShuCurrentPower.Speediness) {
                SetSpeedinessGravity();
            }
        }
	}

    private void GrantPowers() {
        startTime = TimeController.GetTime();
        // The int range gives 1 to 3. A repeat of the last pick is bumped by one, and 4 wraps to
        // 1, so the same power never comes twice in a row; for example, last pick 3 and roll 3
        // gives 1.
        randNum = Random.Range(1, 4);
        if (randNum == lastRandNum) {
            randNum++;
        }
        if (randNum > 3) randNum = 1;
        lastRandNum = randNum;

        // A testPower of 1 to 3 overrides the pick, though lastRandNum still holds the random one.
        if (testPower > 0 && testPower < 4) randNum = testPower;

        switch (randNum) {
            case 1:
                SetBignessProperties();
                break;
            case 2:
                SetBouncinessProperties();
                break;
            case 3:
                SetSpeedinessProperties();
                break;
        }
    }

    private void SetBignessProperties() {
        GameState.shuCurrentPower = GameState.ShuCurrentPower.Bigness;
        PlayMakerFSM.BroadcastEvent("On Giant Power Up");

        myShu.Properties.SmallSize = 7;
        myShu.Properties.LargeSize = 14;
    }

    private void SetBouncinessProperties() {
        GameState.shuCurrentPower = GameState.ShuCurrentPower.Bounciness;
        PlayMakerFSM.BroadcastEvent("On Bouncy Power Up");

        myShu.Properties.SmallSize = 0.5f;
        myShu.Properties.LargeSize = 1.5f;

        myShu.Properties.BouncinessWhenSmall = .8f;
        myShu.Properties.BouncinessWhenLarge = .8f;
        myShu.Properties.GravMultLarge = 2;
        myShu.Properties.GravMultSmall = 2;

        myShu.Properties.MinJumpVelocity = 20;
        myShu.Properties.MaxJumpVelocity = 40;

        myShu.Properties.DragWhenLarge = 0;
        myShu.Properties.DragWhenSmall = 0;
    }

    private void SetSpeedinessProperties() {
        GameState.shuCurrentPower = GameState.ShuCurrentPower.Speediness;
        PlayMakerFSM.BroadcastEvent("On Speedy Power Up");

        myShu.Properties.MaxTorqueWhenLarge = 160;
        myShu.Properties.MaxTorqueWhenSmall = 160;

        myShu.Properties.RotationLimitWhenLarge = 50;
        myShu.Properties.RotationLimitWhenSmall = 50;
        myShu.Properties.MaxLeftRightPush = 10;

        myShu.Properties.SpeedLimitX = 50;

        myShu.Properties.MinJumpVelocity = 25;
        myShu.Properties.MaxJumpVelocity = 30;

        myShu.Properties.DragWhenLarge = 0.1f;
        myShu.Properties.DragWhenSmall = 0.1f;

        myShu.Properties.TotalChargeTime = 0.5f;

        myShu.Properties.SmallSize = 2.5f;
        myShu.Properties.DynamicFrictionWhenSmall = 0.8f;

        myShu.Properties.GravMultLarge = 4;
    }

    /// <summary>
    /// Special case where we modify the gravity mult on the fly.
    /// </summary>
    private void SetSpeedinessGravity() {
        // Mathf.Lerp clamps its fraction, so gravity scales from 0.5 at rest to 4 at the threshold
        // speed and stays at 4 above it. At a speed of 20 with the default 40, it is 2.25.
        float mult = myShu.rigidbody.velocity.magnitude/maxSpeedyGravityAtThisVelocity;
        myShu.Properties.GravMultLarge = Mathf.Lerp(0.5f, 4, mult); 
    }

    private void ResetProperties() {
        GameState.shuCurrentPower = GameState.ShuCurrentPower.None;
        PlayMakerFSM.BroadcastEvent("On Power Down");

        // Reloading the whole file undoes every field that any of the three powers changed.
        myShu.Properties = ShuProperties.Load(myShu.propertyFile);
    }
}
