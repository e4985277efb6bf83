/*
 * Mesh-backed root that sends the root's scale to a branch instantiator and to its child details,
 * and adds a sway value. A twist phase ping-pongs between 0 and 1 at a rate set by Universe.Rhythm
 * and the plant's rhythmMultiplier, and is eased into a range whose upper limit shrinks with
 * health. Animate and RefreshNonAnimated both pass the resulting twist and health to the
 * instantiator and to every detail.
 */
using UnityEngine;

public class PlantRootMeshed : PlantRoot {
    public PlantBranchInstantiator plantBranchInstantiator;
    public float CurrentTwist { get; private set; }
    private bool twistUp = false;
    private float twistT = 0.0f;
    private float twistLimOne = -1.0f;
    private float twistLimTwo = +1.0f;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
        if (myRoot == null) {
            Debug.LogError("Mesh Root: bad root.");
        }
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);
        plantBranchInstantiator.Init(this);
        // A random start phase keeps separate plants out of step; CurrentTwist holds this raw
        // phase until the first Animate.
        twistT = Random.Range(0.0f, 1.0f);
        CurrentTwist = twistT;
    }

    public override void SetLifeInstant(float life) {
        life = Mathf.Clamp01(life);
        plantBranchInstantiator.SetLife(life);
        for (int a = 0; a < plantBudDetails.Count; ++a)
        {
            // When the owning cell reports the plant dead, leaves are forced to life 0, while
            // other details still follow the root's life.
            if (OwningCell != null && OwningCell.MyCellStatus != null && OwningCell.MyCellStatus.PlantDead) {
                if (plantBudDetails[a] is PlantBudLeaf) {
                    plantBudDetails[a].SetLifeMineInstant(0.0f);
                }
                else {
                    plantBudDetails[a].SetLifeMineInstant(life);
                }                
            }
            else {
                plantBudDetails[a].SetLifeMineInstant(life);
            }
        }
    }

    public override void Animate() {
        base.Animate();

        //do twist 
        if (Universe.Rhythm > 0.0f && MyRoot.ThePlantProperties.rhythmMultiplier > 0) {
            if (twistUp) {
                twistT += (Time.deltaTime / Universe.Rhythm / MyRoot.ThePlantProperties.rhythmMultiplier);
                if (twistT >= 1.0f) {
                    twistT = 1.0f;
                    twistUp = false;
                }
            } else {
                twistT -= (Time.deltaTime / Universe.Rhythm / MyRoot.ThePlantProperties.rhythmMultiplier);
                if (twistT <= 0.0f) {
                    twistT = 0.0f;
                    twistUp = true;
                }
            }
        }

        //lerp between the two lims
        if (MyRoot.OwningCell != null) {
            // Health sets the upper limit: health 1 keeps the range -1..1, health 0.5 gives -1..0,
            // and health 0 pins twist at -1. Without an owning cell the limit keeps its last
            // value, which is +1 at first.
            twistLimTwo = Mathf.Lerp(twistLimOne, 1.0f, CurrentPlantHealth);
        }

        //just pass it along
        CurrentTwist = Mathf.SmoothStep(twistLimOne, twistLimTwo, twistT);
        plantBranchInstantiator.Animate(CurrentTwist, CurrentPlantHealth);

        for (int a = 0; a < plantBudDetails.Count; ++a)
        {
            plantBudDetails[a].Animate(CurrentTwist, CurrentPlantHealth);
        }

    }

    /// <summary>
    /// Same twist pass as Animate but without advancing twistT, so the sway freezes at its current
    /// phase.
    /// </summary>
    public override void RefreshNonAnimated() {
        base.RefreshNonAnimated();
        //lerp between the two lims
        if (MyRoot.OwningCell != null) {
            twistLimTwo = Mathf.Lerp(twistLimOne, 1.0f, CurrentPlantHealth);
        }

        //just pass it along
        CurrentTwist = Mathf.SmoothStep(twistLimOne, twistLimTwo, twistT);
        plantBranchInstantiator.Animate(CurrentTwist, CurrentPlantHealth);

        for (int a = 0; a < plantBudDetails.Count; ++a) {
            plantBudDetails[a].Animate(CurrentTwist, CurrentPlantHealth);
        }
    }
}
