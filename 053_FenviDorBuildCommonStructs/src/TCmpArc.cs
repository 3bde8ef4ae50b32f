/*
 * Serializes an arc shape: the base graph as a relative reference, then the Arc geometry inline.
 * The constructor creates _arc because it is always written inline.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpArc : StructBase
    {
        public TCmpGraph _graph;
        public Arc _arc;

        public TCmpArc()
        {
            this._arc = new Arc();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            relativeReferences.AddReference(this._graph, context);
            writer.Write(this._arc, context);

            relativeReferences.WriteReferences();
        }	
    }
}
