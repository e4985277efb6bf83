/*
 * When a Player-tagged collider enters this trigger while no power is held, it broadcasts
 * ShuGrantPower to the PlayMaker state machines.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MeteoriteGrantPowers : MonoBehaviour
{
    public MeteoriteGrantPowers ()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && GameState.shuCurrentPower == GameState.ShuCurrentPower.None)
        {
            PlayMakerFSM.BroadcastEvent("ShuGrantPower");
        }
    }	

}
