/*
 * Serializes a VNC viewer: the flag and rectangle inline, then references to the _ip, _port,
 * _pswd, _ctrl and _status variables and the display control, completed by the closing
 * WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpVncViewer : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public Var _ip;
        public Var _port;
        public Var _pswd;
        public Var _ctrl;
        public Var _status;
        public CondCtrl _dspCtrl;

        public TCmpVncViewer()
        {
            // The constructor creates _ip, _port and _ctrl, while _pswd, _status and _dspCtrl
            // start as null even though Write passes all six to AddReference.
            _rt = new Rect();
            _ip = new Var();
            _port = new Var();
            _ctrl = new Var();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            referenceWriter.AddReference(_ip, context);
            referenceWriter.AddReference(_port, context);
            referenceWriter.AddReference(_pswd, context);
            referenceWriter.AddReference(_ctrl, context);
            referenceWriter.AddReference(_status, context);
            referenceWriter.AddReference(_dspCtrl, context);

            referenceWriter.WriteReferences();
        }
    }
}
