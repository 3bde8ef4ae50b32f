/*
 * Writes Version and Count, then every element of Segments as a nested record, then, for each of
 * the first Count entries, the first SecondValue characters of the matching Chunks array. It does
 * not call the base Serialize. Its ChunkWriter is built from the stream position at entry rather
 * than from an endianness flag.
 */
using System;
using System.IO;
using App.Serialization.Primitives;

namespace StringSerializers
{
    internal class StringArraySerializer : RecordBase
    {
        public uint Version;
        public uint Count;
        public object Segments;
        public object Chunks;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            writeRangeDataContent(writer, context);
        }

        private void writeRangeDataContent(BinaryWriter writer, SerializationContext context)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            if (context == null)
                throw new ArgumentNullException("context");

            long oldPosition = writer.BaseStream.Position;

            ChunkWriter subWriter = new ChunkWriter(writer, oldPosition);

            writer.Write(Version);
            writer.Write(Count);

            TripleRecord[] segments = (TripleRecord[])Segments;
            for (int index = 0; index < segments.Length; index++)
            {
                SerializationHelper.WriteNested(writer, segments[index], context);
            }

            // Count must not exceed the length of Segments or Chunks, or the indexing throws
            // IndexOutOfRangeException.
            for (int index = 0; index < Count; index++)
            {
                TripleRecord segment = (TripleRecord)((object[])Segments)[index];
                char[] item = (char[])((object[])Chunks)[index];
                // Example: a segment with SecondValue 3 and the chunk {'a','b','c','d'} writes
                // only 'a', 'b' and 'c', each encoded with the writer's encoding.
                for (int subIndex = 0; subIndex < segment.SecondValue; subIndex++)
                {
                    writer.Write(item[subIndex]);
                }
            }

            subWriter.ExecuteCommand();
        }
    }
}
