/*
 * Keeps a set of objects inactive from startup until the SimpleDamage health first reaches
 * damageThreshold or lower, then activates them all once. OnStartUp re-arms it for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleItemsByDamage : StartUpShutDownBehaviour
{
    public List<GameObject> gameObjects = new List<GameObject>();
    public float damageThreshold = 0.5f;
    public SimpleDamage simpleDamage;

    private bool triggered;

    // Use this for initialization
    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);

        if (simpleDamage == null)
        {
            simpleDamage = GetComponent<SimpleDamage>();
        }
        
        // Deactivating here stops a recycled item from starting with these objects active.
        foreach (GameObject o in gameObjects)
        {
            o.SetActive(false);
        }
        
        triggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Just do this once!
        if (triggered)
        {
            return;
        }

        // With the default threshold of 0.5, health of exactly 0.5 already triggers.
        if (simpleDamage.HealthPercentage <= damageThreshold)
        {
            foreach (GameObject o in gameObjects)
            {
                o.SetActive(true);
            }
            triggered = true;
        }
    }
}
