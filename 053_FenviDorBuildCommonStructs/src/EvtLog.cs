/*
 * Writes an event-log record after base.Write. The flag goes out first, then references to the
 * trigger, each action slot, the string and Snd. The inline _bottom word and the _datInf reference
 * follow. All references are anchored at StartWritePosition and flushed by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtLog : StructBase
    {
        public uint _flag;
        public CondCtrl _trig;
        public EvtAct[] _acts;
        public TStr _str;
        public SndInf Snd { get; set; }
        public uint _bottom;
        public EvtDatInfOffsTab _datInf;

        public EvtLog()
        {
            // Three slots are allocated but left null. Write passes every slot to AddReference, so
            // this length sets how many action references follow _trig.
            _acts = new EvtAct[3];
            _datInf = new EvtDatInfOffsTab();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_trig, context);
            foreach (EvtAct _act in _acts)
            {
                refWriter.AddReference(_act, context);
            }
            refWriter.AddReference(_str, context);
            refWriter.AddReference(Snd, context);
            writer.Write(_bottom);
            refWriter.AddReference(_datInf, context);
            refWriter.WriteReferences();
        }
    }
}
