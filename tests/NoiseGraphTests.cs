/*
 * Covers the noise-definition graph in the leaves namespace and the SerializeXML helper. Every
 * file goes into a temporary folder that Dispose deletes. The graph tests take a
 * PlanetDefinition's default blend and its inputs, save and reload them, and compare titles,
 * links, GUIDs and module output. The connection tests use the local SlotNode as a node that
 * accepts links. The XML tests round-trip a ShuProperties and check that failures return null or
 * log one error.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using leaves;
using UnityEngine;
using Utility.Xml;
using Xunit;

// The noise graph of leaves (nodes, connections, the graph file through SerialiseHelp) and the XML helper.
public class NoiseGraphTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes into a folder of its own.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose()
    {
        // The delete is recursive because the XML test creates nested subfolders.
        Directory.Delete(folder, true);
    }

    // A node of a kind the game does not hold: one in and one out slot that keep what they are given. The game's
    // own nodes refuse every Make*Connection call but the Voronoi's out one.
    [Serializable]
    class SlotNode : GraphNode
    {
        /// <summary>
        /// Each array has a single element, so slot 0 is the only one; any other index throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        GraphNode[] ins = new GraphNode[1], outs = new GraphNode[1];
        public GraphNode[] GetInConnections() { return ins; }
        public GraphNode[] GetOutConnections() { return outs; }
        public void MakeInConnection(int index, GraphNode connection) { ins[index] = connection; }
        public void MakeOutConnection(int index, GraphNode connection) { outs[index] = connection; }
        public bool IsValidInConnection(int index, GraphNode connection) { return index == 0; }
        public bool IsValidOutConnection(int index, GraphNode connection) { return index == 0; }
        public int InConnectionCount { get { return 1; } }
        public int OutConnectionCount { get { return 1; } }
        public string Title { get { return "slot"; } }
    }

    [Fact]
    public void DefaultDefinitionsNodesSurviveTheGraphFileStillJoined()
    {
        // The three inputs are added before the blend, so the saved order is the inputs first and
        // then the blend.
        BlendDefn blend = (BlendDefn)new PlanetDefinition().noiseModuleDef;
        Graph graph = new Graph();
        graph.Name = Path.Combine(folder, "planet.graph");
        foreach (GraphNode node in blend.GetInConnections()) graph.AddNode(node);
        graph.AddNode(blend);
        Assert.True(GraphHelper.GraphNodeConnectionsAreComplete(blend));

        graph.Save();
        Graph loaded = Graph.Load(graph.Name);

        // Titles come back in insertion order, which makes index 3 the blend.
        Assert.Equal(new[] { "perlin (gen)", "ridged multifractal (gen)", "voronoi (gen)", "blend (op)" }, loaded.MasterNodeList.Select(n => n.Title));
        BlendDefn loadedBlend = (BlendDefn)loaded.MasterNodeList[3];
        // The reloaded blend's inputs must be the reloaded node objects themselves, in the same
        // order, so the links survive the file.
        Assert.Equal(loaded.MasterNodeList.Take(3), loadedBlend.GetInConnections());
        Assert.Equal(blend.myGUID, loadedBlend.myGUID);
        Vector3 point = new Vector3(25f, 3f, -1f);
        // Both module trees are sampled at the same point, and equal values show the node settings
        // came back intact.
        Assert.Equal(blend.CreateModule().GetValue(point), loadedBlend.CreateModule().GetValue(point));
    }

    [Fact]
    public void GameNodesRefuseConnectionsAndJudgeSlotsByIndexAndType()
    {
        BlendDefn blend = (BlendDefn)new PlanetDefinition().noiseModuleDef;
        // Slot 2 does accept the controller, as the next check shows, yet the call still throws,
        // because the game's nodes refuse the call itself.
        Assert.Throws<InvalidConnectionIndexException>(() => GraphHelper.MakeConnection(blend.ControllerModule, 0, blend, 2));
        Assert.Throws<InvalidConnectionIndexException>(() => blend.LeftHandModule.MakeInConnection(0, blend));

        Assert.True(blend.IsValidInConnection(2, blend.ControllerModule));
        Assert.False(blend.IsValidInConnection(3, blend.ControllerModule));
        // The node's type counts as well as the index: a SlotNode is refused even at slot 0.
        Assert.False(blend.IsValidInConnection(0, new SlotNode()));
        Assert.True(blend.ControllerModule.IsValidOutConnection(0, blend));
        Assert.False(blend.LeftHandModule.IsValidOutConnection(0, blend));

        // An unset blend input makes the whole blend incomplete, and it builds no module.
        blend.RightHandModule = null;
        // Clearing one input is enough for IsComplete, the helper and CreateModule to all report
        // an incomplete blend.
        Assert.False(blend.IsComplete);
        Assert.False(GraphHelper.GraphNodeConnectionsAreComplete(blend));
        Assert.Null(blend.CreateModule());
    }

    [Fact]
    public void VoronoiKeepsTheNodeItsOutputGoesTo()
    {
        VoronoiDefn voronoi = new VoronoiDefn();
        SlotNode slot = new SlotNode();
        Assert.False(GraphHelper.GraphNodeConnectionsAreComplete(voronoi));
        // MakeConnection fills both ends, the Voronoi's out slot and the slot node's in slot.
        GraphHelper.MakeConnection(voronoi, 0, slot, 0);
        Assert.Same(slot, voronoi.GetOutConnections()[0]);
        Assert.Same(voronoi, slot.GetInConnections()[0]);
        Assert.True(GraphHelper.GraphNodeConnectionsAreComplete(voronoi));
        // Index 1 lies past the Voronoi's single out slot.
        Assert.Throws<InvalidConnectionIndexException>(() => voronoi.MakeOutConnection(1, slot));
    }

    [Fact]
    public void GraphRulesAndTheBinderRefusingOutsideTypes()
    {
        Graph graph = new Graph();
        PerlinDefn perlin = new PerlinDefn();
        graph.AddNode(perlin);
        // These three cases throw exactly Exception: adding a node twice, removing one never
        // added, and saving with an empty Name.
        Assert.Throws<Exception>(() => graph.AddNode(perlin));
        Assert.Throws<Exception>(() => graph.RemoveNode(new PerlinDefn()));
        graph.Name = "";
        Assert.Throws<Exception>(() => graph.Save());

        // The test's own node is written, but reading the file back refuses its type.
        graph.AddNode(new SlotNode());
        graph.Name = Path.Combine(folder, "outside.graph");
        graph.Save();
        // Save wrote the foreign type; only Load refuses it, and the message names the type.
        SerializationException refused = Assert.Throws<SerializationException>(() => Graph.Load(graph.Name));
        Assert.Contains("SlotNode", refused.Message);
    }

    [Fact]
    public void ObjectGoesThroughXmlAndBack()
    {
        Host.Reset();
        ShuProperties properties = new ShuProperties();
        properties.MaxJumpVelocity = 30f;
        properties.MainBodyColour = new Color(0.1f, 0.2f, 0.3f, 0.4f);
        properties.BlinkAnimationName = "Wink";
        // None of these folders exist yet, and SerializeObject is expected to create them.
        string file = folder + "/made/on/the/way/shu.xml";

        SerializeXML.SerializeObject(properties, file);
        ShuProperties loaded = SerializeXML.DeSerializeObject<ShuProperties>(file);

        Assert.Equal(30f, loaded.MaxJumpVelocity);
        Assert.Equal(properties.MainBodyColour, loaded.MainBodyColour);
        Assert.Equal("Wink", loaded.BlinkAnimationName);
        Assert.Equal(properties.SmallSize, loaded.SmallSize);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void XmlFailuresAreLoggedOrGiveDefaultNeverThrown()
    {
        Host.Reset();
        // A missing file and an empty path both give null, and nothing at all is logged.
        Assert.Null(SerializeXML.DeSerializeObject<ShuProperties>(folder + "/missing.xml"));
        Assert.Null(SerializeXML.DeSerializeObject<ShuProperties>(""));
        Assert.Empty(Host.Log);

        // The definition's abstract noise node is not one XmlSerializer knows how to write.
        SerializeXML.SerializeObject(new PlanetDefinition(), folder + "/planet.xml");
        // No exception escapes; exactly one error is logged, and it names the BlendDefn that
        // XmlSerializer cannot write.
        Assert.Contains("leaves.BlendDefn", Assert.Single(Host.Errors));
    }
}
