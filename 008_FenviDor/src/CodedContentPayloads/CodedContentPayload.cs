/*
 * Serializes a record with two 16-bit codes, an id and one content item. After the base payload it
 * writes FirstCode, SecondCode and Id, in that order, directly to the BinaryWriter. Content then
 * goes through a RecordWriter sharing that writer, which receives wBk1xsnVpK last. The fixed
 * fields take 2 + 2 + 4 = 8 bytes ahead of the content.
 */
using System.IO;
using System.Runtime.CompilerServices;
using qiWh9jHr86rYAsBO8jt;
using rZhJRyCsLoTYKWLaPX3;
using y0APdmHBCHFjoMUHh98;
using zojtBBHaPhd3UP72mMc;

namespace CodedContentPayloads
{
    internal class CodedContentPayload : RecordBase
    {
        public ushort FirstCode;
        public ushort SecondCode;
        public uint Id;
        /// <summary>
        /// A non-null value that is not an EncodableItem makes the cast in WritePayload throw
        /// InvalidCastException.
        /// </summary>
        public object Content;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritePayload(BinaryWriter writer, SerializationContext context)
        {
            base.WritePayload(writer, context);
            var ctx = new RecordWriter(writer, ipd1o3OZkA());
            // The call order sets the byte layout; swapping these two lines swaps where the codes
            // land in the output.
            WriteUShortField(writer, FirstCode);
            WriteUShortField(writer, SecondCode);
            WriteUIntField(writer, Id);
            ctx.Chu1678Ysj((EncodableItem)Content, context);
            CommitItemEncoder(ctx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUShortField(object writer, ushort value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUIntField(object writer, uint value)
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
