/*
 * Builds and animates a whole plant from its root bud. Init grows the stem tree, flattens it into
 * sorted lists, then spawns flowers at stem tips and leaves along stems as child buds through
 * CreateDetail. Each animate method eases one shared animated scale and hands it to
 * SetLifeInstant, which is empty here and filled in by subclasses. The eat, upchuck and die paths
 * also move and turn the transform between HomeLocation and EatLocation. Animate does nothing
 * while any of those three flags is set, so those states are left to their own methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantRoot : PlantBudBase {
    /// <summary>
    /// Per-second rates for the progress values: at 0.3 a death takes about 3.3 seconds, and at 1.5
    /// an eat or an upchuck takes about 0.67 seconds.
    /// </summary>
    private const float DieSpeed = 0.3f;
    private const float EatSpeed = 1.5f;
    private const float PukeSpeed = 1.5f;

    public float SurfaceAngle;

    /// <summary>
    /// This is the scale actually passed to SetLifeInstant; the two speed fields hold the velocity
    /// state that Mathf.SmoothDamp carries between frames.
    /// </summary>
    private float currentPlantScaleAnimated;
    private float currentPlantScaleSpeed;
    private float currentPlantHealthSpeed;

    public bool IsDying;

    public bool IsBeingEaten;
    public bool IsBeingUpchucked;
    public float EatScale;
    public float DieScale;
    public Vector3 EatLocation;
    public Vector3 HomeLocation;

    public float HomeRotation;


    /// <summary>
    /// Filled through AddDetail; subclasses push life and animation to every entry, and OnShutDown
    /// shuts each one down and empties the list.
    /// </summary>
    protected List<PlantBudDetail> plantBudDetails = new List<PlantBudDetail>();

    public float TargetPlantScale = 1.0f; //range 0 to 1
    public float TargetPlantHealth = 1.0f; //range 0 to 1
    protected float CurrentPlantHealth = 1.0f; //range 0 to 1

    public float EatRotation = 60.0f;

    public List<PlantBudFlower> ActiveFlowers { get; private set; }
    public WorldCell OwningCell { get; private set; }

    public PlantStem MyStem { get; private set; }
    public List<PlantStem> AllStemsFlattened { get; private set; }
    public List<PlantStem> AllStemsFlattenedNoRoots { get; private set; }

    public int NumberOfSteps { get; private set; }

    public void SetOwningCell(WorldCell wc) {
        OwningCell = wc;
    }

    public void AddDetail(PlantBudDetail detail) {
        plantBudDetails.Add(detail);
    }

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
        if (myRoot == null) {
            Debug.LogError("Root: bad root.");
        }
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        // The order matters: flattening needs MyStem, and both flower and leaf placement index
        // into the flattened, sorted stem lists.
        MyStem = PlantBudStem.InitStem(this); //create the first stem
        FlattenStems(); //write them all in a list
        ActivateFlowers();
        AddLeaves();

        IsDying = false;

        IsBeingEaten = false;
        IsBeingUpchucked = false;
        // Both values start at zero, so the plant begins with no size and Animate has nothing to
        // grow toward until TargetPlantScale is raised.
        currentPlantScaleAnimated = 0;
        TargetPlantScale = 0;

    }

    private void FlattenStems() {
        AllStemsFlattenedNoRoots = FlattenStems(MyStem, false);
        AllStemsFlattened = FlattenStems(MyStem, true);
        // Sorting by the first node's Order and then Depth puts the lowest-order, shallowest stem
        // at index 0, and flowers take the first stems in this order.
        AllStemsFlattenedNoRoots.Sort(new PlantStemCompareByOrder());
        AllStemsFlattened.Sort(new PlantStemCompareByOrder());

        //make list of the total number of steps
        NumberOfSteps = 0;
        // Counts nodes across every stem, root stems included; for example, stems of 5, 3 and 2
        // nodes give 10.
        for (int a = 0; a < AllStemsFlattened.Count; ++a) {
            NumberOfSteps += AllStemsFlattened[a].Nodes.Count;
        }
    }

    /// <summary>
    /// Depth-first pre-order walk: the given stem comes first, then each sub-stem's subtree in node
    /// order. When includeRoots is false, a root sub-stem is skipped along with everything below
    /// it, but the starting stem is always added whatever its IsRoot.
    /// </summary>
    private List<PlantStem> FlattenStems(PlantStem stem, bool includeRoots) {
        List<PlantStem> ret = new List<PlantStem>();
        ret.Add(stem);

        for (int a = 0; a < stem.Nodes.Count; ++a) {
            for (int b = 0; b < stem.Nodes[a].SubStems.Count; ++b) {
                if (includeRoots || !stem.Nodes[a].SubStems[b].IsRoot) {
                    ret.AddRange(FlattenStems(stem.Nodes[a].SubStems[b], includeRoots));
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// The flower count is the smallest of maxFlowers, the non-root stem count and
    /// MAX_FLOWERS_PER_PLANT; for example, 5, 3 and 4 give 3. Each flower sits on the last node of
    /// one of the first stems with z flattened to 0, gets a random start life in [0, 0.7] and end
    /// life 1, and stores its list index as FlowerIndex.
    /// </summary>
    private void ActivateFlowers() {
        //create flower
        int numF = Mathf.Min(ThePlantProperties.maxFlowers, Mathf.Min(AllStemsFlattenedNoRoots.Count, PlantBudFlower.MAX_FLOWERS_PER_PLANT));
        ActiveFlowers = new List<PlantBudFlower>();
        for (int i = 0; i < numF; ++i) {
            //place them at the end of the stem
            PlantStemNode g = AllStemsFlattenedNoRoots[i].Nodes[AllStemsFlattenedNoRoots[i].Nodes.Count - 1];
            Vector3 pos = g.Position;
            pos.z = 0;
            ActiveFlowers.Add((PlantBudFlower)CreateDetail(ThePlantProperties.recyclingCentreFlowers, pos, g.Rotation, Random.Range(0.0f, 0.7f), 1, 0, 0));
            ActiveFlowers[i].FlowerIndex = i;
        }
    }

    private void AddLeaves() {
        //create leaves
        for (int j = 0; j < ThePlantProperties.leafiness; ++j) {
            // Leaves cycle through the non-root stems in sorted order, so with 3 stems leaf 3
            // lands on stem 0 again.
            int rLeafStem = j % AllStemsFlattenedNoRoots.Count;
            // The node is drawn from [count/3, count*2) and clamped to the last node, which biases
            // leaves toward the tip: with 6 nodes the draw is 2 to 11, and 7 of those 10 values
            // land on node 5.
            int rLeafNode = Mathf.Min(AllStemsFlattenedNoRoots[rLeafStem].Nodes.Count - 1, Random.Range(AllStemsFlattenedNoRoots[rLeafStem].Nodes.Count / 3, AllStemsFlattenedNoRoots[rLeafStem].Nodes.Count * 2));
            PlantStemNode g = AllStemsFlattenedNoRoots[rLeafStem].Nodes[rLeafNode];
            Vector3 pos = g.Position;
            pos.z = 0;
            CreateDetail(ThePlantProperties.recyclingCentreLeaves, pos, g.Rotation, Random.Range(0.0f, 0.7f), 1, 0, 0);
        }
    }

    /// <summary>
    /// Spawns a child bud from the named pool, parents it to this root, and sets order and depth
    /// before Init runs. Position and rotation are used first as the world spawn pose and then
    /// again as local values after parenting, so the final pose is the given values relative to the
    /// root. Logs and returns null when the pool yields nothing or the object has no PlantBudBase.
    /// </summary>
    public PlantBudBase CreateDetail(string rcName, Vector3 position, Quaternion rotation, float startLife, float endLife, int order, int depth) {
        RecycleableItem detailRec = RecyclingCentre.CreateNew(rcName, position, rotation, Random.Range(0, 20000));
        if (detailRec != null) {
            PlantBudBase detail = detailRec.GetComponent<PlantBudBase>();
            if (detail != null) {
                detail.Order = order;
                detail.NodeDepth = depth;
                detail.MyTransform.parent = MyTransform;
                detail.MyTransform.localPosition = position;
                detail.MyTransform.localRotation = rotation;
                detail.Init(ThePlantProperties, this, startLife, endLife);
                return detail;
            } else {
                Debug.LogError("Spawned a child of a plant bud, but the child is not itself a plant bud.");
            }
        } else {
            Debug.LogError("Failed to spawn from RC: " + rcName);
        }
        return null;
    }

    /// <summary>
    /// Empty here, so in a plain PlantRoot the animate methods change only the transform and
    /// internal values.
    /// </summary>
    public override void SetLifeInstant(float life) {
    }


    public override void OnShutDown() {
        base.OnShutDown();
        // Details go back to the recycling centre before the list is emptied, so the root keeps no
        // references to them.
        for (int a = 0; a < plantBudDetails.Count; ++a) {
            plantBudDetails[a].MyRecycleableItem.ShutDownRecycleable();
        }

        plantBudDetails.Clear();
        ActiveFlowers.Clear();
    }

    public override void EndLife() {
    }

    public void StartEat() {
        IsBeingEaten = true;
        EatScale = 1.0f;
        // The current pose becomes home. EatLocation is not set here, so the eat motion heads for
        // whatever the field already holds, while the target angle is 60 degrees past home.
        HomeLocation = MyTransform.position;

        HomeRotation = MyTransform.rotation.eulerAngles.z;
        EatRotation = HomeRotation + 60.0f;

    }

    public void StartDie() {
        IsDying = true;
        DieScale = 1.0f;
        HomeLocation = MyTransform.position;
        // The fall point is one unit against the root's local up axis, with a turn of 120 degrees.
        // The fall effect spawns there at once.
        EatLocation = HomeLocation + MyTransform.up * -1.0f;

        HomeRotation = MyTransform.rotation.eulerAngles.z;
        EatRotation = HomeRotation + 120.0f;

        RecyclingCentre.CreateNew(ThePlantProperties.OnFallEffect, EatLocation, MyTransform.rotation);
    }

    public virtual bool AnimateDying() {
        DieScale = Mathf.Max(DieScale - (Time.deltaTime * DieSpeed), 0.0f);
        // Scale holds at the full target until DieScale drops below 0.5, about 1.7 seconds in,
        // then shrinks linearly; for example, a DieScale of 0.25 gives half the target.
        currentPlantScaleAnimated = Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale * Mathf.Min(1.0f, (DieScale*2.0f)), ref currentPlantScaleSpeed, 0.1f);
        if (float.IsNaN(currentPlantScaleAnimated)) {
            Debug.LogWarning("NaN detected. Alert the guards!");
        }
        SetLifeInstant(currentPlantScaleAnimated);
        // Slerp runs from EatLocation at 0 to HomeLocation at 1, so as DieScale counts down the
        // root travels from home toward the fall point; SmoothStep eases the turn at both ends.
        MyTransform.position = Vector3.Slerp(EatLocation, HomeLocation, DieScale);
        MyTransform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(EatRotation, HomeRotation, Mathf.SmoothStep(0.0f, 1.0f, DieScale)));
        // Returns true whenever DieScale is 0, spawning the crash effect at the home pose on each
        // such call.
        if (DieScale == 0.0f) {
            RecyclingCentre.CreateNew(ThePlantProperties.OnCrashEffect, HomeLocation, Quaternion.Euler(0, 0, HomeRotation));
            return true;
        } else {
            return false;
        }
    }

    public virtual bool AnimateEating() {
        // EatScale counts down from 1 at 1.5 per second. The 0.1-second SmoothDamp lets the
        // visible scale trail the target slightly. The method returns true once EatScale hits 0.
        EatScale = Mathf.Max(EatScale - (Time.deltaTime * EatSpeed), 0.0f);
        currentPlantScaleAnimated = Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale * EatScale, ref currentPlantScaleSpeed, 0.1f);
        if (float.IsNaN(currentPlantScaleAnimated)) {
            Debug.LogWarning("NaN detected. Alert the guards!");
        }
        SetLifeInstant(currentPlantScaleAnimated);
        MyTransform.position = Vector3.Slerp(EatLocation,HomeLocation,EatScale);
        MyTransform.rotation = Quaternion.Euler(0,0,Mathf.LerpAngle(EatRotation,HomeRotation,Mathf.SmoothStep(0.0f,1.0f,EatScale)));
        return EatScale == 0.0f;
    }

    public virtual bool AnimateUpchuck() {
        // This is eating in reverse: EatScale climbs back to 1, carrying the root from EatLocation
        // back home and restoring its scale, and the method returns true at 1.
        EatScale = Mathf.Min(EatScale + (Time.deltaTime * PukeSpeed), 1.0f);
        currentPlantScaleAnimated = Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale * EatScale, ref currentPlantScaleSpeed, 0.1f);
        if (float.IsNaN(currentPlantScaleAnimated))
        {
            Debug.LogWarning("NaN detected. Alert the guards!");
        }
        SetLifeInstant(currentPlantScaleAnimated);
        MyTransform.position = Vector3.Slerp(EatLocation, HomeLocation, EatScale);
        MyTransform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(EatRotation, HomeRotation, Mathf.SmoothStep(0.0f, 1.0f, EatScale)));
        return EatScale == 1.0f;
    }

    public virtual void Animate() {
        if (IsBeingEaten || IsBeingUpchucked || IsDying) {
            return;
        }
        // Health and scale ease toward their targets with one second of smoothing; scale is then
        // clamped to 0..1, but health is not.
        CurrentPlantHealth = Mathf.SmoothDamp(CurrentPlantHealth, TargetPlantHealth, ref currentPlantHealthSpeed, 1.0f);
        currentPlantScaleAnimated = Mathf.Clamp01(Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale, ref currentPlantScaleSpeed, 1.0f));
        if (float.IsNaN(currentPlantScaleAnimated)) {
            Debug.LogWarning("NaN detected. Alert the guards!");
        }
        SetLifeInstant(currentPlantScaleAnimated);
    }

    public virtual void RefreshNonAnimated() {
        // Snaps straight to the targets with no easing, so the settled state shows at once.
        CurrentPlantHealth = TargetPlantHealth;
        currentPlantScaleAnimated = TargetPlantScale;
        SetLifeInstant(currentPlantScaleAnimated);
    }


}
