/*
 * Serializes a log-list record as its base part, a registered reference to the embedded TCmpList,
 * and the log flag inline, completed by WriteReferences. No constructor is declared, so _lst
 * starts null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpLogLst : StructBase
    {
        public TCmpList _lst;
        public uint _logFlg;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_lst, context);
            writer.Write(_logFlg);

            refWriter.WriteReferences();
        }
    }
}
