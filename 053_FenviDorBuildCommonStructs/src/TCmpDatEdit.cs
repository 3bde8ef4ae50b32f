/*
 * Serializes a data-edit record. The text-edit record is registered, the data format is written
 * inline, and the alarm range and calculation are registered. The flag and digit length then go
 * inline, and WriteReferences comes last.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpDatEdit : StructBase
    {
        public TCmpTxtEdit _edit;
        public DataFmt _fmt;
        public AlarmRange _lmt;
        public DataCalc _calc;

        public uint _flag;
        public int _digitLen;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_edit, context);
            // _fmt is the only non-scalar member written inline. No constructor here creates it,
            // so it starts null.
            writer.Write(_fmt, context);
            refWriter.AddReference(_lmt, context);
            refWriter.AddReference(_calc, context);
            writer.Write(_flag);
            writer.Write(_digitLen);

            refWriter.WriteReferences();
        }
    }
}
