/*
 * Serializes a record holding a version number and two references. After the base record's payload
 * is written, Version goes out as four bytes. Primary goes through a RecordWriter built over the
 * same BinaryWriter, while Secondary goes straight to ReferenceWriter. The RecordWriter is created
 * before any field is written and receives wBk1xsnVpK only after both references.
 */
using System.IO;
using System.Runtime.CompilerServices;
using d2GeLoCGiYAld9lMQJt;
using qiWh9jHr86rYAsBO8jt;
using rZhJRyCsLoTYKWLaPX3;
using y0APdmHBCHFjoMUHh98;
using zojtBBHaPhd3UP72mMc;

namespace CarrierPayloads
{
    internal class DualReferencePayload : RecordBase
    {
        public uint Version;
        /// <summary>
        /// A non-null value that is not an EncodableItem makes the cast in WritePayload throw
        /// InvalidCastException.
        /// </summary>
        public object Primary;
        /// <summary>
        /// Unlike Primary, this is never cast here; it reaches ReferenceWriter.OmILETKBTU as a
        /// plain object.
        /// </summary>
        public object Secondary;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritePayload(BinaryWriter writer, SerializationContext context)
        {
            // The base payload comes first, so every field below follows whatever bytes the base
            // writes.
            base.WritePayload(writer, context);
            var ctx = new RecordWriter(writer, ipd1o3OZkA());
            // BinaryWriter writes little-endian, so Version 2 becomes bytes 02 00 00 00.
            WriteUIntValueField(writer, Version);
            ctx.Chu1678Ysj((EncodableItem)Primary, context);
            WriteReferencePair(writer, Secondary, context);
            CommitReferenceEncoder(ctx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUIntValueField(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteReferencePair(object writer, object reference, object context)
        {
            ReferenceWriter.OmILETKBTU(writer, reference, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitReferenceEncoder(object recordWriter)
        {
            ((RecordWriter)recordWriter).wBk1xsnVpK();
        }
    }
}
