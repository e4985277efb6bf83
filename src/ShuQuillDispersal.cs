/*
 * Scatters copies of one quill mesh around a circle. Each quill gets an angle around z from a
 * semi-regular spread and a tilt about x drawn from a band. It is then rotated, given its outward
 * direction as its normal, scaled, coloured from a random choice, twist-encoded and pushed out
 * along that direction by radius. All the quill chains are merged, and the merged arrays become
 * this maker's own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShuQuillDispersal : MeshMaker {

    public Color[] colourChoices;
    public MeshMaker quillSource;

    public int numQuills = 30;
    public float twist = 60;
    public float bandPeak = -15;
    public float bandAngleStart;
    public float bandAngleEnd = 30;
    public float scaleMin = 0.6f;
    public float scaleMax = 1f;
    public float radius = 1.0f;
    

    public ShuQuillDispersal(int numQuills, float twist, Color[] colourChoices, MeshMaker quillSource, float bandPeak, float bandAngleStart, float bandAngleEnd, float scaleMin, float scaleMax, float radius)
    { 
        this.numQuills = numQuills;
        this.twist = twist;
        this.colourChoices = colourChoices;
        this.quillSource = quillSource;
        this.bandPeak = bandPeak;
        this.bandAngleStart = bandAngleStart;
        this.bandAngleEnd = bandAngleEnd;
        this.scaleMin = scaleMin;
        this.scaleMax = scaleMax;
        this.radius = radius;
    }

    protected override void PrepMeshDataInternal()
    {

        MeshMaker[] quills = new MeshMaker[numQuills];
        GameObject[] spheres = new GameObject[numQuills];

        Quaternion[] rotations = new Quaternion[numQuills];

        float[] circleDistributions = MathHelpers.SemiRegularDistribution(0, 360, numQuills, 0.4f);

        float[] bandDistributions = new float[numQuills];

        float bandAvg = 0;
        // This starts at bandPeak, so the first quill always draws from the whole band.
        float previousDirection = bandPeak;

        // The range for each tilt depends on how the mean of the tilts so far compares with
        // bandPeak.
        for (int i = 0; i < numQuills; i++)
        {
            if (previousDirection == bandPeak)
            {
                bandDistributions[i] = UnityEngine.Random.Range(bandAngleEnd, bandAngleStart);
            }else if (previousDirection < bandPeak)
            {
                bandDistributions[i] = UnityEngine.Random.Range(bandPeak, bandAngleStart);
            }
            else
            {
                bandDistributions[i] = UnityEngine.Random.Range(bandAngleEnd, bandPeak);
            }
            bandAvg += bandDistributions[i];
            // previousDirection holds the running mean: tilts of 10 and 20 give 15 after the
            // second quill.
            previousDirection = bandAvg / (i + 1);
        }

        for (int i = 0; i < numQuills; i++)
        {
            // The tilt about x is applied first and the spin about z second, so each quill leans
            // by its band angle and then sits at its circle angle.
            rotations[i] = Quaternion.Euler(0, 0, circleDistributions[i]) * Quaternion.Euler(bandDistributions[i], 0, 0);

            RotateMesh rm = new RotateMesh(rotations[i], quillSource);
            OverrideNormals overNorm = new OverrideNormals(rotations[i] * Vector3.up, rm);

            // Scale is 80% driven by tilt and 20% random. With scaleMin 0.6, scaleMax 1 and a tilt
            // at bandAngleStart, the tilt part gives 1, so the result lies between 0.92 and 1.
            ScaleMesh sm = new ScaleMesh(0.2f * UnityEngine.Random.Range(scaleMin, scaleMax) + 0.8f * Mathf.Lerp(scaleMin, scaleMax, Mathf.InverseLerp(bandAngleEnd, bandAngleStart, bandDistributions[i])), overNorm);
            
            ColourItSolid c =new ColourItSolid(sm, colourChoices[UnityEngine.Random.Range(0, colourChoices.Length)]);

            TwistEncoded te = new TwistEncoded(c, twist);
            // The translation comes after twist encoding, so the twist UVs are computed from the
            // quill's position before it is pushed out by radius.
            TranslateMesh tmesh = new TranslateMesh(rotations[i] * Vector3.up * radius, te);

            quills[i] = tmesh;

        }

        List<MeshMaker> included = new List<MeshMaker>();
        included.AddRange(quills);

        Merge merger = new Merge(included);

        merger.PrepMeshData();

        // The merged arrays are adopted directly, not copied.
        Vertices = merger.Vertices;
        Normals = merger.Normals;
        UVs1 = merger.UVs1;
        UVs2 = merger.UVs2;
        MyColours = merger.MyColours;
        Triangles = merger.Triangles;


    }

}
