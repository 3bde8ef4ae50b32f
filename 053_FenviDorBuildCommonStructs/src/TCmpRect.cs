/*
 * Serializes a rectangle as a reference to its closed outline graph followed by the rectangle flag
 * inline, with the reference completed by the final WriteReferences call.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpRect : StructBase
    {
        public TCloseGraph _graph;
        public uint _rtFlg;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            referenceWriter.AddReference(_graph, context);
            writer.Write(_rtFlg);

            referenceWriter.WriteReferences();
        }
    }
}
