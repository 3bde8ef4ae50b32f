/*
 * Serializes a TCmpMPlayer record. The flag, rectangle and background brush go inline, then the
 * file name, control and status variables and the display condition are registered, with
 * WriteReferences last. The constructor creates the inline objects and the file-name and control
 * variables; _status and _dspCtrl start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpMPlayer : StructBase
    {
        public TCmpMPlayer()
        {
            _rt = new Rect();
            _bkGrd = new TBrush();
            _fileName = new Var();
            _control = new Var();
        }

        public uint _flag;
        public Rect _rt;
        public TBrush _bkGrd;
        public Var _fileName;
        public Var _control;
        public Var _status;
        public CondCtrl _dspCtrl;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_bkGrd, context);
            refWriter.AddReference(_fileName, context);
            refWriter.AddReference(_control, context);
            refWriter.AddReference(_status, context);
            refWriter.AddReference(_dspCtrl, context);

            refWriter.WriteReferences();
        }
    }
}
