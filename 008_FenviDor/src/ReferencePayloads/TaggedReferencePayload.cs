/*
 * Serializes a tag followed by two references. After the base payload, Tag is written as four
 * bytes. FirstReference and then SecondReference pass through a single RecordWriter sharing the
 * BinaryWriter, which receives wBk1xsnVpK afterwards.
 */
using System.IO;
using System.Runtime.CompilerServices;
using qiWh9jHr86rYAsBO8jt;
using rZhJRyCsLoTYKWLaPX3;
using y0APdmHBCHFjoMUHh98;
using zojtBBHaPhd3UP72mMc;

namespace ReferencePayloads
{
    internal class TaggedReferencePayload : RecordBase
    {
        public uint Tag;
        /// <summary>
        /// Both references must be EncodableItem instances or null; any other type throws
        /// InvalidCastException at the casts in WritePayload.
        /// </summary>
        public object FirstReference;
        public object SecondReference;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritePayload(BinaryWriter writer, SerializationContext context)
        {
            base.WritePayload(writer, context);
            var ctx = new RecordWriter(writer, ipd1o3OZkA());
            WriteUIntValue(writer, Tag);
            ctx.Chu1678Ysj((EncodableItem)FirstReference, context);
            // Both references use ctx here, whereas DualReferencePayload sends its second
            // reference to ReferenceWriter.
            ctx.Chu1678Ysj((EncodableItem)SecondReference, context);
            CommitItemEncoder(ctx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUIntValue(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitItemEncoder(object recordWriter)
        {
            ((RecordWriter)recordWriter).wBk1xsnVpK();
        }
    }
}
