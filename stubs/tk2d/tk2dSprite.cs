// Stand-in for 2D Toolkit's tk2dSprite: a sprite's tint, scale, sort order, mirroring and the sprite it shows,
// drawn by its object's MeshRenderer.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string spriteName;
    [SerializeField] int sortingOrder;
    [SerializeField] bool flipX;

    public int SortingOrder
    {
        get { return sortingOrder; }
        set { sortingOrder = value; }
    }

    public bool FlipX
    {
        get { return flipX; }
        set { flipX = value; }
    }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}
