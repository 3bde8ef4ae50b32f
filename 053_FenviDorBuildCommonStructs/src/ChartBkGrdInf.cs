/*
 * Writes the flag followed by the background and scale brushes inline, with no offsets. The
 * constructor creates both brushes because inline writes throw on null.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 曲线背景参数
    /// </summary>
    [Serializable]
    public partial class ChartBkGrdInf : StructBase {

        public uint _flag;
        public TBrush _bkgrdBrh;
        public TBrush _scaleBrh;

        public ChartBkGrdInf() {
            _bkgrdBrh = new TBrush();
            _scaleBrh = new TBrush();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_bkgrdBrh, context);
            writer.Write(_scaleBrh, context);
        }
    }
}
