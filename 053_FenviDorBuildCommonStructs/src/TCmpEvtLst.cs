/*
 * Serializes an event-list record. The embedded list is registered, then the flag, from and to
 * numbers and the selection pen are written inline. Four status entries and the control variable
 * are registered, with WriteReferences last.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpEvtLst : StructBase
    {
        public TCmpEvtLst()
        {
            _selPen = new TPen();
            // Four slots, matching the fixed _infs[0] to _infs[3] registrations. The field is
            // public, so a shorter replacement array would make Write throw
            // IndexOutOfRangeException.
            _infs = new EvtStatusInf[4];
        }

        public TCmpList _lst;
        public uint _evtFlg;
        public uint _fromNo;
        public uint _toNo;
        public TPen _selPen;
        public EvtStatusInf[] _infs;
        public Var _ctrlReg;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_lst, context);
            writer.Write(_evtFlg);
            writer.Write(_fromNo);
            writer.Write(_toNo);
            writer.Write(_selPen, context);
            refWriter.AddReference(_infs[0], context);
            refWriter.AddReference(_infs[1], context);
            refWriter.AddReference(_infs[2], context);
            refWriter.AddReference(_infs[3], context);
            refWriter.AddReference(_ctrlReg, context);

            refWriter.WriteReferences();
        }
    }
}
