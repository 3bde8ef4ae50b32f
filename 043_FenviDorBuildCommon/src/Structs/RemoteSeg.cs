/*
 * Reads the remote-connection segment, which holds a single relative reference, _rmts, to a
 * RemotePrmLibFrm library of connection records.
 */
using System;
using FenviDor.Build.Common.Structs;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
    public partial class RemoteSeg : StructBase
    {


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
            {
               base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
               // Captured on nested parses so that the _rmts offset is resolved from the start of
               // this segment.
               this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new RemotePrmLibFrm();
                },
                "_rmts", "_rmts", "->RemotePrmLibFrm", "_rmts", null, parentId, 0);
        }
    }
}
