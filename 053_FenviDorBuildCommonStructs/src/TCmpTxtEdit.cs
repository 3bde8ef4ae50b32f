/*
 * Serializes a text editor. The flag, rectangle, _brwsWd, key id and graphic id are written
 * inline. A run of references follows: edit info, read and write variables, trigger, input
 * sequence, keyboard control, operation parameters, both notify groups, and the enable and display
 * controls. The shadow is written inline, and then the dynamic graph control, both macro entries
 * and the comm control are added as references.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpTxtEdit : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public uint _brwsWd;
        public uint _keyId;
        public uint _gId;

        public EditInf _edit;

        public Var _read;
        public Var _write;
        public CondTrig _trig;
        public InputSeq _seq;
        public KeyBdCtr _key;
        public OperGrps[] _notify { get; private set; }
        public OperPrm _operPrm;
        public CondCtrl _enbCtrl;
        public CondCtrl _dspCtrl;
        public TShadow _shd;
        public DynaGraphCtrl _dyna;
        public MacInf[] _mac { get; private set; }
        public CondCtrl _commCtrl;

        public TCmpTxtEdit()
        {
            _rt = new Rect();
            _notify = new OperGrps[2];
            _shd = new TShadow();
            _dyna = new DynaGraphCtrl();
            // Write reads both notify slots and both macro slots, so each array needs two
            // elements; their entries start as null.
            _mac = new MacInf[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_brwsWd);
            writer.Write(_keyId);
            writer.Write(_gId);

            referenceWriter.AddReference(_edit, context);

            referenceWriter.AddReference(_read, context);
            referenceWriter.AddReference(_write, context);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_seq, context);
            referenceWriter.AddReference(_key, context);
            referenceWriter.AddReference(_operPrm, context);
            referenceWriter.AddReference(_notify[0], context);
            referenceWriter.AddReference(_notify[1], context);
            referenceWriter.AddReference(_enbCtrl, context);
            referenceWriter.AddReference(_dspCtrl, context);
            // The shadow is the one inline value among the references, so it must stay after
            // _dspCtrl and before _dyna to keep the field order.
            writer.Write(_shd, context);
            referenceWriter.AddReference(_dyna, context);
            referenceWriter.AddReference(_mac[0], context);
            referenceWriter.AddReference(_mac[1], context);
            referenceWriter.AddReference(_commCtrl, context);

            referenceWriter.WriteReferences();
        }
    }
}
