/*
 * Describes a name clash between a source graph and a destination graph. It is passed to the
 * conflict and rename dialogs, which write Solution and NewName back for the caller.
 */
using FenviDor.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class GraphConflictParameter
    {
        public GraphConflictSolution Solution { get; set; }
        public GraphInfo SourceGraph { get; set; }
        public GraphInfo DestGraph { get; set; }
        public bool ToCurrentProject { get; set; }
        public string NewName { get; set; }

        public string SourceName
        {
            get;
            private set;
        }

        public GraphConflictParameter(GraphInfo sourceGraph, GraphInfo destGraph, string sourceGraphName = null)
        {
            SourceGraph = sourceGraph;
            DestGraph = destGraph;
            // May be null. GraphRenameViewModel then uses SourceGraph.Name instead.
            SourceName = sourceGraphName;
        }
    }
}
