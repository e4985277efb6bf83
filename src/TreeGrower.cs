using System.Collections;
using UnityEngine;

/// <summary>
/// Can be attached alongside a TreeRoot to make it grow at a steady rate until it reaches full life.
/// </summary>
public class TreeGrower : MonoBehaviour {
    public TreeRoot myRoot;
    public float growthRate = 0.05f;

    private void Start() {
    }



    private IEnumerator DoGrowth() {
        while (myRoot.life < 1.0f) {
            yield return null;
            yield return StartCoroutine(myRoot.SetLifeCoroutine(myRoot.life));
        }
    }

    /// <summary>
    /// Life rises by growthRate per second. Example: 0.05 takes 20 s from 0 to full. Nothing
    /// happens without a root.
    /// </summary>
    void Update() {
        if (myRoot != null) {
            myRoot.life += Time.deltaTime * growthRate;
            if (myRoot.life >= 1.0f) {
                myRoot.life = 1.0f;
                // Once clamped at 1, the component disables itself so Update stops; it must be
                // re-enabled to grow again.
                this.enabled = false;
            }
            myRoot.SetLifeInstant(myRoot.life);
        }
    }
}
