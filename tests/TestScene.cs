using UnityEngine;

// Builds the pieces a scene file would hold, for the tests.
public static class TestScene
{
    // A recycling centre named rcName whose prefab is the given asset (made with Host.NewPrefab); the prefab gets
    // its RecycleableItem if it has none.
    public static RecyclingCentre Centre(string rcName, GameObject prefab)
    {
        RecyclingCentre centre = new GameObject(rcName).AddComponent<RecyclingCentre>();
        centre.prefab = prefab.GetComponent<RecycleableItem>() ?? prefab.AddComponent<RecycleableItem>();
        return centre;
    }
}
