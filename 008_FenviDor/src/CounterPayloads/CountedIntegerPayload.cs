/*
 * Serializes one unsigned flags word and two signed counts, four bytes each, after the base
 * payload. A RecordWriter is created over the same writer and finished with wBk1xsnVpK, though no
 * item passes through it here.
 */
using System.IO;
using System.Runtime.CompilerServices;
using qiWh9jHr86rYAsBO8jt;
using y0APdmHBCHFjoMUHh98;
using zojtBBHaPhd3UP72mMc;

namespace CounterPayloads
{
    internal class CountedIntegerPayload : RecordBase
    {
        public uint Flags;
        /// <summary>
        /// Counts are signed, so -1 is written as its two's-complement bytes FF FF FF FF.
        /// </summary>
        public int FirstCount;
        public int SecondCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritePayload(BinaryWriter writer, SerializationContext context)
        {
            base.WritePayload(writer, context);
            var ctx = new RecordWriter(writer, ipd1o3OZkA());
            // Flags 0x00000001 is written little-endian as 01 00 00 00.
            WriteUIntFlag(writer, Flags);
            WriteIntCount(writer, FirstCount);
            WriteIntCount(writer, SecondCount);
            // Runs after all three fixed fields, the same place the other payload classes call
            // wBk1xsnVpK.
            CommitCountEncoder(ctx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUIntFlag(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteIntCount(object writer, int value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitCountEncoder(object recordWriter)
        {
            ((RecordWriter)recordWriter).wBk1xsnVpK();
        }
    }
}
