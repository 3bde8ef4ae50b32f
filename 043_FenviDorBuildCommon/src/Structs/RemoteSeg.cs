using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common.Project;
using FenviDor.Build.Common.Resources;
using FenviDor.Build.Common.Forms;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Remote segment: a single relative reference to the remote connection library.
    /// </summary>
    [Serializable]
    public class RemoteSeg : StructBase
    {

        public RemotePrmLibFrm _rmts;

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
            {
               base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
               this.StartReadPosition = reader.BaseStream.Position;
            }

            // This is the only reference, so its result index is fixed at 0.
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new RemotePrmLibFrm();
                },
                "_rmts", "_rmts", "->RemotePrmLibFrm", "_rmts", null, parentId, 0);
        }
    }
}
