/*
 * Generates flat concentric bands in the XY plane, split into angular segments. The bands can
 * cover the whole circle or only an arc that begins at a start angle. Each segment edge carries an
 * inner and an outer vertex per ring, and each segment of each ring is a quad made of two
 * triangles. RingsMB exposes the same settings as public fields and passes them to the
 * six-argument constructor.
 */
using UnityEngine;

    public class Rings : MeshMaker

    {
    
        float startAngle = 0;

        int totalSegments = 20;

        /// <summary>
        /// When this equals totalSegments the full circle is built; a smaller value gives an arc.
        /// </summary>
        int includedSegments = 20;
        float radius = 1;
        float ringRadius = 1;
        int rings = 3;

        /// <summary>
        /// This constructor builds the full circle, with every segment included and the start angle
        /// left at zero.
        /// </summary>
        public Rings(
            int totalSegments,
            float radius,
            float ringRadius,
            int rings)
        {
            this.totalSegments = totalSegments;
            this.includedSegments = totalSegments;
            this.radius = radius;
            this.ringRadius = ringRadius;
            this.rings = rings;
    }

        public Rings(
        int totalSegments,
        int includedSegments,
        float radius,
        float ringRadius,
        int rings,
        float startAngle
        )
        {
            this.totalSegments = totalSegments;
            this.includedSegments = includedSegments;
            this.radius = radius;
            this.ringRadius = ringRadius;
            this.rings = rings;

            this.startAngle = startAngle;
        }

        public int RingCount { get { return rings; } }

        protected override void PrepMeshDataInternal()
        {
            // A full circle closes its loop by reusing the first edge, so it needs one edge per
            // segment. An arc needs one extra edge to close its last segment: 20 of 20 gives 20
            // edges, while 5 of 20 gives 6.
            int segmentShared = includedSegments + (includedSegments == totalSegments ? 0 : 1);

            int totalRingVerts = segmentShared * 2 * rings;

            int facetCount = includedSegments * 2 * rings;

            Vertices = new Vector3[totalRingVerts];
            Normals = new Vector3[totalRingVerts];
            MyColours = new Color[totalRingVerts];
            UVs1 = new Vector2[totalRingVerts]; 
            UVs2 = new Vector2[totalRingVerts];
            Triangles = new int[facetCount * 3];

            for (int i = 0; i < segmentShared; i++)
            {
                for (int j = 0; j < rings; j++)
                {
                    // Vertices are laid out edge by edge: index i*rings*2 + j*2 is ring j's inner
                    // point on edge i, and +1 is its outer point. The angle step is always
                    // 360/totalSegments, so includedSegments sets the arc length. Ring j spans
                    // radius + ringRadius*j to radius + ringRadius*(j+1); for example, radius 1
                    // and ringRadius 1 make ring 2 span 3 to 4.
                    Vertices[i * rings * 2 + j * 2] = Quaternion.Euler(0, 0, startAngle + ((float)i / (totalSegments)) * 360) * Vector3.up * (radius + ringRadius * j);
                    Vertices[i * rings * 2 + j * 2 + 1] = Quaternion.Euler(0, 0, startAngle + ((float)i / (totalSegments)) * 360) * Vector3.up * (radius + ringRadius * (j + 1));

                    // UV1 x alternates between 0 and 1 from edge to edge, and UV1 y is 0 on the
                    // inner edge and 1 on the outer.
                    UVs1[i * rings * 2 + j * 2] = new Vector2(i % 2 == 0 ? 0 : 1, 0);
                    UVs1[i * rings * 2 + j * 2 + 1] = new Vector2(i % 2 == 0 ? 0 : 1, 1);
                    UVs2[i * rings * 2 + j * 2] = new Vector2();
                    UVs2[i * rings * 2 + j * 2 + 1] = new Vector2();
                }
            }

            for (int i = 0; i < totalRingVerts; i++)
            {
                Normals[i] = Vector3.back;
            }

            for 
                (int i = 0; i < totalRingVerts; i++)
            {
                MyColours[i] = new Color(1f, 1f, 1f, 1f);
            }

            for (int i = 0; i < includedSegments; i++)
            {
                for (int j = 0; j < rings; j++)
                {
                    int ti = 6 * (i * rings + j);

                    // The two triangles are (inner i, inner next, outer next) and (inner i, outer
                    // next, outer i).
                    Triangles[ti] = i * rings * 2 + j * 2;
                    // The last segment of a full circle wraps to edge 0. For example, with 20
                    // segments and 3 rings, i=19 and j=1 give index 2 rather than 122, which would
                    // lie past the 120 vertices.
                    Triangles[ti + 1] = i == totalSegments - 1 ? j * 2 : Triangles[ti] + 2 * rings;
                    Triangles[ti + 2] = Triangles[ti + 1] + 1;
                    Triangles[ti + 3] = Triangles[ti];
                    Triangles[ti + 4] = Triangles[ti + 2];
                    Triangles[ti + 5] = Triangles[ti] + 1;
                }
            }

            }
        }

    public class RingsMB : MeshProducer
    {
        public float startAngle = 0;
        
        public int segments = 20;
        public int includedSegments = 20;
        public float radius = 1;
        public float ringRadius = 1;
        public int rings = 3;
        public RingsMB()
        {            
        }

        public override MeshMaker CreateMeshMaker()
        {
            return new Rings(segments, includedSegments, radius, ringRadius, rings, startAngle);
        }
    }
