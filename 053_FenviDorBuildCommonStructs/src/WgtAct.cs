/*
 * Writes a flag, references to _ops and _trig, and an inline _delay. WriteReferences is called
 * once all fields are in place.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 计划操作
    /// </summary>
    [Serializable]
    public partial class WgtAct : StructBase
    {
        public uint _flag;
        public OperGrps _ops;
        public CondTrig _trig;
        public uint _delay;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            referenceWriter.AddReference(_ops, context);
            referenceWriter.AddReference(_trig, context);
            // _delay follows the two references in the layout, so it must stay after them.
            writer.Write(_delay);

            referenceWriter.WriteReferences();
        }
    }
}
