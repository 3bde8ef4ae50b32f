/*
 * Serializes a pipe as one fixed sequence that mixes inline values with referenced objects. The
 * outline graph goes first as a reference. The flow flag, flow size, _lenFlow, _spaceFlow,
 * diameter, frame width, _frmColor, graphic id and shadow follow inline. The read variable and
 * flow control come last as references.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpPipe : StructBase
    {
        public TCloseGraph _graph;
        public uint _pipeFlg;
        public Size _szFlow;
        public ushort _lenFlow;
        public ushort _spaceFlow;
        public ushort _diameter;
        public ushort _frmWid;
        public uint _frmColor;
        public uint _gId;
        public TShadow _shd;
        public Var _read;
        public CondCtrl _flowCtrl;

        public TCmpPipe()
        {
            _graph = new TCloseGraph();
            _szFlow = new Size();
            _shd = new TShadow();
            _read = new Var();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            // The order of these Write and AddReference calls is the order of the fields in the
            // output, so keep it when adding or moving members.
            referenceWriter.AddReference(_graph, context);
            writer.Write(_pipeFlg);
            writer.Write(_szFlow, context);
            writer.Write(_lenFlow);
            writer.Write(_spaceFlow);
            writer.Write(_diameter);
            writer.Write(_frmWid);
            writer.Write(_frmColor);
            writer.Write(_gId);
            writer.Write(_shd, context);
            referenceWriter.AddReference(_read, context);
            referenceWriter.AddReference(_flowCtrl, context);

            referenceWriter.WriteReferences();
        }
    }
}
