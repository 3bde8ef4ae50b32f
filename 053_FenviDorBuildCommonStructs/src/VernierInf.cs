/*
 * Writes the flag, the two Var references, the pen inline and a reference to the window, in that
 * order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 游标
    /// </summary>
    [Serializable]
    public partial class VernierInf : StructBase
    {
        public uint _flag;
        public Var _dspCtrl;
        public Var _output;
        public TPen _pen;
        public VernierWindow _wnd;

        public VernierInf()
        {
            // Write uses _pen inline, so the constructor gives it a default instance.
            _pen = new TPen();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            referenceWriter.AddReference(_dspCtrl, context);
            referenceWriter.AddReference(_output, context);
            // This call sits between the references, so moving it shifts the layout.
            writer.Write(_pen, context);
            referenceWriter.AddReference(_wnd, context);

            referenceWriter.WriteReferences();
        }
    }
}
