/*
 * Root of a tree. On startup it seeds Unity's Random with the given seed, so the same seed
 * rebuilds the same shape, and expands childrenDepth levels at life 0. It then disables itself
 * unless adjustLifeInInspector is set, which keeps Update applying changed life values.
 */
using UnityEngine;

public class TreeRoot : TreePart
{
    public int childrenDepth = 10;
    public bool adjustLifeInInspector;

    public float life = 1;
    private float lastLife;

    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);
        Random.seed = seed;
        this.life = 0;
        Init();
    }

    private void Init()
    {
        this.ExpandChildTreeParts(0, 1, this.childrenDepth);
        this.SetLifeInstant(life);
        this.lastLife = life;

        if(!this.adjustLifeInInspector)
        {
            this.enabled = false;
        }
    }

	void Update ()
    {
        if(this.life!=this.lastLife)
        {
            this.SetLifeInstant(life);
            this.lastLife = life;
        }
	}
}
