/*
 * Represents one angular slice of a world whose cells together span a full 360 degrees, and the
 * objects shown on it. QuickGenerateStuff1 caches the transform, links the neighbouring cells and
 * derives position, normals, orientation, steepness, height and wateriness from the world's
 * surface sampling. QuickGenerateStuff2 then builds the render and collision child objects under
 * that cached transform. InitStatusInfo copies the derived values into this index's shared
 * WorldCellStatus entry and keeps a reference to it. The refresh methods later read that entry to
 * spawn, update or recycle the plant, grass and stasis seed, and to push nutrition values into the
 * cell's own material copy.
 */
using UnityEngine;

public class WorldCell : MonoBehaviour
{
    /// <summary>
    /// Neighbours at CellIndex+1 and CellIndex-1, looked up through WorldInstance.WrapCellIndex in
    /// QuickGenerateStuff1; RefreshSoilMaterial reads both, so they must be set before any material
    /// refresh.
    /// </summary>
    public WorldCell NextCell;
    public WorldCell PrevCell;

    public int CellIndex;

    public WorldInstance MyWorldInstance;

    public Transform MyTransform;

    public Vector3 RootPosition;
    public Vector3 SurfaceNormal;
    public Vector3 WorldNormal;
    /// <summary>
    /// SurfaceOrientation is a z rotation that tilts local up onto SurfaceNormal, while
    /// CellToWorldRotation turns the slice reference vector to this cell's centre angle.
    /// </summary>
    public Quaternion SurfaceOrientation;
    public Quaternion CellToWorldRotation;
    /// <summary>
    /// One minus the dot product of the radial and surface normals: 0 on ground that is flat
    /// relative to the centre, and 1 where the surface is perpendicular to the radial direction.
    /// </summary>
    public float CellSteepness;
    public float CellHeight;
    public bool IsWatery;

    public GameObject rendererObj;
    public GameObject collisionObj;

    /// <summary>
    /// A per-cell copy made in ApplyRenderGeometryMesh, so values set on it affect only this slice.
    /// </summary>
    public Material renderMaterial;

    private const string GRASS_ROOTS_RC = "RC_GrassRoots";
    public GrassRoots grassRoot ;

    public WorldCellStatus MyCellStatus { get; private set; }

    public PlantRoot MyPlant { get; private set; }

    private RecycleableItem myStasisSeed;

    /// <summary>
    /// The displayed moisture, which eases toward the status Moisture; neighbouring cells read it
    /// to blend their edges.
    /// </summary>
    public float AnimatedNutrition { get; private set; }

    WorldCellLoadingTicket myLoadingTicket;

    WorldWedgeSoilNoTopMeshMaker rendMeshMaker;
    public WorldWedgeSoilNoTopFillBitMeshMaker fillRendMeshMaker;
    MeshMaker colMeshMaker;

    public void DestroyGrassNow()
    {
        if(grassRoot != null)
        {
            Object.DestroyImmediate(grassRoot.gameObject);
        }
    }

    public void MakeGrassNow()
    {
        // Grass appears only above water on cells no steeper than 0.9; a cell with steepness 0.95
        // gets none.
        if (CellSteepness <= WorldCellStatus.STEEPNESS_MAX_FOR_GRASS && !IsWatery)
        {
            grassRoot = Instantiate(MyWorldInstance.grassRootsPrefab) as GrassRoots;
            grassRoot.Init(this);
        }
    }

    private void RefreshSoilMaterial()
    {
        if (renderMaterial != null)
        {
            // Each edge uses the midpoint with the adjacent cell, and that cell computes the same
            // midpoint for its own side, so the shared edges match: values 0.2 and 0.6 both give
            // 0.4 at the seam.
            renderMaterial.SetFloat("_NutritionLeft", Mathf.Lerp(NextCell.AnimatedNutrition, AnimatedNutrition, 0.5f));
            renderMaterial.SetFloat("_NutritionRight", Mathf.Lerp(PrevCell.AnimatedNutrition, AnimatedNutrition, 0.5f));
            renderMaterial.SetColor("_TODColour", TimeOfDayColouriser.TimeTint);
        }
    }

    public void RefreshCellInstance_Animate()
    {
        // Moves at most 0.8 per second, so going from 0 to 1 takes 1.25 seconds of frames.
        AnimatedNutrition = Mathf.MoveTowards(AnimatedNutrition, MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].Moisture, Time.deltaTime * 0.8f);
        RefreshSoilMaterial();

        if (MyPlant != null)
        {
            MyPlant.Animate();
        }
        
        if (grassRoot != null)
        {
            grassRoot.Animate(AnimatedNutrition);
        }
        
    }

    /// <summary>
    /// Snaps the plant, the grass and the nutrition to their current values instead of easing them;
    /// the manager uses this for cells outside the animated radius.
    /// </summary>
    public void RefreshCellInstance_Occasional_Unanimated()
    {
        if (MyPlant != null)
        {
            MyPlant.RefreshNonAnimated();
        }
        if (grassRoot != null)
        {
            grassRoot.InstantUpdate();
        }

        AnimatedNutrition = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].Moisture;
        RefreshSoilMaterial();
    }

    public void RefreshCellInstance_Occasional_All()
    {
        
        // Spawning runs before the mismatch check below, so when the plant type changes the old
        // plant is recycled now and the new one appears on a later call.
        if (MyCellStatus.PlantType != System.Guid.Empty && MyPlant == null)
        {
            //setup plant
            PlantProperties pp = PlantDatabase.PropertiesByGuid[this.MyCellStatus.PlantType];
            // Shifts the plant by up to half a unit either way along the surface tangent.
            Vector3 posOffset = SurfaceOrientation * new Vector3(Random.Range(-0.5f,0.5f), 0f, 0f);
            // A null result leaves MyPlant null, so the next occasional refresh tries again.
            RecycleableItem newPlantRI = RecyclingCentre.CreateNew(pp.recyclingCentreRoots, MyTransform.position + posOffset, CellToWorldRotation, CellIndex);
            if(newPlantRI != null)
            {
                newPlantRI.MyTransform.localRotation = CellToWorldRotation;
                MyPlant = newPlantRI.GetComponent<PlantRoot>();
                if (MyPlant == null)
                {
                    Debug.LogError("Spawned plant but not a plant!");
                }
                else
                {
                    MyPlant.SetOwningCell(this);
                    // Signed shortest difference in degrees between the slice's z angle and the
                    // surface tilt.
                    MyPlant.SurfaceAngle = Mathf.DeltaAngle(CellToWorldRotation.eulerAngles.z, SurfaceOrientation.eulerAngles.z);
                    MyPlant.Init(pp, MyPlant, 0, 1);
                    MyPlant.SetLifeInstant(0);
                }
            }
            
        }

        // This also covers a status cleared to Guid.Empty, which recycles the plant object.
        if (MyPlant != null && MyPlant.ThePlantProperties.guid != MyCellStatus.PlantType)
        {
            MyPlant.MyRecycleableItem.ShutDownRecycleable();
            MyPlant = null;
        }
        
        if (MyPlant != null)
        {
            // Only the targets are copied from the status here; the plant object itself handles
            // how it moves toward them.
            MyPlant.TargetPlantScale = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantScale;
            MyPlant.TargetPlantHealth = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantHealth;

            if (MyPlant.ActiveFlowers != null)
            {
                for (int i = 0; i < MyPlant.ActiveFlowers.Count; i++)
                {
                    if (i >= MyPlant.ActiveFlowers.Count)
                    {
                        Debug.LogError("Darn: " + i + ", " + MyPlant.ActiveFlowers.Count);
                    }

                    if (i >= MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantFlowerMaturity.Length)
                    {
                        Debug.LogError("Darnit: " + i + ", " + MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantFlowerMaturity.Length);
                    }
                    // Copies maturity flower by flower, so the status array, sized
                    // MAX_FLOWERS_PER_PLANT, must be at least as long as ActiveFlowers.
                    MyPlant.ActiveFlowers[i].Maturity = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantFlowerMaturity[i];
                }
            }

        }

        // The stasis marker is created while the status holds a seed in stasis, and removed only
        // once SeedType is cleared, for example when the seed sprouts.
        if (myStasisSeed == null && MyCellStatus.SeedType != System.Guid.Empty && MyCellStatus.SeedIsInStasis)
        {
            myStasisSeed = RecyclingCentre.CreateNew("RC_StasisSeeds");
            if (myStasisSeed != null)
            {
                myStasisSeed.MyTransform.parent = this.MyTransform;
                myStasisSeed.MyTransform.localRotation = CellToWorldRotation;
                // Parented to the cell and placed 2 units down and 5 back in the cell's rotated
                // frame.
                myStasisSeed.MyTransform.localPosition = CellToWorldRotation * new Vector3(0, -2, -5);
            }
        }
        else if (myStasisSeed != null && MyCellStatus.SeedType == System.Guid.Empty)
        {
            myStasisSeed.ShutDownRecycleable();
            myStasisSeed = null;
        }
    }

    public void InitStatusInfo(int cellIndex, WorldInstance worldInstance)
    {

        // The status entry is kept by reference, so the refresh methods see later simulation
        // changes to it.
        MyCellStatus = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex];
        MyCellStatus.CellSteepness = this.CellSteepness;
        MyCellStatus.CellHeight = this.CellHeight;
        MyCellStatus.CellPosition = MyTransform.localPosition;
        // Height above the world's water level, for example 72 - 70 = 2; a negative value means
        // the cell lies below water.
        MyCellStatus.FromWaterLevel = CellHeight - MyWorldInstance.terrainDescription.waterLevel;
        MyCellStatus.IsWet = false;
        MyCellStatus.IsUnderWater = IsWatery;

        if (MyWorldInstance.terrainMaterialsAreGlobal)
            Universe.TerrainMaterials.Add(renderMaterial);

        if (ApplicationOptions.ShowCellDebug)
        {
            WorldCellDebugGUI debugGUI = gameObject.AddComponent<WorldCellDebugGUI>();
            debugGUI.CellIndex = cellIndex;
            debugGUI.MyWorldInstance = worldInstance;
        }
    }

    public float GetStartAngle()
    {
        // InverseLerp clamps to 0..1, so with 100 cells index 25 starts at 90 degrees and ends at
        // 93.6 degrees.
        return 360f * Mathf.InverseLerp(0, MyWorldInstance.NumCells, CellIndex);
    }

    public float GetEndAngle()
    {
        return 360f * Mathf.InverseLerp(0, MyWorldInstance.NumCells, CellIndex + 1);
    }

    public void QuickGenerateStuff1()
    {
        this.MyTransform = this.transform;

        PrevCell = MyWorldInstance.WorldCells[MyWorldInstance.WrapCellIndex(CellIndex - 1)];
        NextCell = MyWorldInstance.WorldCells[MyWorldInstance.WrapCellIndex(CellIndex + 1)];
        if (PrevCell == null || NextCell == null)
        {
            Debug.LogError("Failed to find next or previous cell what ya'll thinkin'.");
        }

        // For index 25 of 100 this gives 91.8 degrees, the centre of the slice.
        float ang = Mathf.LerpAngle(GetStartAngle(), GetEndAngle(), 0.5f); // Interesting. Mathf.LerpAngle seems to take shortcuts around the sloppy math of trying to get 360 seams and whatnot. Handy.
        CellToWorldRotation = Quaternion.AngleAxis(ang, WorldCellGeom.SLICE_AXIS);

        WorldNormal = CellToWorldRotation * WorldCellGeom.SLICE_REF_VECTOR;
        RootPosition = MyWorldInstance.SampleSurfacePointLocal(WorldNormal); // NOTE: now using local version -- which returns vector relative to the terrain (in its local space)
        MyTransform.localPosition = RootPosition;

        Vector3 norm = MyWorldInstance.SampleNormalForLocalPoint(RootPosition, 0.01f);
        // Zeroing z keeps the normal in the plane the slices turn in, so a single z rotation can
        // describe it.
        norm.z = 0f;
        SurfaceNormal = norm.normalized;

        // Negated when the normal leans toward +x: a normal of (0.5, 0.866) makes a 30 degree
        // angle, which gives ori = -30.
        float ori = Vector3.Angle(Vector3.up, this.SurfaceNormal) * -Mathf.Sign(SurfaceNormal.x);
        SurfaceOrientation = Quaternion.Euler(0, 0, ori);

        CellSteepness = 1.0f - Vector3.Dot(WorldNormal, SurfaceNormal);
        // The distance from the terrain origin; a cell counts as watery at or below waterLevel,
        // which defaults to 70.
        CellHeight = this.transform.localPosition.magnitude;

        IsWatery = CellHeight <= MyWorldInstance.terrainDescription.waterLevel;
    }

    public void QuickGenerateStuff2()
    {
        // Both child objects must exist before the meshes are applied to them below.
        MakeRenderGeometryObject();
        MakeCollisionGeometryObject();

        rendMeshMaker = new WorldWedgeSoilNoTopMeshMaker(this.MyWorldInstance, this);
        rendMeshMaker.TopsoilDepth = MyWorldInstance.terrainDescription.topsoilDepth;
        rendMeshMaker.PrepMeshData();

        fillRendMeshMaker = new WorldWedgeSoilNoTopFillBitMeshMaker(this.MyWorldInstance, this);
        fillRendMeshMaker.TopsoilDepth = MyWorldInstance.terrainDescription.topsoilDepth;

        colMeshMaker = new WorldWedgeTopCollisionMeshMaker(this.MyWorldInstance, this);
        colMeshMaker.PrepMeshData();

        this.ApplyRenderGeometryMesh(rendMeshMaker);
        this.ApplyCollisionGeometryMesh(colMeshMaker);

        // Both objects are marked static once their meshes are in place.
        collisionObj.isStatic = true;
        rendererObj.isStatic = true;
        
    }

    private void MakeRenderGeometryObject()
    {
        // An existing render object is reused, while the collision object is always destroyed and
        // rebuilt.
        if (rendererObj == null)
        {
            rendererObj = new GameObject("Slice Renderer");
            rendererObj.transform.parent = MyTransform;
            rendererObj.transform.localPosition = Vector3.zero;
        }
    }

    private void ApplyRenderGeometryMesh(MeshMaker meshMaker)
    {
        MeshFilter fil = rendererObj.GetComponent<MeshFilter>();
        if (fil == null)
            fil = rendererObj.AddComponent<MeshFilter>();
        fil.sharedMesh = meshMaker.CreateMesh();
        fil.sharedMesh.RecalculateBounds();

        MeshRenderer ren = rendererObj.GetComponent<MeshRenderer>();
        if (ren == null)
            ren = rendererObj.AddComponent<MeshRenderer>();
        // A fresh Material copy is assigned to the renderer and also stored in renderMaterial,
        // which RefreshSoilMaterial then fills using the neighbours' values.
        ren.renderer.material = this.renderMaterial = new Material(MyWorldInstance.terrainDescription.terrainMaterial);
        ren.renderer.receiveShadows = false;
        ren.renderer.castShadows = false;

        RefreshSoilMaterial();

    }

    private void MakeCollisionGeometryObject()
    {
        if (collisionObj != null)
            Object.Destroy(collisionObj);

        collisionObj = new GameObject("Slice Collision");
        collisionObj.transform.parent = MyTransform;
        collisionObj.transform.localPosition = Vector3.zero;
        // Uses the collision layer named by the world's layerName.
        collisionObj.layer = LayerMask.NameToLayer(this.MyWorldInstance.layerName);
 
    }


    private void ApplyCollisionGeometryMesh(MeshMaker meshMaker)
    {
        MeshFilter fil = collisionObj.GetComponent<MeshFilter>();
        if (fil == null)
            fil = collisionObj.AddComponent<MeshFilter>();
        fil.sharedMesh = meshMaker.CreateMesh();
        fil.sharedMesh.RecalculateBounds();

        MeshCollider col = collisionObj.GetComponent<MeshCollider>();
        if (col == null)
            col = collisionObj.AddComponent<MeshCollider>();

    }

}
