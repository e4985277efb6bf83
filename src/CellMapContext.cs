/*
 * Maps cell coordinates of one chamber's CellMap to world positions, using a per-cell size and the
 * world position of the chamber's corner; Level keeps one per chamber.
 */
using UnityEngine;

public class CellMapContext
{
    private float       cellSize;
    private Vector3     cornerOffset;
    CellMap             map;

    public CellMapContext (float cellSize, Vector3 cornerOffset, CellMap map)
    {
        this.cellSize = cellSize;
        this.cornerOffset = cornerOffset;
        this.map = map;
    }

    public Rect GetBounds()
    {
        Rect pos = new Rect(
            cornerOffset.x,
            cornerOffset.y,
            cellSize * map.Width,
            cellSize * map.Height);

        return pos;
    }

    /// <summary>
    /// Shrinks the bounds by one cell on every side: with cellSize 16, a 20-wide map and corner x
    /// 320 this gives x 336 and width 288.
    /// </summary>
    public Rect GetInnerBounds()
    {
        Rect pos = new Rect(
            cornerOffset.x + cellSize,
            cornerOffset.y + cellSize,
            cellSize * (map.Width - 2),
            cellSize * (map.Height - 2));

        return pos;
    }

    public Vector3 CornerOffset
    {
        get { return cornerOffset; }
    }

    public CellMap CellMap
    {
        get { return map; }
    }

    /// <summary>
    /// Returns the cell's corner, not its centre: cell (3,2) at size 16 with offset (320,0,0) gives
    /// (368,32,0).
    /// </summary>
    public Vector3 GetCellInContext(int x, int y)
    {
        Vector3 result = new Vector3(x, y, 0) * cellSize + cornerOffset;
        return result;
    }

}
