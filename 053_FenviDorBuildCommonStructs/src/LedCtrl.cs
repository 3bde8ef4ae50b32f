/*
 * Writes a flag inline after base.Write and registers _ctl as a reference. _flshTm, the pen and
 * the brush follow inline, and WriteReferences runs last.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class LedCtrl : StructBase
    {
        public uint _flag;
        public Var _ctl;
        public uint _flshTm;
        public TPen _pen;
        public TBrush _brh;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_ctl, context);
            writer.Write(_flshTm);
            writer.Write(_pen, context);
            writer.Write(_brh, context);
            refWriter.WriteReferences();
        }
    }
}
