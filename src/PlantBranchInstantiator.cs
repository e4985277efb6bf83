/*
 * Builds and shows one mesh for all stems of a plant root. Init starts a coroutine that traces
 * every flattened stem into a ribbon, merges the ribbons, recolours and twist-encodes the result,
 * and assigns it to a MeshFilter that uses a per-plant copy of the material. IsPreparing,
 * IsPrepped and IsInstantiated track progress. SetLife and Animate do nothing until the build
 * finishes. OnShutDown either frees the mesh or defers that until a running build completes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlantBranchInstantiator : StartUpShutDownBehaviour
{
    public Material[] materials;

    public bool IsPreparing { get; private set; }

    public bool IsPrepped { get; private set; }

    public bool IsInstantiated { get; private set; }

    public PlantRootMeshed MyRoot { get; private set; }

    public void Init(PlantRootMeshed myRoot)
    {
        // The transform is cached here because the coroutine and SetLife scale it.
        myTransform = transform;
        MyRoot = myRoot;
        myTransform.localScale = Vector3.one;

        StartCoroutine(InstatiateMeshes());
    }

    int branchCount;
    BranchTracing[] branchTracings;
    bool buildingBitsInited = false;
    bool doEarlyCleanUp = false;

    Merge mergedMeshProducer;
    ColourItSolid solidColourItter;
    TwistEncoded meshTwister;

    private IEnumerator InstatiateMeshes()
    {
        while (IsPreparing) yield return null;
        IsPreparing = true;

        branchCount = MyRoot.AllStemsFlattened.Count;

        branchTracings = new BranchTracing[branchCount];
        // The mesh components are added only on the first build; later builds reuse them.
        if (!buildingBitsInited)
        {
            buildingBitsInited = true;

            meshFilter = gameObject.AddComponent<MeshFilter>();
            branchRenderer = gameObject.AddComponent<MeshRenderer>();
            branchRenderer.receiveShadows = false;
            branchRenderer.castShadows = false;
        }

        // TrunkMaterial is clamped to the last entry, so an index beyond the array picks the final
        // material.
        materialInstance = new Material(materials[Mathf.Min(MyRoot.ThePlantProperties.TrunkMaterial, materials.Length - 1)]);
        renderer.material = materialInstance;
        materialInstance.SetColor("_DetailColour", MyRoot.ThePlantProperties.colourStemThin);

        materialInstance.SetFloat("_TwistBase", MyRoot.CurrentTwist);

        List<MeshMaker> meshMsToMerge = new List<MeshMaker>();
        for (int i = 0; i < branchCount; i++)
        {
            branchTracings[i] = new BranchTracing(MyRoot.AllStemsFlattened[i]);
            meshMsToMerge.Add(branchTracings[i]);
        }

        // The chain runs from the merged ribbons to a solid stem colour to twist encoding.
        // TwistEncoded prepares its own source before reading from it.
        mergedMeshProducer = new Merge(meshMsToMerge);
        solidColourItter = new ColourItSolid(mergedMeshProducer, MyRoot.ThePlantProperties.colourStemThick);
        meshTwister = new TwistEncoded(solidColourItter, MyRoot.ThePlantProperties.twistAmount);
        meshTwister.PrepMeshData();


        IsPrepped = true;
        // Scale is zeroed as the mesh appears, so the plant stays invisible until SetLife gives it
        // a size.
        myTransform.localScale = Vector3.zero;
        meshFilter.mesh = meshTwister.CreateMesh();


        yield return null;


        IsInstantiated = true;

        IsPreparing = false;

        // A shutdown that arrived mid-build is carried out here, after the mesh has been assigned.
        if (doEarlyCleanUp)
        {
            CleanUp();
        }
    }

    public override void OnShutDown()
    {
        base.OnShutDown();


        // Before the build finishes, only a flag is set. Clearing the mesh now would be undone
        // when the coroutine assigns it. With no build running and none built, there is nothing
        // to clear.
        if (IsPreparing)
        {
            doEarlyCleanUp = true;
        }
        else if (IsInstantiated)
        {
            CleanUp();
        }
    }

    private void CleanUp()
    {
        // The mesh asset itself is destroyed, not just the filter's reference. The flags are then
        // reset so a later Init can rebuild.
        Destroy(meshFilter.sharedMesh);
        meshFilter.mesh = null;

        IsPrepped = false;
        IsInstantiated = false;
        doEarlyCleanUp = false;
    }

    public void SetLife(float life) 
    {
        if (IsInstantiated)
        {
            // Life scales the plant uniformly: 0.5 gives half size.
            myTransform.localScale = life * Vector3.one;
        }
    }

    MeshFilter meshFilter;
    Renderer branchRenderer;

    Material materialInstance;

    Transform myTransform;

    public void Animate (float twistVal, float health)
    {
        // Material parameters are written only once the build has created the material copy and
        // the mesh.
        if (!IsInstantiated) return;

        materialInstance.SetFloat("_TwistBase", twistVal);
        materialInstance.SetFloat("_Health", health);
        materialInstance.SetColor("_TODColour", TimeOfDayColouriser.TimeTint);
    }

}
