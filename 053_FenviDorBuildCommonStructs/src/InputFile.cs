/*
 * Writes a flag inline after base.Write. It then registers _trig, _fileName and _percent as
 * references relative to StartWritePosition, in that order, and calls WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class InputFile : StructBase
    {
        public uint _flag;
        public Var _trig;
        public Var _fileName;
        public Var _percent;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_fileName, context);
            refWriter.AddReference(_percent, context);
            refWriter.WriteReferences();
        }
    }
}
