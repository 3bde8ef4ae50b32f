/*
 * An immutable result for a graph name conflict. It holds the chosen handling and an optional new
 * name, which the one-argument constructor leaves null.
 */
namespace FenviDor.HMI
{
    public class GraphConflictResult
    {
        public GraphConflictResult(GraphConflictHandleType type) : this(type, null)
        {
        }

        public GraphConflictResult(GraphConflictHandleType type, string newName)
        {
            NewName = newName;
            Type = type;
        }

        public GraphConflictHandleType Type { get; private set; }

        public string NewName { get; private set; }
    }
}
