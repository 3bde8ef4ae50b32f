/*
 * Serializes one channel's info: an inline flag, then relative references to its string, sample
 * variable and data format, in that order.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TChBkInf : StructBase
    {
        public uint _flag;
        public TStr _str;
        public Var _smp;
        public DataFmt _fmt;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            relativeReferences.AddReference(this._str, context);
            relativeReferences.AddReference(this._smp, context);
            relativeReferences.AddReference(this._fmt, context);

            relativeReferences.WriteReferences();
        }	
    }
}
