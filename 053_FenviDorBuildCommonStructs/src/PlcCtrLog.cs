/*
 * Serializes a PLC control entry. Flag and id are written as inline 4-byte values, then references
 * to the CondTrig, MacInf, SndInf and ScrPrtInf parts, emitted by WriteReferences. PlcCtrSeg holds
 * a list of these entries.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PlcCtrLog : StructBase
    {
        public uint _flag;
        public uint _id;
        public CondTrig _trig;
        public MacInf _mac;
        public SndInf _snd;
        public ScrPrtInf _prt;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_id);

            reference.AddReference(_trig, context);
            reference.AddReference(_mac, context);
            reference.AddReference(_snd, context);
            reference.AddReference(_prt, context);

            reference.WriteReferences();
        }
        
    }
}
