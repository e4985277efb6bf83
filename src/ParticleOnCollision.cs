/*
 * On each collision start, moves a particle system to the first contact point plus a world-space
 * offset, aims its forward axis along the contact normal and plays it.
 */
using UnityEngine;

public class ParticleOnCollision : MonoBehaviour {
 
    public ParticleSystem theParticleSystem;
    public Vector3 positionOffsetFromCollision = new Vector3(0, 0, -3);
    private Transform particleTransform;
 
    // Use this for initialization
    void Start () 
    {
        particleTransform = theParticleSystem.transform;
    }
     
    void OnCollisionEnter(Collision theCollision)
    {
        particleTransform.position = theCollision.contacts[0].point + positionOffsetFromCollision;
        particleTransform.rotation = Quaternion.FromToRotation(Vector3.forward, theCollision.contacts[0].normal);
        theParticleSystem.Play();

    }
}
