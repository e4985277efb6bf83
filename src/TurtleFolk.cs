using UnityEngine;

/// <summary>
/// Slow, heavy Folk that carries a relic. It has no behaviour of its own; KeepRelicUpright turns it
/// to its up vector.
/// </summary>
public class TurtleFolk : Folk
{
	public override void Init () { }
	public override void FolkUpdate () { }
	public override void FolkFixedUpdate () { }
	/// <summary>
	/// Used by the push-above methods as the clearance kept above the terrain.
	/// </summary>
	public override float GetNeededHeightFromTerrain () { return 1f; }
	public override void FolkRespondToCollision (Collision collision) { }
	public override void ChangeProperties (string newProperties) { }

	public override float Density { get { return 1f; } }
	public override float Radius { get { return 1f; } }
}
