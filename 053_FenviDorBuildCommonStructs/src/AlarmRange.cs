/*
 * Lays out an alarm range as a flag, two offset slots for the limits, both brushes inline and two
 * 32-bit flash values. The limit data is appended only after the whole inline block, including the
 * flash values.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 越限数据
    /// </summary>
    [Serializable]
    public partial class AlarmRange : StructBase {

        public uint _flag;
        public Var _lower;
        public Var _upper;
        public TBrush _lowBrh;
        public TBrush _upBrh;
        public uint _tmLowFlsh;
        public uint _tmUpFlsh;

        /// <summary>
        /// Both brushes are created here because the inline writes in Write throw on null.
        /// </summary>
        public AlarmRange() {
            _lowBrh = new TBrush();
            _upBrh = new TBrush();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_lower, context);
            refWriter.AddReference(_upper, context);
            writer.Write(_lowBrh, context);
            writer.Write(_upBrh, context);
            writer.Write(_tmLowFlsh);
            writer.Write(_tmUpFlsh);
            refWriter.WriteReferences();
        }
    }
}
