/*
 * Writes the flag, _iChs, _nInts and _nDecs inline after base.Write. It then registers the
 * calculation and alarm-range records as references relative to StartWritePosition and calls
 * WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class LstChnPrm : StructBase
    {
        public uint _flag;
        public uint _iChs;
        public uint _nInts;
        public uint _nDecs;
        public DataCalc _calc;
        public AlarmRange _alm;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_iChs);
            writer.Write(_nInts);
            writer.Write(_nDecs);
            refWriter.AddReference(_calc, context);
            refWriter.AddReference(_alm, context);
            refWriter.WriteReferences();
        }
    }
}
