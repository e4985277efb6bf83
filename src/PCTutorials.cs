/*
 * Drives four keyboard tutorial hints (roll, jump, shake-to-plant and eat) by sending show and
 * hide events to one PlayMaker FSM per hint. Update waits until it has found the player and a
 * nearest world, then re-reads the saved display counters each frame. It records the player's
 * actions whatever hint is active, and runs the hints in a fixed chain: jump only after roll,
 * shake after both, and eat after all three. A finished hint bumps its counter in the shared event
 * save data at most once per session, and a hint whose counter has reached its limit is treated as
 * finished. A last, repeating shake reminder runs once shake and eat are both finished.
 */
using UnityEngine;

public class PCTutorials : MonoBehaviour
{
    private Shu myShu;
    private WorldInstance wi;

    /// <summary>
    /// These are assigned in the inspector, and Start fetches a PlayMakerFSM from each, so each
    /// object must carry one.
    /// </summary>
    public GameObject rollingObj, shakingObj, jumpingObj, eatingObj;
    private PlayMakerFSM rollingFSM, shakingFSM, jumpingFSM, eatingFSM;

    /// <summary>
    /// The timers hold Time.time start values, with zero meaning not started.
    /// </summary>
    private float rollTimer = 0f;
    private bool shuMovedLeft, shuMovedRight;
    private bool requiredToRollLeft;
    private bool isFinishedRollTut, isRollTutCounted;

    private float shakeTimer = 0f;
    private int lastFrameBlosCount = 0;
    private bool hasPlayerShook;
    private bool isFinishedShakeTut, isShakeTutCounted;

    private float jumpTimer = 0f;
    private bool hasPlayerJumped;
    private bool isFinishedJumpTut, isJumpTutCounted;

    private float eatTimer = 0f;
    private bool hasPlayerEaten;
    private bool isFinishedEatTut, isEatTutCounted;

    /// <summary>
    /// Static request flag. Setting it true makes the next ActivateTutorialsBasedOnSavedCounters
    /// wipe all counters and progress, and then clear the flag.
    /// </summary>
    public static bool DoResetAllTutorials { get; set; }

    /// <summary>
    /// Seconds to wait before each hint is shown. rollTutKillTimer is how long the roll hint may
    /// run after the last roll before it is given up.
    /// </summary>
    public float timeDelayToShowRollTut = 5f;
    public float timeDelayToShowJumpTut = 5f;
    public float timeDelayToShowShakeTut = 5f;
    public float timeDelayToShowEatTut = 5f;
    public float rollTutKillTimer = 25f;

    /// <summary>
    /// Once a saved counter reaches one of these values, that hint is marked finished.
    /// </summary>
    public int timesToShowRollTut = 3;
    public int timesToShowShakeTut = 3;
    public int timesToShowJumpTut = 3;
    public int timesToShowEatTut = 3;
    

    void Start()
    {
        rollingFSM = rollingObj.GetComponent<PlayMakerFSM>();
        shakingFSM = shakingObj.GetComponent<PlayMakerFSM>();
        jumpingFSM = jumpingObj.GetComponent<PlayMakerFSM>();
        eatingFSM = eatingObj.GetComponent<PlayMakerFSM>();

        // Called once here so counters already at their limit mark hints finished before the first
        // Update.
        ActivateTutorialsBasedOnSavedCounters();
    }

    void Update()
    {
        // The player and then the world are looked up on separate frames, and nothing else runs
        // until both are found.
        if (myShu == null)
        {
            FindPlayer();
            return;
        }
        else if (wi == null)
        {
            FindWorld();
            return;
        }
        else
        {
            // Re-applied every frame so that a reset requested through DoResetAllTutorials is
            // picked up on the next frame.
            ActivateTutorialsBasedOnSavedCounters();
        }

        

        //this can only be set to true, if player complete jump
        if (hasPlayerJumped == false)
        {
            // A jump counts only when the jump is executing in the same frame in which the size
            // factor is at or below half.
            if (CheckIfPlayerIsCharging(0.5f) && myShu.MyJumpState == JumpState.JumpExecuting)
            {
                hasPlayerJumped = true;
            }
        }

        if (hasPlayerEaten == false)
        {
            // Actions are latched here regardless of the active hint, so an eat or jump done early
            // still completes its hint later.
            if (myShu.Control_Eat == true)
            {
                hasPlayerEaten = true;
            }
        }

        if (hasPlayerShook == false)
        {
            CheckIfPlayerHasShook();
        }

        if (isFinishedRollTut == false)
        {
            RollUpdate();
        }

        if (isFinishedJumpTut == false && isFinishedRollTut)
        {
            JumpUpdate();
        }

        if (isFinishedShakeTut == false && isFinishedRollTut && isFinishedJumpTut)
        {
            ShakeToPlantUpdate();
        }

        if (isFinishedEatTut == false && isFinishedShakeTut && isFinishedRollTut && isFinishedJumpTut)
        {
            EatUpdate();
        }

        // This reminder has no finished flag of its own, so once both conditions hold it runs
        // every frame for the rest of the session.
        if (isFinishedShakeTut && isFinishedEatTut)
        {
            ShakeToPlantUpdate2();
        }
       
    }

    #region Rolling Tut
    private void RollUpdate()
    {

        // Timers only start and hints only change while input mode is ShuControl; in any other
        // mode the method does nothing.
        if (GameState.inputMode == GameState.InputMode.ShuControl)
        {
            // Zero means "not started". Time.time is only exactly zero on the first frame, so the
            // start time is taken on the first ShuControl frame.
            if (rollTimer == 0f)
            {
                rollTimer = Time.time;
            }

            if (shuMovedLeft == false)
            {
                // Each direction counts once, when the axis passes 0.75 either way. Each move
                // hides the hint and restarts the timer, so the show delay and kill time run from
                // the latest move.
                if (myShu.Control_HorizontalAxis < -0.75f)
                {
                    shuMovedLeft = true;

                    rollingFSM.SendEvent("OnHideTutorial"); //if moved left, hide tutorial
                    rollTimer = Time.time; //timer resets
                }
            }

            if (shuMovedRight == false)
            {
                if (myShu.Control_HorizontalAxis > 0.75f)
                {
                    shuMovedRight = true;

                    rollingFSM.SendEvent("OnHideTutorial"); //hide tutorial if player moved right
                    rollTimer = Time.time; //timer resets
                }
            }

            //if player has successfully moved left and right, tutorial 1 is completed.
            if (shuMovedLeft && shuMovedRight)
            {
                rollingFSM.SendEvent("OnHideTutorial");
                // Only this path adds to the saved count; finishing by timeout below leaves the
                // counter unchanged.
                TiltTutorialCounter();
                isFinishedRollTut = true;
            }

            // With the defaults, 25 seconds without a new direction hides and finishes the hint,
            // and the return skips the show check below.
            if (Time.time - rollTimer > rollTutKillTimer) //if player takes too long to move shu for tutorial, hide tutorial and mark complete
            {
                rollingFSM.SendEvent("OnHideTutorial");
                isFinishedRollTut = true;
                return;
            }

            if (Time.time - rollTimer > timeDelayToShowRollTut) //if player takes <time delay>seconds to move shu, show tutorial
            {
                // The hint asks for right first, and asks for left only after right has been done.
                if (shuMovedRight == false) //if player has yet to move shu right,
                {
                    rollingFSM.SendEvent("OnShowTutorialRight");
                }
                else if (shuMovedLeft == false) //if player has yet to move shu left,
                {
                    rollingFSM.SendEvent("OnShowTutorialLeft");
                }
            }
        }
    }

    #endregion

    #region Jumping Tut
    private void JumpUpdate()
    {
        if (GameState.inputMode == GameState.InputMode.ShuControl)
        {
            if (jumpTimer == 0f)
            {
                jumpTimer = Time.time;
            }

            // Completion is checked only after the delay, even if the player already jumped. With
            // the default, that is 5 seconds after the timer started.
            if (Time.time - jumpTimer >= timeDelayToShowJumpTut)
            {
                if (hasPlayerJumped == true)
                {
                    jumpingFSM.SendEvent("OnHideTutorial");
                    JumpTutorialCounter();
                    isFinishedJumpTut = true;
                }
                else
                {
                    jumpingFSM.SendEvent("OnShowTutorial");
                }
            }

        }

    }

    private bool CheckIfPlayerIsCharging( float factor)
    {
        // The factor is clamped to 0 to 1. With 0.5, a LastSizeFactor01 of 0.3 returns true and
        // 0.7 returns false.
        factor = Mathf.Clamp(factor, 0f, 1f);

        if( myShu.LastSizeFactor01 <= factor)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Shaking Tut
    private void ShakeToPlantUpdate()
    {
        if (GameState.inputMode == GameState.InputMode.ShuControl)
        {
            // The timer starts only while the player carries blossoms and is off a plant, which is
            // when shaking can plant them. Once set, it is cleared here only when the hint finishes.
            if (myShu.HasMoreBlossoms && myShu.HasPlantUnder == false && shakeTimer == 0f)
            {
                shakeTimer = Time.time;
            }

            // Once the delay has passed, the show event is sent again every frame until the player
            // shakes.
            if (shakeTimer != 0f)
            {
                if (Time.time - shakeTimer >= timeDelayToShowShakeTut)
                {
                    shakingFSM.SendEvent("OnShowTutorial");
                }

            }

            if (hasPlayerShook == true)
            {
                shakingFSM.SendEvent("OnHideTutorial");
                ShakeTutorialCounter();
                isFinishedShakeTut = true;
                // Cleared so ShakeToPlantUpdate2, which reuses this timer, begins from not
                // started.
                shakeTimer = 0f;
            }


        }


    }

    private void CheckIfPlayerHasShook()
    {
        // A shake is inferred from the blossom count dropping between frames, for example from 5
        // to 3. The stored count starts at 0, so the first frame cannot trigger it.
        if (lastFrameBlosCount > myShu.NumBlossoms)
        {
            hasPlayerShook = true;
        }


        lastFrameBlosCount = myShu.NumBlossoms;
    }
    #endregion

    #region Eat Tut
    private void EatUpdate()
    {
        if (GameState.inputMode == GameState.InputMode.ShuControl)
        {
            // The timer starts only when the player has room for blossoms and is over a plant. It
            // is never cleared here, so the hint keeps showing until the player eats.
            if (myShu.IsFullOfBlossoms == false && myShu.HasPlantUnder == true && eatTimer == 0f)
            {
                eatTimer = Time.time;
            }

            if (eatTimer != 0f)
            {
                if (Time.time - eatTimer >= timeDelayToShowEatTut)
                {
                    eatingFSM.SendEvent("OnShowTutorial");
                }

            }

            if (hasPlayerEaten == true)
            {
                eatingFSM.SendEvent("OnHideTutorial");
                EatTutorialCounter();
                isFinishedEatTut = true;
            }
        }
    }
    #endregion

    #region Tut after Tut2&3 done, just to help impatient player
    private void ShakeToPlantUpdate2()
    {
        if (GameState.inputMode == GameState.InputMode.ShuControl)
        {
            // The timer starts when the player is full of blossoms, off any plant and moving
            // slower than 5. Two seconds later the shake hint shows.
            if (myShu.IsFullOfBlossoms == true && myShu.HasPlantUnder == false)
            {
                if (myShu.rigidbody.velocity.magnitude < 5f && shakeTimer == 0f)
                {
                    shakeTimer = Time.time;
                }


            }

            if (shakeTimer != 0f)
            {
                if (Time.time - shakeTimer > 2f)
                {
                    shakingFSM.SendEvent("OnShowTutorial");
                }

            }

            // The hint is hidden and the timer cleared once blossoms are no longer full, or
            // whenever speed exceeds 13. This re-arms the reminder for the next time the player is
            // full and slow.
            if (shakeTimer != 0f && myShu.IsFullOfBlossoms == false)
            {
                shakingFSM.SendEvent("OnHideTutorial");
                shakeTimer = 0;

            }

            if (myShu.rigidbody.velocity.magnitude > 13f)
            {
                shakingFSM.SendEvent("OnHideTutorial");
                shakeTimer = 0f;
            }

          

        }


    }

    #endregion


    #region Tutorial Counters
    private void TiltTutorialCounter()
    {
        // The guard makes a hint add at most one to its saved count per session, even if it
        // finishes again after a reset of its finished flag.
        if (isRollTutCounted == false)
        {
            Universe.MyEventSaveData.TiltTutDisplayCount++;
            isRollTutCounted = true;
        }
    }

    private void ShakeTutorialCounter()
    {
        if (isShakeTutCounted == false)
        {
            Universe.MyEventSaveData.ShakeTutDisplayCount++;
            isShakeTutCounted = true;
        }
    }

    private void JumpTutorialCounter()
    {
        if (isJumpTutCounted == false)
        {
            Universe.MyEventSaveData.JumpTutDisplayCount++;
            isJumpTutCounted = true;
        }
    }

    private void EatTutorialCounter()
    {
        if (isEatTutCounted == false)
        {
            Universe.MyEventSaveData.EatTutDisplayCount++;
            isEatTutCounted = true;
        }
    }

    private void ActivateTutorialsBasedOnSavedCounters()
    {
        // Reaching a limit only ever sets the finished flag; ResetAllTutorials is the only code
        // that clears it.
        if ( Universe.MyEventSaveData.TiltTutDisplayCount >= timesToShowRollTut )
        {
            isFinishedRollTut = true;
        }

        if ( Universe.MyEventSaveData.ShakeTutDisplayCount >= timesToShowShakeTut )
        {
            isFinishedShakeTut = true;
        }

        if ( Universe.MyEventSaveData.JumpTutDisplayCount >= timesToShowJumpTut )
        {
            isFinishedJumpTut = true;
        }

        if ( Universe.MyEventSaveData.EatTutDisplayCount >= timesToShowEatTut )
        {
            isFinishedEatTut = true;
        }

        if ( DoResetAllTutorials == true )
        {
            // The reset runs after the limit checks, so the flags it clears stay cleared until the
            // counters climb back to their limits.
            ResetAllTutorials();
            DoResetAllTutorials = false;
        }
    }

    private void ResetAllTutorials()
    {
        //reset save counters
        Universe.MyEventSaveData.TiltTutDisplayCount = 0;
        Universe.MyEventSaveData.ShakeTutDisplayCount = 0;
        Universe.MyEventSaveData.JumpTutDisplayCount = 0;
        Universe.MyEventSaveData.EatTutDisplayCount = 0;
        
        //internals
        rollTimer = 0f;
        shuMovedLeft = false;
        shuMovedRight = false;
        requiredToRollLeft = false;
        isFinishedRollTut = false;
        isRollTutCounted = false;


        shakeTimer = 0f;
        lastFrameBlosCount = 0;
        hasPlayerShook = false;
        isFinishedShakeTut = false;
        isShakeTutCounted = false;

        jumpTimer = 0f;
        hasPlayerJumped = false;
        isFinishedJumpTut = false;
        isJumpTutCounted = false;

        eatTimer = 0f;
        hasPlayerEaten = false;
        isFinishedEatTut = false;
        isEatTutCounted = false;
    }
    #endregion

    #region Find

    private void FindPlayer()
    {
        // Looks up the object tagged Player. If there is none yet, myShu stays null and Update
        // retries next frame.
        var shu = GameObject.FindGameObjectWithTag("Player");
        if (shu != null)
        {
            myShu = shu.GetComponent<Shu>();
        }
    }

    private void FindWorld()
    {
        // Returns null when no world is registered, in which case Update retries next frame.
        wi = Universe.FindNearestWorldInstance(myShu.transform.position);
    }
    #endregion
}
