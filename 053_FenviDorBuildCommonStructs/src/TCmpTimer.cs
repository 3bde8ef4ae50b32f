/*
 * Serializes a timer: the flag, cycle and delay count go inline. References follow to the trigger,
 * end condition, operation groups, both notify groups and sound info, completed by the final
 * WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpTimer : StructBase
    {
        public uint _flag;
        public int _cycle;
        public int _nDelays;

        public CondTrig _trig;
        public EndCond _end;
        public OperGrps _ops;
        public OperGrps[] _notify { get; private set; }
        public SndInf _snd;

        public TCmpTimer()
        {
            // Only the two-slot notify array is created; its entries and the other referenced
            // members start as null, and Write reads both slots.
            _notify = new OperGrps[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_cycle);
            writer.Write(_nDelays);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_end, context);
            referenceWriter.AddReference(_ops, context);
            referenceWriter.AddReference(_notify[0], context);
            referenceWriter.AddReference(_notify[1], context);
            referenceWriter.AddReference(_snd, context);

            referenceWriter.WriteReferences();
        }
    }
}
