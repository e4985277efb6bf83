/*
 * A debug component that InitStatusInfo adds to a cell when ShowCellDebug is on. It draws scene
 * gizmos for a planted cell: a sphere coloured by plant health above the cell, and lines to each
 * cell in the plant's nutrition range, coloured by that cell's moisture.
 */
using UnityEngine;

public class WorldCellDebugGUI : MonoBehaviour
{

    public int CellIndex { get; set; }
    public WorldInstance MyWorldInstance { get; set; }

    void OnGUI()
    {
        Vector3 loc = Camera.main.WorldToScreenPoint(transform.position);
        Rect rect = new Rect(loc.x - 70, Screen.height - loc.y + 70, 140, 140);
        if (MyWorldInstance != null)
        {
        }

    }

    void OnDrawGizmos()
    {

        bool containsLife = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantType != System.Guid.Empty;
        float health = MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantHealth;
        // Color.Lerp clamps its factor, so health 0 shows red, 1 shows green, and any value above
        // 1 also shows green.
        Color healthCol = Color.Lerp(Color.red, Color.green, health);
        

        if (containsLife == true)
        {
            PlantProperties pp = PlantDatabase.PropertiesByGuid[MyWorldInstance.MyWorldStatus.CellStatus[CellIndex].PlantType];
            Vector3 pos = MyWorldInstance.WorldCells[CellIndex].MyTransform.position + MyWorldInstance.WorldCells[CellIndex].WorldNormal * 2;

            // Covers offsets from 1-range to range-1; a range of 3 draws five lines, for offsets
            // -2 to 2.
            for (int i = 1 - pp.nutritionCellRange; i < pp.nutritionCellRange; i++)
            {
                int wrappedIndex = MyWorldInstance.MyWorldStatus.WrapCellIndex(CellIndex + i);
                Vector3 cell = MyWorldInstance.WorldCells[wrappedIndex].MyTransform.position;

                
                float moisture = MyWorldInstance.MyWorldStatus.CellStatus[wrappedIndex].Moisture;
                Color moiseCol = Color.Lerp(Color.red, Color.green, moisture);

                Gizmos.color = moiseCol;
                Gizmos.DrawLine(pos, cell);
            }


            Gizmos.color = healthCol;
            Gizmos.DrawSphere(pos, 0.5f);
        }
    }
}
