/*
 * Keeps a static registry of shrelics and records when a tail seed enters a shrelic's trigger,
 * until ResetCollisionFlag clears it. ShrelicAtmosphereExchangeService lets any position share
 * atmosphere with its two nearest shrelics. A positive contribution raises the nearest active one.
 * The result is the strongest atmosphere left after subtracting distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shrelic : MonoBehaviour
{
    /// <summary>
    /// Registry of every started shrelic, used for the nearest-shrelic lookups. Entries are removed
    /// when their shrelic is destroyed.
    /// </summary>
    public static List<Shrelic> AllShrelics = new List<Shrelic>();

    ShuTailSeed myTailSeed;

    public float MaxAtmosphere = 200;

    public bool GotTailCollision { get; private set; }
    public Transform MyTransform { get; private set; }
    public float Atmosphere { get; protected set; }
    public bool IsShrelicActive { get; set; }

    void Start()
    {
        this.MyTransform = this.transform;
        this.GotTailCollision = false;

        if (AllShrelics.Contains(this))
        {
            Debug.LogWarning("This shrelic was already added to the list and is attempting to add itself again.");
        }
        else
        {
            AllShrelics.Add(this);
        }
    }

    void OnDestroy()
    {
        AllShrelics.Remove(this);
    }

    void OnTriggerEnter(Collider c)
    {
        if (this.GotTailCollision)
        {
            return;
        }

        // A trigger from a non-seed logs an error and leaves the flag false.
        this.myTailSeed = c.gameObject.GetComponent<ShuTailSeed>();

        if (this.myTailSeed == null)
        {
            Debug.LogError("Shrelic triggered by non-seed. Check your physics layers.");
            return;
        }

        this.GotTailCollision = true;
    }

    public void ResetCollisionFlag()
    {
        this.GotTailCollision = false;
    }

    public static float ShrelicAtmosphereExchangeService(float myContribution, Vector3 myPosition)
    {
        // The search fills two slots, so with fewer than two shrelics there is nothing to
        // exchange.
        if (AllShrelics.Count < 2)
        {
            return 0;
        }

        Shrelic nearest, nextNearest;
        float nearestD, nextNearestD;

        FindTwoNearestShrelics(myPosition, out nearest, out nextNearest, out nearestD, out nextNearestD);

        // Only one shrelic receives: the nearest if it is active, else the next nearest if it is
        // active, else none. For example, Atmosphere 50 at distance 30 with contribution 40
        // becomes max(50, 70) = 70, capped at MaxAtmosphere.
        if (myContribution > 0)
        {
            if (nearest.IsShrelicActive)
            {
                nearest.Atmosphere = Mathf.Min(Mathf.Max(nearest.Atmosphere, nearestD + myContribution), nearest.MaxAtmosphere);
            }
            else if (nextNearest.IsShrelicActive)
            {
                nextNearest.Atmosphere = Mathf.Min(Mathf.Max(nextNearest.Atmosphere, nextNearestD + myContribution), nextNearest.MaxAtmosphere);
            }
        }

        // Example: 70 at distance 30 gives 40, and 100 at distance 80 gives 20, so 40 is returned;
        // a negative result returns 0.
        return Mathf.Max(0, Mathf.Max(nearest.Atmosphere-nearestD, nextNearest.Atmosphere-nextNearestD));
    }

    static void FindTwoNearestShrelics(Vector3 myPosition, out Shrelic nearest, out Shrelic nextNearest, out float nearestD, out float nextNearestD)
    {
        // -1 marks an unfilled slot; both slots start at element 0 and the loop replaces them.
        nearestD = -1;
        nextNearestD = -1;
        nearest = AllShrelics[0];
        nextNearest = AllShrelics[0];

        for (int i = 0; i < AllShrelics.Count; i++)
        {
            float myD = (AllShrelics[i].MyTransform.position - myPosition).magnitude;

            // A new nearest pushes the old one into second place: distances 5, 3, 4 end with
            // nearest 3 and next 4.
            if (nearestD == -1 || nearestD > myD)
            {
                nextNearest = nearest;
                nearest = AllShrelics[i];
                nextNearestD = nearestD;
                nearestD = myD;
            }
            else if (nextNearestD == -1 || nextNearestD > myD)
            {
                nextNearest = AllShrelics[i];
                nextNearestD = myD;
            }
        }
    }
}
