/*
 * Rolls this object around its local z axis to follow device tilt read from the accelerometer,
 * easing toward the target roll each frame.
 */
using UnityEngine;

public class CameraReverseTilt : MonoBehaviour
{
    public bool useInvertedRuleset = true;
    public float maxRoll = 45.0f;
    private float currentRoll;
    private float currentRollVel;
    private Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
        if (SystemInfo.supportsAccelerometer || Application.isEditor)
        {
            // Reflecting across the plane whose normal is Vector3.back negates the acceleration's
            // z before the attitude is derived.
            Vector3 transformedAccel = Vector3.Reflect(Input.acceleration, Vector3.back);
            Quaternion newAttitude = Quaternion.FromToRotation(transformedAccel, Vector3.down);
            float anglesRoll = MathHelpers.AngleForceToPlusMinus180(newAttitude.eulerAngles.z);

            // In the inverted ruleset, tilt inside maxRoll is ignored and only the excess is
            // applied, so maxRoll 45 turns 60 into 15 and -50 into -5. Otherwise 60 is clamped to
            // 45.
            if (useInvertedRuleset)
            {
                // Use inverted ruleset.
                if (Mathf.Abs(anglesRoll) < maxRoll)
                {
                    anglesRoll = 0;
                }
                else
                {
                    anglesRoll = (Mathf.Abs(anglesRoll) - maxRoll) * Mathf.Sign(anglesRoll);
                }
            }
            else
            {
                anglesRoll = Mathf.Clamp(anglesRoll, -maxRoll, maxRoll);
            }

            // Smoothing with SmoothDamp - http://www.youtube.com/watch?v=Pt7MHd1JNAs

            currentRoll = Mathf.SmoothDampAngle(currentRoll, anglesRoll, ref currentRollVel, 0.2f);

            // Only z is replaced; x and y keep their current local values.
            Vector3 eulerRotation = myTransform.localRotation.eulerAngles;
            myTransform .localRotation = Quaternion.Euler(eulerRotation.x, eulerRotation.y, currentRoll);
        }  
    }
}
