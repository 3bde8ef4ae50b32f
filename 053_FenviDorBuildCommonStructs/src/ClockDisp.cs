/*
 * Writes a flag, an offset slot for _time, then the font and text parameters inline. The time
 * format is appended after both of them.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时钟显示
    /// </summary>
    [Serializable]
    public partial class ClockDisp : StructBase {

        public uint _flag;
        public TimeFmt _time;
        /// <summary>
        /// _ft and _prm must both be non-null before Write, because the inline writes throw on
        /// null.
        /// </summary>
        public TFont _ft;
        public TxtPrm _prm;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_time, context);
            writer.Write(_ft, context);
            writer.Write(_prm, context);
            refWriter.WriteReferences();
        }
    }
}
