/*
 * Performance that loads SceneName either on top of the current scene or in its place, and either
 * asynchronously or blocking, as set by the two flags. It completes at once and does not wait for
 * an asynchronous load to finish.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Open Scene")]
public class OpenScene : Performance 
{
    public string SceneName;
    public bool Additive = true;
    public bool Asynchronous = true;
    public override float LumpUpdate(float timePassed)
    {
        if(Additive) {
            if(Asynchronous)
                Application.LoadLevelAdditiveAsync(SceneName);
            else
                Application.LoadLevelAdditive(SceneName);
        } else {
            if(Asynchronous)
                Application.LoadLevelAsync(SceneName);
            else
                Application.LoadLevel(SceneName);
        }
        return timePassed;
    }

}
