/*
 * Builds a single-segment sky wedge for one world cell, made of twenty bands from radius 88 to 188
 * at the cell's start angle. The wedge is shifted 88 units against the cell's root direction and
 * 20 units forward, and each vertex's UV1 y is set to its fraction of the way from the inner
 * radius to the outer.
 */
using UnityEngine;

public class SkyWedgeMaker : MeshMaker
{
    WorldCell myWorldCell;
    Vector3 pos;

    public SkyWedgeMaker(WorldCell worldCell)
    {
        myWorldCell = worldCell;
        pos = worldCell.RootPosition;

    }

    protected override void PrepMeshDataInternal()
    {
        
        float ringStart = 88;
        float ringEnd = ringStart + 100;
        int rings = 20;
        // Each band is five units thick: (188 - 88) / 20.
        float ringThickness = (ringEnd - ringStart) / rings;

        Rings r = new Rings(myWorldCell.MyWorldInstance.NumCells, 
            1, 
            ringStart,
            ringThickness, 
            rings,
            myWorldCell.GetStartAngle());

        TranslateMesh t = new TranslateMesh(-pos.normalized * ringStart + Vector3.forward * 20, r);

        t.PrepMeshData();

        Vertices = t.Vertices;
        Normals = t.Normals;
        Triangles = t.Triangles;
        UVs1 = t.UVs1;
        UVs2 = t.UVs2;
        MyColours = t.MyColours;

        for (int i = 0; i < Vertices.Length; i++)
        {
           // This undoes the translation to recover each vertex's ring radius, so the inner edge
           // gets 0 and the outer edge gets 1.
           UVs1[i].y = Mathf.InverseLerp(ringStart, ringEnd, (Vertices[i] + pos.normalized * ringStart - Vector3.forward * 20).magnitude);
        }
    }
}
