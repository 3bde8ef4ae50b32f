/*
 * Serializes a scale: a reference to its graph, the scale flag inline, references to the min and
 * max value variables, the arc inline, then a reference to the scale info.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpScale : StructBase
    {
        public TCmpGraph _graph;
        public uint _sclFlg;
        public Var _minVal;
        public Var _maxVal;
        public Arc _arc;
        public ScaleInf _scl;

        public TCmpScale()
        {
            _arc = new Arc();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            referenceWriter.AddReference(_graph, context);
            writer.Write(_sclFlg);

            referenceWriter.AddReference(_minVal, context);
            referenceWriter.AddReference(_maxVal, context);

            // The arc is written inline between the value references and the scale info, and it is
            // the only object member the constructor creates.
            writer.Write(_arc, context);

            referenceWriter.AddReference(_scl, context);

            referenceWriter.WriteReferences();
        }
    }
}
