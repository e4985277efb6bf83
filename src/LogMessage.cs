/*
 * Performance that writes message to the Unity console at the severity chosen by logType, and then
 * finishes at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Log Message")]
public class LogMessage : Performance
{
    public string message;
    public LogType logType;

    public override float LumpUpdate(float timePassed)
    {
        switch(logType) {
            case(LogType.Log)       : Debug.Log(message); 
            break;
            // Assert is logged as a warning rather than as an assert.
            case(LogType.Assert)    : Debug.LogWarning(message); 
            break;
            case(LogType.Warning)   : Debug.LogWarning(message); 
            break;
            case(LogType.Error)     : Debug.LogError(message); 
            break;
            // Exception throws instead of logging, so the exception leaves LumpUpdate and the
            // return of timePassed below is never reached.
            case(LogType.Exception) : throw(new System.Exception(message));
            default: // Support all LogType enums
            break;
        }

        return timePassed;
    }

}
