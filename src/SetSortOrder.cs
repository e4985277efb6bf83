/*
 * At start, puts this renderer on sortLayerName with sortOrder, or logs a warning when the object
 * has no renderer.
 */
using UnityEngine;

public class SetSortOrder : MonoBehaviour 
{
    public int sortOrder;
    public string sortLayerName = "Haze";
	
	void Start () 
    {
        if (renderer != null)
        {
            renderer.sortingLayerName = sortLayerName;
            renderer.sortingOrder = sortOrder;
        }
        else
        {
            Debug.LogWarning("No renderer to set the sorting order for."); 
        }
	}
}
