/*
 * Producer that builds the quill mesh maker from its source producer and passes it, along with its
 * public band, scale, twist, colour and radius settings, into a new quill dispersal.
 */
using UnityEngine;

public class ShuQuillDispersalMB : MeshProducer
{
    public Color[] colourChoices;    
    public MeshProducer quillSource;

      public int numQuills = 30;
      public float twist = 60;
      public float bandPeak = -15;
      public float bandAngleStart;
      public float bandAngleEnd = 30;
      public float scaleMin = 0.6f;
      public float scaleMax = 1f;
      public float radius = 1.0f;
      

    public override MeshMaker CreateMeshMaker()
    {
        MeshMaker q = quillSource.CreateMeshMaker();
        return new ShuQuillDispersal(numQuills, twist, colourChoices, q, bandPeak, bandAngleStart, bandAngleEnd, scaleMin, scaleMax, radius);

        
    }
}
