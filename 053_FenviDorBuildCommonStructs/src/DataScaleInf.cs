/*
 * Writes a flag, then slots for the scale and for the lower and upper limits, and appends each
 * present target after the inline part.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据刻度标尺
    /// </summary>
    [Serializable]
    public partial class DataScaleInf : StructBase {

        public uint _flag;
        public ScaleInf   _scl;
        public Var[] _lmts;

        public DataScaleInf() {
            // Write reads exactly indexes 0 and 1, so the array must keep at least two entries.
            _lmts = new Var[2];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_scl, context);
            refWriter.AddReference(_lmts[0], context);
            refWriter.AddReference(_lmts[1], context);
            refWriter.WriteReferences();
        }
    }
}
