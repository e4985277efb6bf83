/*
 * Builds a branching tree from recycled parts and grows it by a life value from 0 to 1.
 * ExpandChildTreeParts spawns branches children of type branchRC at branchPoint, fanned about the
 * local z axis. It recurses with a later start life and smaller scale until the depth count
 * reaches zero. The SetLife methods show and scale each part, snap children to their parent's
 * branchPoint and walk the tree, either instantly or one frame per level. OnShutDown recycles the
 * children and empties the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TreePart : StartUpShutDownBehaviour
{
    public GameObject representation;
    public Transform scaleRoot;
    public Transform localScaleRoot;
    public string branchRC;
    public Transform branchPoint;
    public bool overrideScale, overrideOrientation;

    protected float lifeStart, fullScale;
    private List<TreePart> subParts = new List<TreePart>();

    public float branchPeriod = 0.3f;

    float scaleOfChildMin = 0.4f;
    float scaleOfChildMax = 0.85f;
    public int branches = 2;

    float branchAngleOffsetMax = 15f;
    float branchSpacingMin = 55f;
    float branchSpacingMax = 70f;

    /// <summary>
    /// Scale the x axis by this amount plus 
    /// 1 - xScaleOverride times the growth scale.
    /// </summary>
    float xScaleOverride = 0.2f;

    /// <summary>
    /// Scale the z axis by this amount plus 
    /// 1 - zScaleOverride times the growth scale.
    /// </summary>
    float zScaleOverride = 1f;

    public override void OnShutDown()
    {
        base.OnShutDown();
        foreach (TreePart item in this.subParts)
        {
            item.MyRecycleableItem.ShutDownRecycleable();
        }
        this.subParts.Clear();
    }

    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);
        if (overrideOrientation)
        {
            MyTransform.rotation = Quaternion.identity;
        }
    }

    protected virtual void ExpandChildTreeParts(float startLife, float fullScale, int childrenRemaining)
    {
        if (MyTransform == null)
        {
            Debug.LogError("Cannot expand tree part which hasn't been started: " + name);
        }

        this.lifeStart = startLife;
        this.fullScale = fullScale;

        // A leaf still keeps the lifeStart and fullScale set above, which SetLifeMineInstant
        // needs.
        if(childrenRemaining == 0 || this.branchRC == string.Empty)
        {
            return;
        }

        float branchSpacing = Random.Range(this.branchSpacingMin, this.branchSpacingMax);
        // The fan is centred on zero plus a random tilt of up to branchAngleOffsetMax either way.
        // With 2 branches, spacing 60 and no tilt, the offset is -30 and the angles are -30 and
        // 30.
        float branchOffset = (Random.value - 0.5f) * 2 * this.branchAngleOffsetMax - (this.branches - 1f) * branchSpacing * 0.5f;

        for(int i = 0; i < this.branches; i++)
        {
            float newAngle = branchOffset + branchSpacing * i;

            RecycleableItem treePart = RecyclingCentre.CreateNew(this.branchRC, this.branchPoint.position, MyTransform.rotation * Quaternion.Euler(0, 0, newAngle));

            if (treePart != null)
            {
                treePart.MyTransform.parent = MyTransform;

                TreePart treePartComponent = treePart.GetComponent<TreePart>();
                if (treePartComponent != null)
                {
                    this.subParts.Add(treePartComponent);
                }
                else
                {
                    Debug.LogError("Spawned a child of a tree part, but the child is not itself a tree part.");
                }
            }
            else
            {
                Debug.LogWarning("Tree failed to spawn new parts.");
            }

        }

        foreach(TreePart subPart in this.subParts)
        {
            // Children start later and smaller. From a root start of 0 with branchPeriod 0.3, the
            // levels start at 0.3, 0.51 and 0.657, and each child's fullScale is its parent's
            // times 0.4 to 0.85.
            subPart.ExpandChildTreeParts(Mathf.Lerp(startLife, 1f, this.branchPeriod), Random.Range(this.scaleOfChildMin, this.scaleOfChildMax) * fullScale, childrenRemaining - 1);
        }
    }

    public virtual void SetLifeMineInstant(float life)
    {
        // Below its start the part is hidden, and its scales are left as they were.
        if(life < this.lifeStart)
        {
            if (this.representation != null)
            {
                this.representation.SetActive(false);
            }
        }
        else
        {
            // Life maps through ln(lerp(1, e, t)), which runs from 0 to 1 but rises fastest early.
            // For example, lifeStart 0.3 and life 0.65 give t 0.5, then 1.859, then about 0.62.
            float growthFraction = Mathf.InverseLerp(this.lifeStart, 1f, life);
            growthFraction = Mathf.Lerp(1, 2.71828f, growthFraction);
            growthFraction = Mathf.Log(growthFraction);

            if (this.scaleRoot != null)
            {
                Vector3 scale = Vector3.one * growthFraction * this.fullScale;
                // Only y follows growth fully. With fullScale 0.5 and growth 0.62, y is 0.31, x is
                // 0.2 + 0.8 * 0.31 = 0.448, and z stays 1 with the default override.
                scale.x = this.xScaleOverride + (1-this.xScaleOverride) * scale.x;
                scale.z = this.zScaleOverride + (1 - this.zScaleOverride) * scale.z;
                this.scaleRoot.localScale = scale;
            }

            if(this.localScaleRoot != null)
            {
                Vector3 scale = Vector3.one * growthFraction;
                this.localScaleRoot.localScale = scale;
            }

            if (this.representation != null)
            {
                this.representation.SetActive(true);
            }
        }
    }

    public virtual void SetLifeChildrenInstant(float life)
    {
        foreach (TreePart subPart in this.subParts)
        {
            subPart.MyTransform.position = this.branchPoint.position;
            subPart.SetLifeInstant(life);
        }
    }

    public virtual IEnumerator SetLifeChildrenCoroutine(float life)
    {
        foreach (TreePart subPart in this.subParts)
        {
            subPart.MyTransform.position = this.branchPoint.position;
            // Each child's coroutine finishes before the next child starts, so branches grow one
            // after another.
            yield return StartCoroutine(subPart.SetLifeCoroutine(life));
        }
    }

    public virtual void SetLifeInstant(float life)
    {
        SetLifeMineInstant(life);
        SetLifeChildrenInstant(life);
    }

    public virtual IEnumerator SetLifeCoroutine(float life)
    {
        SetLifeMineInstant(life);

        // This one-frame wait between a part and its children spreads a deep tree over many
        // frames.
        yield return null;

        yield return StartCoroutine(SetLifeChildrenCoroutine(life));
    }
}
