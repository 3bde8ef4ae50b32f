/*
 * Writes a time-scale description as its flag inline, then references to the scale info and time
 * format, registered with the reference writer and completed by the closing WriteReferences call.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TimeScaleInf : StructBase
    {
        public uint _flag;
        public ScaleInf _scl;
        public TimeFmt _time;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            referenceWriter.AddReference(_scl, context);
            referenceWriter.AddReference(_time, context);

            referenceWriter.WriteReferences();
        }
    }
}
