/*
 * Performance that moves the actor in role RoleToMove toward TargetMovePoint through its
 * CharacterController. Each update it eases toward the target with SmoothDamp, limited by
 * MoveTimeTarget and SpeedCap. It finishes only once the remaining distance and the speed actually
 * achieved are both within their tolerances.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Simple Move Character Controller")]
public class SimpleMoveCharacterController : Performance
{
    public Transform TargetMovePoint;
    public float MoveTimeTarget = 1.0f;
    public float SpeedCap = 5.0f;
    public string RoleToMove = "me";
    
    public float ArrivalPositionTolerance = 0.001f;
    public float ArrivalVelocityTolerance = 0.001f;
    
    private CharacterController _characterController;
    private Vector3 _currentVelocity = new Vector3();

    public override void Init(Dictionary<string, Entity> actors)
    {
        // Always call the base method - it ensures the Actors property is initialised.
        base.Init(actors);

        // Throws if RoleToMove is not a key of Actors; the cast gives null if the actor has no
        // CharacterController.
        _characterController = (CharacterController) Actors[RoleToMove].gameObject.GetComponent(typeof(CharacterController));
        // Reset so that a reused instance starts from rest instead of keeping SmoothDamp's last
        // velocity.
        _currentVelocity = new Vector3();
    }

    public override float LumpUpdate(float timePassed)
    {
        Vector3 targetPosition = Vector3.SmoothDamp(_characterController.transform.position, TargetMovePoint.position, 
            ref _currentVelocity, MoveTimeTarget, SpeedCap);
        Vector3 originalPosition = _characterController.transform.position;
        
        // Move applies collisions, so the controller may stop short of targetPosition; that is why
        // the achieved motion is measured afterwards.
        _characterController.Move(targetPosition - originalPosition);

        // Speed actually achieved this update; moving 0.0005 units in 0.5 s gives 0.001, exactly
        // the default tolerance.
        Vector3 contextualisingVelocity = (_characterController.transform.position - originalPosition) / timePassed;
        if((_characterController.transform.position - TargetMovePoint.position).magnitude <= ArrivalPositionTolerance
        && contextualisingVelocity.magnitude <= ArrivalVelocityTolerance) {
            // PerformanceManager treats 0 as finished and -1 as still running.
            return 0.0f;
        }
        return -1.0f;
    }
}
