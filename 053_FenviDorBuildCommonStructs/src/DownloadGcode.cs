/*
 * Writes a flag word inline after base.Write. The PLC directory string, _objReg and _trig are
 * registered as references anchored at StartWritePosition, in field order, and WriteReferences
 * closes the record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class DownloadGcode : StructBase
    {
        public uint _flag;
        public AdvancedString _plcDir;
        public Var _objReg;
        public Var _trig;

        public DownloadGcode()
        {
            _plcDir = new AdvancedString();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_plcDir, context);
            refWriter.AddReference(_objReg, context);
            refWriter.AddReference(_trig, context);
            refWriter.WriteReferences();
        }
    }
}
