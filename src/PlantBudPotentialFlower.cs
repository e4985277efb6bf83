/*
 * Bud slot that turns into a real flower on demand. Activate spawns a flower from the plant's
 * recycling-centre pool at this bud's position, parents it here, copies Order and NodeDepth, and
 * initialises it with the same properties, root and life window. The flower is kept so that
 * EndLife, SetLifeMineInstant and OnShutDown forward to it, and until Activate succeeds the first
 * two of these do nothing.
 */
using UnityEngine;

public class PlantBudPotentialFlower : PlantBudBase {
    private PlantBudFlower activeFlower;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);
        if (MyRoot == null) {
            Debug.LogError("Darn.");
        }
        // Cleared on every Init so a reused bud never forwards to a flower from its previous use.
        activeFlower = null;
    }

    public PlantBudFlower Activate() {
        RecycleableItem newPlantRec = RecyclingCentre.CreateNew(ThePlantProperties.ResolveTypeToRCName(PlantBudType.Flower), MyTransform.position, MyTransform.rotation, Random.Range(0, 20000));
        if (newPlantRec != null) {
            newPlantRec.MyTransform.parent = MyTransform;
            // Local rotation is reset after parenting so the flower lines up with the bud; its
            // position already matches the bud from the spawn call.
            newPlantRec.MyTransform.localRotation = Quaternion.identity;
            activeFlower = newPlantRec.GetComponent<PlantBudFlower>();
            if (activeFlower != null) {
                activeFlower.Order = Order;
                activeFlower.NodeDepth = NodeDepth;
                activeFlower.name = "Flower";
                activeFlower.Init(ThePlantProperties, MyRoot, LifeStart, LifeEnd);
                return activeFlower;
            } else {
                Debug.LogError("Potential flower tried to make an actual flower but it wasn't one.");
            }
        } else {
            Debug.LogWarning("Could not spawn new flower.");
        }

        return null;
    }

    public override void EndLife() {
        if (activeFlower != null) {
            activeFlower.EndLife();
        }
    }

    public override void SetLifeMineInstant(float life) {
        if (activeFlower != null)
            activeFlower.SetLifeMineInstant(life);
    }

    public override void OnShutDown() {
        base.OnShutDown();
        if (activeFlower != null) {
            // The spawned flower goes back to the recycling centre together with this bud.
            activeFlower.MyRecycleableItem.ShutDownRecycleable(); 
        }
    }
}
