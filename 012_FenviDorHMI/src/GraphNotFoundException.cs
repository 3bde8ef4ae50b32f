/*
 * The exception for a graph Guid that cannot be found; its message contains the Guid. The
 * serialization constructor and GetObjectData read and write GraphId under the same "GraphId" key,
 * which is how the value survives serialization. Changing one key without the other breaks that
 * round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    [Serializable]
    public sealed class GraphNotFoundException : Exception
    {
        public Guid GraphId { get; private set; }

        public GraphNotFoundException(Guid graphId)
            : base("Graph " + graphId + " not found.")
        {
            GraphId = graphId;
        }

        private GraphNotFoundException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            GraphId = (Guid) info.GetValue("GraphId", typeof (Guid));
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("GraphId", GraphId);
        }
    }
}
