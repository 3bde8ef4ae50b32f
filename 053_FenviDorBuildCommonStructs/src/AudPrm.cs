/*
 * Writes a flag, the byte count of Data (zero when Data is null) and one offset slot, then copies
 * Data's bytes after the inline part.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 音频参数
    /// </summary>
    [Serializable]
    public partial class AudPrm : StructBase {

        public UInt32 _flag;
        public Byte[] Data { get; set; }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(Data == null ? 0 : Data.Length);
            // The action is recorded even when Data is null, so the slot holds 12 and points at
            // the end, with no bytes after it.
            refWriter.AddReference(() => {
                if (Data == null) {
                    return;
                }
                foreach (var b in Data) {
                    writer.Write(b);
                }
            });

            refWriter.WriteReferences();
        }
    }
}
