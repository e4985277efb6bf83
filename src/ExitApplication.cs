/*
 * Performance that asks the application to quit and returns the full update time, which marks it
 * complete.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Exit Application")]
public class ExitApplication : Performance 
{
    public override float LumpUpdate(float timePassed)
    {
        Application.Quit();
        
        return timePassed;
    }
}
