/*
 * Writes a flag inline after base.Write, then registers the trigger and _nReps as references
 * relative to StartWritePosition, in that order, before WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EndCond : StructBase
    {
        public uint _flag;
        public CondTrig _trig;
        public Var _nReps;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_nReps, context);
            refWriter.WriteReferences();
        }
    }
}
