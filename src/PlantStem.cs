/*
 * Data model for a plant's stem tree. A PlantStem is an ordered list of PlantStemNode entries, and
 * each node carries its pose, thickness, order and depth and can own sub-stems, so stems and nodes
 * alternate down the tree. PlantStemCompareByOrder sorts stems by their first node's Order and
 * then Depth.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantStemNode {
    public PlantProperties MyPlantProperties { get; private set; }
    public PlantStem MyStem { get; private set; }

    public Vector3 Position { get; private set; }
    /// <summary>
    /// Rotation and Thickness are the only node values that can change after construction.
    /// </summary>
    public Quaternion Rotation { get; set; }
    public Quaternion RotationRate { get; private set; }
    public float Thickness { get; set; }
    public float Stride { get; private set; }
    public int Order { get; private set; }
    public int Depth { get; private set; }
    public float OffshootAccumulation { get; private set; }
    public List<PlantStem> SubStems { get; private set; }

    public PlantStemNode(PlantProperties myPlantProperties, PlantStem myStem, Vector3 pos, Quaternion rot, Quaternion rotRate, float thick, float strid, int ord, int dep, float offshootAccum) {
        MyPlantProperties = myPlantProperties;
        MyStem = myStem;
        Position = pos;
        Rotation = rot;
        RotationRate = rotRate;
        Thickness = thick;
        Stride = strid;
        Order = ord;
        Depth = dep;
        OffshootAccumulation = offshootAccum;
        SubStems = new List<PlantStem>();
    }

    public void AddSubStem(PlantStem stem) {
        SubStems.Add(stem);
    }

}

public class PlantStemCompareByOrder : IComparer<PlantStem> {
    public int Compare(PlantStem psn1, PlantStem psn2) {
        // A stem with no nodes compares equal to any other stem, so this comparer does not fix its
        // place after sorting.
        if (psn1.Nodes.Count < 1 || psn2.Nodes.Count < 1) {
            return 0;
        }
        if (psn1.Nodes[0].Order > psn2.Nodes[0].Order) {
            return 1;
        }
        if (psn1.Nodes[0].Order < psn2.Nodes[0].Order) {
            return -1;
        }

        //if same order, make sure less deep goes first
        if (psn1.Nodes[0].Depth > psn2.Nodes[0].Depth) {
            return 1;
        }
        if (psn1.Nodes[0].Depth < psn2.Nodes[0].Depth) {
            return -1;
        }
        return 0;
    }
}


public class PlantStem {
    /// <summary>
    /// Marks a root stem; PlantRoot's flattening can leave out such stems and everything beneath
    /// them.
    /// </summary>
    public bool IsRoot;

    public List<PlantStemNode> Nodes { get; private set; }

    public PlantStem() {
        Nodes = new List<PlantStemNode>();
    }

    public void AddNode(PlantStemNode node) {
        Nodes.Add(node);
    }
}
