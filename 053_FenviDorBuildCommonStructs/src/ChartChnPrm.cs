/*
 * Writes a chart channel: three 32-bit values and the pen inline, then nine offset slots. Their
 * non-null targets are appended in slot order after the inline part.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 曲线通道参数
    /// </summary>
    [Serializable]
    public partial class ChartChnPrm : StructBase {

        public uint _flag;
        public uint _iChs;
        public uint _nodeColor;
        /// <summary>
        /// The constructor does not create the pen, so it must be set before Write; the inline
        /// write throws ArgumentNullException on null.
        /// </summary>
        public TPen _pen;
        public Var[] _lmts1;
        public Var[] _lmts2;
        public Var _penColor;
        public Var _min;
        public Var _max;
        public TStr _chnName;
        public TStr _unitName;

        /// <summary>
        /// Both limit arrays need exactly two entries because Write reads indexes 0 and 1. Shorter
        /// arrays make Write throw, and entries past index 1 are never written.
        /// </summary>
        public ChartChnPrm() {
            _lmts1 = new Var[2];
            _lmts2 = new Var[2];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_iChs);
            writer.Write(_nodeColor);
            writer.Write(_pen, context);
            refWriter.AddReference(_lmts1[0], context);
            refWriter.AddReference(_lmts1[1], context);
            refWriter.AddReference(_lmts2[0], context);
            refWriter.AddReference(_lmts2[1], context);
            refWriter.AddReference(_penColor, context);
            refWriter.AddReference(_min, context);
            refWriter.AddReference(_max, context);
            refWriter.AddReference(_chnName, context);
            refWriter.AddReference(_unitName, context);
            refWriter.WriteReferences();
        }
    }
}
