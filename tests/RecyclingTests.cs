/*
 * TestScene.Centre registers a branch prefab under a key, and RecyclingCentre.CreateNew hands out
 * instances by that key. The first test shows that items come back started and are reused after
 * shutdown. The second shows that a TreeRoot placed in the scene grows nested TreeParts through
 * the same key.
 */
using UnityEngine;
using Xunit;

public class RecyclingTests
{
    /// <summary>
    /// The Tip child, one unit up, is where children attach, and the Leaves child is the part's
    /// representation. branchRC is the key its own children are created from. The tree test passes
    /// the prefab's own key so that branches nest.
    /// </summary>
    static GameObject BranchPrefab(string branchRC)
    {
        GameObject prefab = Host.NewPrefab("Branch");
        GameObject tip = new GameObject("Tip");
        tip.transform.parent = prefab.transform;
        tip.transform.localPosition = new Vector3(0f, 1f, 0f);
        GameObject leaves = new GameObject("Leaves");
        leaves.transform.parent = prefab.transform;
        TreePart part = prefab.AddComponent<TreePart>();
        part.representation = leaves;
        part.branchRC = branchRC;
        part.branchPoint = tip.transform;
        part.scaleRoot = prefab.transform;
        return prefab;
    }

    [Fact]
    public void CentreHandsOutStartedItemsAndTakesThemBack()
    {
        Host.Reset();
        TestScene.Centre("RC_Branch", BranchPrefab(""));

        RecycleableItem item = RecyclingCentre.CreateNew("RC_Branch", new Vector3(1f, 2f, 0f), Quaternion.identity, 42);
        TreePart part = item.GetComponent<TreePart>();

        Assert.Same(item, part.MyRecycleableItem);
        Assert.Equal(42, part.MySeed);
        Assert.Equal(new Vector3(1f, 2f, 0f), part.MyTransform.position);

        item.ShutDownRecycleable();
        Assert.False(item.gameObject.activeSelf);
        // The shut-down item is reused: the next request for its key returns that same instance,
        // active again.
        Assert.Same(item, RecyclingCentre.CreateNew("RC_Branch", Vector3.zero));
        Assert.True(item.gameObject.activeSelf);
        Assert.Null(RecyclingCentre.CreateNew("RC_Nothing"));
    }

    [Fact]
    public void TreePlacedInTheSceneStartsItselfAndGrowsItsPartsWithLife()
    {
        Host.Reset();
        TestScene.Centre("RC_Branch", BranchPrefab("RC_Branch"));
        GameObject tree = new GameObject("Tree");
        GameObject top = new GameObject("Top");
        top.transform.parent = tree.transform;
        TreeRoot root = tree.AddComponent<TreeRoot>();
        root.branchRC = "RC_Branch";
        root.branchPoint = top.transform;
        root.childrenDepth = 2;
        root.adjustLifeInInspector = true;

        Host.Frame();
        TreePart[] parts = tree.GetComponentsInChildren<TreePart>();
        // This is the root part plus two children per part over childrenDepth 2 levels: 1 + 2 + 4.
        Assert.Equal(1 + 2 + 4, parts.Length);
        Assert.False(parts[1].representation.activeSelf);

        // Raising life to 1 and running a frame must show the leaves and scale the branch to
        // between 0.3 and 0.9.
        root.life = 1f;
        Host.Frame();
        Assert.True(parts[1].representation.activeSelf);
        Assert.InRange(parts[1].transform.localScale.y, 0.3f, 0.9f);

        root.OnShutDown();
        Assert.Single(tree.GetComponentsInChildren<TreePart>());
    }
}
