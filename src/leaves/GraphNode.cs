namespace leaves
{
    /// <summary>
    /// A node of a Graph: numbered in and out connection slots to other nodes, and a title.
    /// </summary>
    public interface GraphNode
    {
        GraphNode[] GetInConnections();

        GraphNode[] GetOutConnections();

        void MakeInConnection(int index, GraphNode connection);

        void MakeOutConnection(int index, GraphNode connection);

        bool IsValidInConnection(int index, GraphNode connection);

        bool IsValidOutConnection(int index, GraphNode connection);

        int InConnectionCount
        {
            get;
        }

        int OutConnectionCount
        {
            get;
        }

        string Title
        {
            get;
        }
    }
}
