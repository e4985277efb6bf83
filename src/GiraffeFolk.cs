/*
 * Minimal Folk with no per-frame or collision behaviour. It keeps 1 unit above terrain when pushed
 * and has density 0.15 and radius 1.
 */
using UnityEngine;

public class GiraffeFolk : Folk
{
	public override void Init () { }
    public override void FolkUpdate() { }
    public override void FolkFixedUpdate() { }
	public override float GetNeededHeightFromTerrain () { return 1f; }
	public override void FolkRespondToCollision (Collision collision) { }
	public override void ChangeProperties (string newProperties) { }
	
	public override float Density { get { return 0.15f; } }
	public override float Radius { get { return 1f; } }
}
