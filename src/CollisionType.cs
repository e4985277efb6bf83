/// <summary>
/// Six collision kinds: None, Unknown, other folk, terrain, soft body, water.
/// </summary>
public enum CollisionType
{
    None,
    Unknown,
    WithOtherFolk,
    Terrain,
    SoftBody,
    Water
}
