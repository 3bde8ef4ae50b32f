/*
 * Writes the start segment at the stream's current position: an 8-byte mark, the version,
 * placeholders for total size and checksum, then the segment table as a relative reference.
 * WriteCompleted handlers later fill the two placeholders by seeking back and overwriting them
 * with values from the context.
 */
using System;
using FenviDor.Asynchronous;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// GCIOの最初のアドレスに入る構造
    /// </summary>
    [Serializable]
    public partial class StartSeg : StructBase
    {
        public byte[] _mark;
        public uint _version;
        public int _sz;
        public uint _chkSum;

        public SegTab _segTab;

        public StartSeg()
        {
            // Write(byte[]) writes the whole array, so a mark of any other length shifts every
            // later field.
            this._mark = new byte[8];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context, IProgressMonitor progressMonitor)
        {
            this.WriteCore(writer, context, progressMonitor);
        }
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            this.WriteCore(writer, context, null);
        }

        void WriteCore(System.IO.BinaryWriter writer, WriteContext context, IProgressMonitor progressMonitor)
        {
            if (writer == null) { throw new ArgumentNullException("writer"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var startPosition = writer.BaseStream.Position;

            var relativeReferences = new RelativeReferenceWriter(writer, startPosition);

            writer.Write(this._mark);
            writer.Write(this._version);

            // With the 8-byte mark and 4-byte version, the size field sits 12 bytes after the
            // start and the checksum at 16.
            var sizePosition = writer.BaseStream.Position;
            writer.Write(this._sz);

            // Convert.ToInt32 throws OverflowException if TotalSize does not fit in an int. The
            // handler leaves the stream just past this field, not at its end, and it needs the
            // writer still open.
            context.WriteCompleted += (sender, e) =>
            {
                writer.BaseStream.Position = sizePosition;
                writer.Write(Convert.ToInt32(context.TotalSize));
            };

            var checkSumPosition = writer.BaseStream.Position;
            writer.Write(this._chkSum);

            context.WriteCompleted += (sender, e) =>
            {
                writer.BaseStream.Position = checkSumPosition;
                writer.Write(context.CheckSum);
            };


            if (progressMonitor != null)
            {
                // The sub-task is disposed once the segment table references have been written.
                using (var pm = progressMonitor.CreateSubTask(1))
                {
                    relativeReferences.AddReference(this._segTab, context, pm);
                    relativeReferences.WriteReferences();
                }
            }
            else
            {
                relativeReferences.AddReference(this._segTab, context);
                relativeReferences.WriteReferences();
            }
        }
    }
}
