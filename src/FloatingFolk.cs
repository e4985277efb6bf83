/*
 * Moves a hovering folk along the planet's tangent and up directions without physics: input pushes
 * an invisible target point, and the transform eases toward it each frame. Collision response, the
 * fixed-step update and property changes do nothing, and height, density and radius are fixed at
 * one.
 */
using UnityEngine;

public class FloatingFolk : Folk
{
    private Vector3 targetPos; //so it doesn't look like you're snapping to the other dimension
    public float horizSpeed = 10f;
    public float vertSpeed = 10f;
    public float horizSpeedCharge = 20f;
    public float vertSpeedCharge = 20f;

    public override void Init()
    {
        // Starting the target at the current position keeps the first lerp from dragging the folk
        // toward the origin.
        targetPos = MyTransform.position;
    }
    
    public override void FolkUpdate()
    {
        if (LastNearestWorld != null)
        {
            if (Control_Charge)
            {
                targetPos += LastPlanetTangent*Control_HorizontalAxis*horizSpeedCharge * Time.deltaTime +
                                LastUpVector*Control_VerticalAxis*vertSpeedCharge * Time.deltaTime;
            }
            else
            {
                targetPos += LastPlanetTangent * Control_HorizontalAxis * horizSpeed * Time.deltaTime +
                                LastUpVector * Control_VerticalAxis * vertSpeed * Time.deltaTime;
            }
            // Each frame covers 5*deltaTime of the remaining gap, about a twelfth at 60 fps, which
            // smooths sudden input changes.
            MyTransform.position = Vector3.Lerp(MyTransform.position, targetPos, 5f*Time.deltaTime);
        }
    }
    
    public override void FolkFixedUpdate()
    {
    }
    
    public override float GetNeededHeightFromTerrain()
    {
        return 1f;
    }
    
    public override void FolkRespondToCollision(Collision collision)
    {
    }
    
    public override void ChangeProperties(string newProperties)
    {
    }
    
    public override float Density
    {
        get { return 1f; }
    }
    
    public override float Radius
    {
        get { return 1f; }
    }

    public float GetApproximateSpeed()
    {
        if (Control_Charge)
        {
            // Sums the axis magnitudes instead of taking the vector length: full input on both
            // axes while charging gives 20 + 20 = 40.
            return Mathf.Abs(Control_HorizontalAxis * horizSpeedCharge) + Mathf.Abs(Control_VerticalAxis * vertSpeedCharge);
        }
        else
        {
            return Mathf.Abs(Control_HorizontalAxis * horizSpeed) + Mathf.Abs(Control_VerticalAxis * vertSpeed);
        }
    }
}
