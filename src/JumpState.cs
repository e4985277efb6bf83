/// <summary>
/// Three jump states: not jumping, looking to jump, jump executing.
/// </summary>
public enum JumpState
{
    NotJumping,
    LookingToJump,
    JumpExecuting
}
