/*
 * Helpers for wiring GraphNodes together and checking that wiring.
 */
namespace leaves {
	public static class GraphHelper {	// helps the node managing graph in whatever way
		public static void MakeConnection(GraphNode outConnection, int outIndex, 
				GraphNode inConnection, int inIndex) {
			// Sets both ends of the link in order. If the in-side call throws, the out-side link
			// already made stays in place.
			outConnection.MakeOutConnection(outIndex, inConnection);
			inConnection.MakeInConnection(inIndex, outConnection);
		}
		public static bool GraphNodeConnectionsAreComplete(GraphNode node) {
			GraphNode[] inConnections = node.GetInConnections();
			GraphNode[] outConnections = node.GetOutConnections();
			// A node is complete only when no in or out slot is null, so a node with no slots
			// counts as complete.
			bool result = true;
			foreach (GraphNode gn in inConnections)
			{
				if (gn == null) {
					result = false;
				}
			}
			foreach (GraphNode gn in outConnections)
			{
				if (gn == null) {
					result = false;
				}
			}
			return result;
		}	
	}
}
