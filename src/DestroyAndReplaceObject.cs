using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Destroy Object")]
public class DestroyAndReplaceObject : Performance {
    public GameObject ObjectToDestroy;
    public GameObject ReplacementPrefab; // The replacement object is optional. If this is not set then it won't be created.

    public override float LumpUpdate(float timePassed)
    {
        if(ObjectToDestroy != null) {
            // The replacement takes the position and rotation of the object being destroyed.
            if(ReplacementPrefab != null) {
                Instantiate(ReplacementPrefab, ObjectToDestroy.transform.position, ObjectToDestroy.transform.rotation);
            }

            // A null ObjectToDestroy does nothing, and the performance still completes.
            Destroy(ObjectToDestroy);
        }

        return timePassed;
    }
}
