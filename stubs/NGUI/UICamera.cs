// Stand-in for NGUI's UICamera (3.0-era API): the camera whose touches reach the UI. The touches themselves come from
// the host (NGUIHost), which delivers them only to objects in a layer that an enabled UICamera listens to.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The layers whose objects receive touch events (a bit a layer; all by default).
    public int eventReceiverMask = -1;

    // Taps the host gave (NGUIHost.Tap), delivered when a UICamera next updates, as NGUI turns touches into messages.
    internal static readonly List<GameObject> taps = new List<GameObject>();

    void Update()
    {
        foreach (GameObject go in taps.ToArray())
        {
            taps.Remove(go);
            NGUIHost.Click(go);
        }
    }
}
