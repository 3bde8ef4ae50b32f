/*
 * Serializes a popup window: the flag and rectangle go inline after the base data. Six member
 * objects follow as registered references: window id, control bar, trigger, display control,
 * position and size. The closing WriteReferences call completes them.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpPopWin : StructBase
    {
        public uint _flag;
        public Rect _rt;

        public Var _winId;
        public WinCtrBar _ctrBar;
        public CondTrig _trig;
        public CondCtrl _dspCtrl;
        public Var _pos;
        public Var _sz;

        public TCmpPopWin()
        {
            // Only the rectangle, which Write emits inline, is created here; the six referenced
            // members start as null.
            _rt = new Rect();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);

            referenceWriter.AddReference(_winId, context);
            referenceWriter.AddReference(_ctrBar, context);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_dspCtrl, context);
            referenceWriter.AddReference(_pos, context);
            referenceWriter.AddReference(_sz, context);

            referenceWriter.WriteReferences();
        }
    }
}
