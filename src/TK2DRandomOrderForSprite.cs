/*
 * Gives the sprite one random sorting order at start, from int.MinValue up to int.MaxValue
 * exclusive.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class TK2DRandomOrderForSprite : MonoBehaviour
{
    void Start()
    {
        var sprite = GetComponent<tk2dSprite>();
        sprite.SortingOrder = Random.Range(int.MinValue, int.MaxValue);
    }
}
