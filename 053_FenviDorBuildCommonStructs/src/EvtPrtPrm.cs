/*
 * Writes a print-parameter record after base.Write: the flag inline, the time format as a
 * reference, the font inline, then each string slot as a reference. WriteReferences closes the
 * record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtPrtPrm : StructBase
    {
        public uint _flag;
        public TimeFmt _time;
        public TFont _ft;
        public TStr[] _str;

        public EvtPrtPrm()
        {
            _time = new TimeFmt();
            _ft = new TFont();
            _str = new TStr[3];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_time, context);
            writer.Write(_ft, context);
            // All three slots are passed in order, including any the constructor left null.
            foreach (TStr str in _str)
            {
                refWriter.AddReference (str, context);
            }
            refWriter.WriteReferences();
        }
    }
}
