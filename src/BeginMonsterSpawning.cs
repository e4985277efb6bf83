/*
 * Performance step that starts the assigned spawner on Init and, if waitForFinish is set, holds
 * until that spawner is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeginMonsterSpawning : Performance
{
    public bool waitForFinish = true;
    public MonsterPatternSpawner monsterSpawner;
    
    public override void Init(Dictionary<string, Entity> actors)
    {
        base.Init(actors);

        if (monsterSpawner != null)
        {
            monsterSpawner.Begin();
        }
    }
    
    // Return the remaining timePassed (0 if all used, positive if some remaining).
    public override float LumpUpdate(float timePassed)
    {
        if (!waitForFinish)
        {
            return timePassed;
        }
        
        // While the spawner stays enabled this returns -1 instead of any leftover time.
        if (monsterSpawner != null && monsterSpawner.enabled)
        {
            return -1;
        }

        return timePassed;
    }
}
