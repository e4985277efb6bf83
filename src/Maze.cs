/*
 * Grid helpers. Cell holds one coordinate pair. CellMap is a width-by-height grid of bools with
 * bounds checks and neighbour tests, and each neighbour test can skip one given coordinate.
 * CellBlock is an inclusive rectangle built from two corners given in any order.
 */
using UnityEngine;
using System;

public class Cell {
	public int x = 0, y = 0;

	public Cell(int _x, int _y) {
		x = _x;
		y = _y;
	}
}

public class CellMap {
	private int _width, _height;
	private bool[,] cells;

	public CellMap(int width, int height)
	{
		this._width = width;
		this._height = height;
		// Indexed as [x, y] and all false at first; the Cell property hands out this same array,
		// so callers set cells through it.
		this.cells = new bool[width, height];
	}

	public int Width
	{
		get
		{
			return this._width;
		}
	}

	public int Height
	{
		get
		{
			return this._height;
		}
	}

	public bool[,] Cell
	{
		get
		{
			return this.cells;
		}
	}

	/// <summary>
	/// Checks all eight surrounding cells, diagonals included, and skips the centre, the ignored
	/// coordinate and any cell out of range; at (0,0) only (1,0), (0,1) and (1,1) are checked.
	/// </summary>
	public bool AnyAjacentCellsTrue(int x, int y, int ignoreX, int ignoreY)
	{
		for(int i = x - 1; i < x + 2; i++) {
			for(int j = y - 1; j < y + 2; j++) {
				if(i == x && j == y) {
					continue;
				}

				if(i == ignoreX && j == ignoreY) {
					continue;
				}

				if(!IsValidCell(i, j)) {
					continue;
				}

				if(this.cells[i,j]) {
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Checks only the four cells that share an edge, and leaves out the diagonals that
	/// AnyAjacentCellsTrue includes.
	/// </summary>
	public bool AnyTouchingCellsTrue(int x, int y, int ignoreX, int ignoreY)
	{
		if(IsValidCell(x - 1, y) && (x - 1 != ignoreX || y != ignoreY) && this.cells[x - 1, y]) { return true; }
		if(IsValidCell(x + 1, y) && (x + 1 != ignoreX || y != ignoreY) && this.cells[x + 1, y]) { return true; }
		if(IsValidCell(x, y - 1) && (x != ignoreX || y - 1 != ignoreY) && this.cells[x, y - 1]) { return true; }
		if(IsValidCell(x, y + 1) && (x != ignoreX || y + 1 != ignoreY) && this.cells[x, y + 1]) { return true; }
		
		return false;
	}

	public bool IsValidCell(int x, int y)
	{
		if(x < 0 || x >= this.Width) {
			return false;
		}
		
		if(y < 0 || y >= this.Height) {
			return false;
		}

		return true;
	}

	public bool IsValidCell(Cell cell)
	{
		return IsValidCell(cell.x, cell.y);
	}
}

public struct CellBlock {
	int minX, minY, maxX, maxY;

	public CellBlock(int cornerOneX, int cornerOneY, int cornerTwoX, int cornerTwoY)
	{
		// The corners may come in any order; (5,2) and (1,7) give x from 1 to 5 and y from 2 to 7.
		minX = Math.Min(cornerOneX, cornerTwoX);
		minY = Math.Min(cornerOneY, cornerTwoY);
		maxX = Math.Max(cornerOneX, cornerTwoX);
		maxY = Math.Max(cornerOneY, cornerTwoY);
	}

	public bool Contains(int x, int y)
	{
		// Both bounds are inclusive, so the edge cells count as inside.
		if(x < minX || x > maxX) {
			return false;
		}
		
		if(y < minY || y > maxY) {
			return false;
		}

		return true;
	}
}
