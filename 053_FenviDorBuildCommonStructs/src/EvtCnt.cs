/*
 * Writes a flag inline after base.Write. It then registers four variables as references relative
 * to StartWritePosition, in declaration order: _nowItms, _totalItms, _clear and _disableCom.
 * WriteReferences closes the record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtCnt : StructBase
    {
        public uint _flag;
        public Var _nowItms;
        public Var _totalItms;
        public Var _clear;
        public Var _disableCom;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_nowItms, context);
            refWriter.AddReference(_totalItms, context);
            refWriter.AddReference(_clear, context);
            refWriter.AddReference(_disableCom, context);
            refWriter.WriteReferences();
        }
    }
}
