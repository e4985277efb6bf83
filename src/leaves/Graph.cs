/*
 * A named, serializable graph holding a master list of nodes. AddNode refuses duplicates,
 * RemoveNode refuses absent nodes, and both throw on misuse. Save writes the graph as a binary
 * file whose path is Name, and Load reads it back through SerialiseHelp. Two exception types for
 * connection errors are also declared here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Utility;  // stuff for serialising objects

namespace leaves {
	// a graph data structure that responds to reading and execution of commands
	[Serializable]
	public class Graph {
		/// <summary>
		/// Contains relies on GraphNode equality. The MasterNodeList setter can swap in any list
		/// without the duplicate check.
		/// </summary>
		private List<GraphNode> masterNodeList = new List<GraphNode>();	// this represents all nodes present in this graph
		private string name = "graph name";
		public Graph() {}
		public List<GraphNode> MasterNodeList {
			get { return masterNodeList; }
			set { masterNodeList = value; }
		}
		public string Name {
			get { return name; }
			set { name = value; }
		}
		public void AddNode(GraphNode newNode) {
			if (!masterNodeList.Contains(newNode)) {
				masterNodeList.Add(newNode);
			}
			else {
				throw new Exception("Node already in list.");
			}
		}
		public void RemoveNode(GraphNode badNode) {
			if (masterNodeList.Contains(badNode)) {
				masterNodeList.Remove(badNode);
			}
			else {
				throw new Exception("Node not in list.");
			}
		}

		public void Save() {
			// Name is also the file path, so an empty name throws here.
			if (name.Length!=0) {
				SerialiseHelp.SerialiseObject<Graph>(this, name);
			}
			else {
				throw new Exception("Cannot save a graph with no name.");
			}
		}
		public static Graph Load(string fileName) {
			Graph resultGraph = 
				SerialiseHelp.DeserialiseObject<Graph>(fileName); 
			return resultGraph;
		}
	}
	
	[System.Serializable]
	public class InvalidConnectionIndexException : System.Exception
	{
		public InvalidConnectionIndexException() { }
	}

	[System.Serializable]
	public class InvalidConnectionTypeException : System.Exception
	{
		public InvalidConnectionTypeException() { }
	}

}
