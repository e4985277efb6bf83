using UnityEngine;

// This class allows you to turn a certain behaviour type on or off upon the runninng on the performance.
[AddComponentMenu("Ganesha - Performances/Behaviour Enable")]
public class BehaviourOnOff : Performance
{
    public GameObject owningGameObject;
    public string ComponentName;
    public bool Enable;
    
    public override float LumpUpdate(float timePassed)
    {
        // ComponentName is a type name looked up on owningGameObject. If nothing matches, comp is
        // null and the next line throws.
        MonoBehaviour comp = (MonoBehaviour) owningGameObject.GetComponent(ComponentName);
        comp.enabled = Enable;
        return timePassed;
    }
}
