/*
 * Writes a flag inline after base.Write, then registers _ctl as a reference relative to
 * StartWritePosition and finishes with WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class DynaGraphCtrl : StructBase
    {
        public uint _flag;
        public Var _ctl;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_ctl, context);
            refWriter.WriteReferences();
        }
    }
}
