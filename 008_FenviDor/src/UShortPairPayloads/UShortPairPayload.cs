/*
 * Serializes two 16-bit values after the base payload, four bytes in all, and creates no
 * RecordWriter, unlike the other payload classes.
 */
using System.IO;
using System.Runtime.CompilerServices;
using qiWh9jHr86rYAsBO8jt;
using zojtBBHaPhd3UP72mMc;

namespace UShortPairPayloads
{
    internal class UShortPairPayload : RecordBase
    {
        public ushort FirstValue;
        public ushort SecondValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritePayload(BinaryWriter writer, SerializationContext context)
        {
            base.WritePayload(writer, context);
            // FirstValue 0x1234 is written as 34 12, with SecondValue immediately after.
            WriteUShortValue(writer, FirstValue);
            WriteUShortValue(writer, SecondValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUShortValue(object writer, ushort value)
        {
            ((BinaryWriter)writer).Write(value);
        }
    }
}
