using ejmgY3CCG6SXPtS53St;
using F85Pu5fCg0GuBiqdj7i;
using gdmbhkfV8xouJQLgVaj;
using I6WGfXKZiv8b7X1Wssi;
using J4DgY2fLiN6U8J6ipA8;
using System;
using System.IO;

namespace CharTableRecords
{
    internal class CharTableRecord : RecordBase
    {
        public uint Checksum;
        public uint RowCount;
        public CharSegment[] Segments;
        public char[][] Rows;


        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            SerializeBody(writer, context);
        }

        /// <summary>
        /// Rejects a null writer or context before anything reaches the stream.
        /// </summary>
        private void SerializeBody(BinaryWriter writer, SerializationContext context)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // The body is opened at the current stream position.
            var startPosition = writer.BaseStream.Position;
            var bodyStream = new ObjectWriter(writer, startPosition);
            writer.Write(Checksum);
            writer.Write(RowCount);
            // Segments must not be null; the loop throws on null rather than writing nothing.
            foreach (var segment in Segments)
            {
                ValueWriter.WriteSegment(writer, segment, context);
            }
            // Rows must hold at least RowCount arrays, or indexing throws; rows may differ in
            // length, each written as its own chars.
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < Rows[row].Length; column++)
                {
                    writer.Write(Rows[row][column]);
                }
            }
            bodyStream.Dispose();
        }
    }

}
