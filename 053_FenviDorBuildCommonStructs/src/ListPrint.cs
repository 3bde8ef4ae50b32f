/*
 * Writes the flag, _headWinNo and _footWinNo inline after base.Write. It then registers _trig as a
 * reference relative to StartWritePosition and calls WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ListPrint : StructBase
    {
        public uint _flag;
        public uint _headWinNo;
        public uint _footWinNo;
        public Var _trig;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_headWinNo);
            writer.Write(_footWinNo);
            refWriter.AddReference(_trig, context);
            refWriter.WriteReferences();
        }
    }
}
